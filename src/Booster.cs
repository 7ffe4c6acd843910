/// <summary>
/// A booster lying on the map; while it is not live it waits off the map for timeToComeBack
/// seconds.
/// </summary>
public class Booster : GameObj
{
	public BoosterType boosterType;
	public float timeToComeBack;
}
