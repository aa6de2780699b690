/*
 * Save game operations: Launch starts one with a callback that receives the finished Operation,
 * and save and load operations each have their own typed completion delegate.
 */
namespace GameFramework.SaveGame
{
    public delegate void OnOperationCompleted(Operation operation);
    public delegate void OnSaveOperationCompleted(SaveOperation operation);
    public delegate void OnLoadOperationCompleted(LoadOperation operation);

    public interface IOperation
    {
        void Execute();
        void Launch(OnOperationCompleted onOperationCompleted);
    }
}
