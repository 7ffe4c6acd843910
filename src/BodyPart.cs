/// <summary>
/// One part of a worm on the map, the head included.
/// </summary>
public class BodyPart : GameObj
{
}
