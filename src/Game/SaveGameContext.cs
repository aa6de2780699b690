/*
 * Holds a single save-game component. When that component reports completion, the context asks its
 * context manager to end the current context.
 */
using GFContextLib;
using GFAsyncLib;
using UnityEngine;

namespace Game
{
    public class SaveGameContext : GFContext
    {
        private SaveGameComponent _saveGame;

        public SaveGameContext(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr)
        {
            _saveGame = new SaveGameComponent(OnCompleted);
            AddContextComponent(_saveGame);
        }

        public void Save()
        {

        }        

        private void OnCompleted()
        {
            ContextMgr.RequestContextEnd();
        }
    }
}
