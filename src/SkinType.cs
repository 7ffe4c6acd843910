/// <summary>
/// Two skin kinds; an unset SkinType defaults to premium, value 0.
/// </summary>
public enum SkinType { premium, veteran }
