/// <summary>
/// One map point row of Content.json: the world position of a level on the select-level map.
/// </summary>
public class MapPointContent
{
    public int Id;
    public float X;
    public float Y;
    public float Z;
}
