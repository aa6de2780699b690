/*
 * Tracks main-menu debug pages. Awake calls Create, which adds nothing, and OnDestroy removes
 * whatever the pages list holds. AddPage registers a page only when the config debug flag is set.
 * RemovePages skips the menu when it no longer exists but still clears the list.
 */
using System.Collections.Generic;
using GameFramework.debug;
using GameFramework.debug.control;
using UnityEngine;

using Game;
using Game.debug;

namespace Game.debug
{
    public class MainMenuDebugPageCreator : MonoBehaviour
    {
        #region Custom Functions
        public void Awake()
        {
            Create();
        }

        private void OnDestroy()
        {
            RemovePages(pages);
        }

        private void RemovePages(List<Page> pages)
        {
            // During teardown the menu singleton may already be gone, so it is checked before
            // pages are removed from it.
            if (ManagerSingleton<DebugMenu>.IsValid())
            {
                pages.ForEach(p => ManagerSingleton<DebugMenu>.Instance.Remove(p));
            }
            pages.Clear();
        }

        private void AddPage(List<Page> pages, Page page)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                pages.Add(page);
                ManagerSingleton<DebugMenu>.Instance.Add(page);
            }
        }

        private void Create()
        {
        }

        /// <summary>
        /// Nothing in this class subscribes this handler.
        /// </summary>
        private void OnSetupCompleted()
        {
            Create();
        }
        #endregion
        
        private List<Page> pages = new List<Page>();
    }
}
