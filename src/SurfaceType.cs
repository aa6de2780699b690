/// <summary>
/// Ground surface kinds, with None at 0 as the default.
/// </summary>
public enum SurfaceType
{
    None,
    Grass,
    Dirt,
    Redslag
}
