/// <summary>
/// Internal flag that reports whether an object is the singleton instance.
/// </summary>
internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
