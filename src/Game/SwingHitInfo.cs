namespace Game
{
    /// <summary>
    /// Launch data recorded for a swung hit (a bunt records a BuntHitInfo).
    /// </summary>
    public class SwingHitInfo : BatHitInfo
    {
    }
}
