/// <summary>
/// Plain value struct of four public int fields, copied on each assignment.
/// </summary>
public struct ColResult
{
    public int playerID;
    public int distance;
    public int size;
    public int index;

}
