/// <summary>
/// Control entry that can be switched on or off and reports an integer index.
/// </summary>
public interface ControlsEntry
{
    void Enable(bool enable);
    int GetIndex();
}
