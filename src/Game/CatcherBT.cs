/*
 * Catcher behavior tree that reports the Catcher tree type and gates catcher behavior through the
 * EnableCatcher tree variable: EnableCatcherBehavior switches it on, and Reset switches it off and
 * resets the catch-pitch task.
 */
using UnityEngine;

namespace Game
{
    public class CatcherBT : PlayerBT
    {
        #region Public Enums
        public enum eVariableNameIndex
        {
            EnableCatcher,
        }

        #endregion Public Enums
        #region Private Members
        /// <summary>
        /// Tree variable names indexed by eVariableNameIndex; entry 0 is the same text as the
        /// EnableCatcher enum name, so both setters below write one variable.
        /// </summary>
        string[] eVariableNames = new string[]
        {
            "EnableCatcher",
        };

        #endregion Private Members
        #region Constructor / Destructor
        public CatcherBT() : base() {}

        #endregion Constructor / Destructor
        #region Public Methods
        public override eBTType BTType { get { return eBTType.Catcher; } }

        #endregion Public Methods
        #region Protected Methods
        public override void OnAwake()
        {
            base.OnAwake();
        }

        /// <summary>
        /// The catch-pitch task is reset only when FindTask finds one in this tree, and the base
        /// reset runs last, after the catcher-specific state is cleared.
        /// </summary>
        public override void Reset()
        {
            // NOTE: Be sure that all data and things reset
            SetVariableValue(eVariableNames[0], false);
            var task = FindTask<CatcherCatchPitchAction>();
            if(task != null)
            {
                task.Reset();
            }
            base.Reset();
        }

        public void EnableCatcherBehavior()
        {
            SetVariableValue(eVariableNameIndex.EnableCatcher.ToString(), true);
        }

        #endregion Protected Methods
    }
}
