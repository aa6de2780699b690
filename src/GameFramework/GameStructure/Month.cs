namespace GameFramework.GameStructure
{
    /// <summary>
    /// The months of the year, numbered from 0 for January.
    /// </summary>
    public enum Month
    {
        JANUARY,
        FEBRUARY,
        MARCH,
        APRIL,
        MAY,
        JUNE,
        JULY,
        AUGUST,
        SEPTEMBER,
        OCTOBER,
        NOVEMBER,
        DECEMBER
    }
}
