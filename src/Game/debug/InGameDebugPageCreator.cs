/*
 * Registers in-game debug menu pages for the ball game, baseball, metrics, camera, replay and log
 * managers, but only when the config debug flag is set. Awake builds the pages and rebuilds them
 * each time the model reports setup completed. Create first removes the pages it added earlier, so
 * repeated setups do not pile up duplicates. The pages list records what this object added to the
 * menu, and Dispose unhooks the event and removes those pages.
 */
using System;
using System.Collections.Generic;
using GameFramework.debug;
using GameFramework.debug.control;
using UnityEngine;

namespace Game.debug
{
    public class InGameDebugPageCreator : MonoBehaviour, IDisposable
    {
        public void Awake()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                Create();
                Model.OnSetupCompleted += OnSetupCompleted;
            }
        }

        public void Dispose()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                Model.OnSetupCompleted -= OnSetupCompleted;
                RemovePages(pages);
            }
        }

        private void RemovePages(List<Page> pages)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                pages.ForEach(p => ManagerSingleton<DebugMenu>.Instance.Remove(p));
                pages.Clear();
            }
        }

        /// <summary>
        /// Adds the page to both the local list and the menu, keeping them in step so RemovePages
        /// can undo exactly what was added.
        /// </summary>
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
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // Clearing first keeps one set of pages in the menu across repeated
                // setup-completed events.
                RemovePages(pages);
                AddPage(pages, new ObjectPage("Ball game", ManagerSingleton<BallGameModel>.Instance));
                AddPage(pages, new BaseballPage());
                AddPage(pages, new ObjectPage("Metrics", ManagerSingleton<MetricsManager>.Instance));
                AddPage(pages, new ObjectPage("Camera", ManagerSingleton<CameraManager>.Instance));
                AddPage(pages, new ObjectPage("Replay", ManagerSingleton<ReplayManager>.Instance));
                AddPage(pages, new ObjectPage("Log Manager", ManagerSingleton<LogManager>.Instance));
            }
        }

        private void OnSetupCompleted()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                Create();
            }
        }
        
        /// <summary>
        /// Reads the singleton on every access, so it always reflects the instance the singleton
        /// holds now.
        /// </summary>
        private BallGameModel Model
        {
            get { return ManagerSingleton<BallGameModel>.Instance; }
        }
        
        private List<Page> pages = new List<Page>();        
    }
}
