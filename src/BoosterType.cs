/// <summary>
/// Three booster kinds; an unset BoosterType holds grow2x, its value 0.
/// </summary>
public enum BoosterType { grow2x, ghost, magnet}
