/// <summary>
/// Two eatable kinds; an unset EatableType defaults to randomEatable, value 0.
/// </summary>
public enum EatableType { randomEatable,deadEatable}
