/*
 * Static helpers for random numbers, easing, transform search, process-ID files, file attributes,
 * the local IPv4 address, number formatting, list setup for ISerializable types, and the return to
 * the start menu. The start-menu path shares static state: while _delayGoToStartMenu is set,
 * GoToStartMenu only stores its context in savedContextSystem, and ShouldDelayGoToStartMenu(false)
 * later replays it. Once HasEnteredMainMenuLoadingFlow is set, the transition is blocked entirely.
 */
using System;
using UnityEngine;

using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using GFContextLib;
using GameFramework;
using GameFramework.debug;
using GameFramework.Profile;

using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace Game
{
    public class Utils
    {        
        public enum Faction {Imperium, Chaos};
        private static bool _delayGoToStartMenu = false;
        
        /// <summary>
        /// Box-Muller transform: two uniform samples give one standard normal value, which is then
        /// scaled by sigma and shifted by mu.
        /// </summary>
        public static float RandGaussian(float mu, float sigma) //mu == average, sigma == standard deviation
        {
            float u1 = UnityEngine.Random.value;
            float u2 = UnityEngine.Random.value;
            double randStdNormal = System.Math.Sqrt(-2d * System.Math.Log(u1)) * System.Math.Cos(2.0 * System.Math.PI * u2); //normal(0,1)
            float randNormal = mu + (float) randStdNormal * sigma; //normal(mu,sigma)
            return randNormal;
        }

        /// <summary>
        /// The weight is a sine ease-in-out, 0.5 * (1 - cos(ratio * PI)): it is 0 at ratio 0, 0.5
        /// at 0.5 and 1 at 1. From 0 to 10 at ratio 0.25 gives about 1.46. Ratios past 1 swing
        /// back, so ratio 2 returns from.
        /// </summary>
        public static float Slerp(float from, float to, float ratio)
        {
            float sinVal = 0.5f * (Mathf.Sin(ratio * Mathf.PI - (Mathf.PI / 2.0f)) + 1.0f);
            return sinVal * to + (1.0f - sinVal) * from;
        }

        public static Vector2 Slerp(Vector2 from, Vector2 to, float ratio)
        {
            return new Vector2(Slerp(from.x, to.x, ratio), Slerp(from.y, to.y, ratio));
        }

        /// <summary>
        /// Depth-first pre-order search that checks transfo itself first and returns the first
        /// match, or null when no transform in the subtree has that name.
        /// </summary>
        public static Transform GetTransformByName(string name, Transform transfo)
        {
            if (transfo.name == name)
            {
                return transfo;
            }


            for (int i=0; i< transfo.childCount; ++i)
            {
                Transform subchildTransfo = GetTransformByName(name, transfo.GetChild(i));
                if (subchildTransfo != null)
                {
                    return subchildTransfo ;
                }

            }
			return null;
        }
        
		public static bool CanDisplayLeaderboards()
		{
			// True only when the session's main user is signed in on that user's device.
			if(!Core.IsUserSignedIn((uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, true))
			{
				return false;
			}

			return true;
		}

        public static int MyProcessId()
        {
            Process p = Process.GetCurrentProcess ();
            int id = p.Id;
            return id;
        }
        
        public static bool IsMyProcess(int processId)
        {
            return Utils.MyProcessId() == processId;
        }

        static string _pidFile = @"Z:/fenvoRio/Builds/_serverPID.txt";
        /// <summary>
        /// Replaces any existing PID file with one line holding the process ID; the default -1
        /// means the current process.
        /// </summary>
        public static void CreatePIDFile(int processId = -1)
        {
            Utils.DeletePIDFile();

            int targetProcessId = processId;
            if(processId == -1)
            {
                System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
                targetProcessId = process.Id;
            }
            using (StreamWriter sw = File.CreateText(_pidFile))
            {
                sw.WriteLine(targetProcessId.ToString());
            }
        }
        
        public static void DeletePIDFile()
        {
            if (FileExt.Exists(_pidFile))
            {
                File.Delete (_pidFile);
            }
        }
        
        /// <summary>
        /// Returns -1 when the file is absent. An empty file gives a null line, which
        /// Convert.ToInt32 turns into 0; non-numeric text throws FormatException.
        /// </summary>
        public static int ReadPIDFile()
        {
            int targetProcessId = -1;
            if (FileExt.Exists(_pidFile))
            {
                using(StreamReader sr = File.OpenText(_pidFile))
                {
                    targetProcessId = Convert.ToInt32(sr.ReadLine());
                }
            }
            return targetProcessId;
        }

        // Make a specific file writeable if it's not
        public static void MakeWriteable(string file)
        {
            FileAttributes attrs = File.GetAttributes(file);
            // Clears only the read-only bit and keeps every other attribute.
            if((attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(file, attrs & ~FileAttributes.ReadOnly);
            }
        }

        public static string GetLocalAddress()
        {
            string localIP = "?";
 
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName()); 
 
            // Each IPv4 address overwrites the previous one, so the last one in the host list
            // wins; "?" remains when there is none.
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                }
            }  
            return localIP;
        }

        public static string GetPercentageFormat(float value) 
        {
            // Exactly 1 prints "1.00". Other values use the custom ".000" format, so 0.5 prints
            // ".500" and 1.5 prints "1.500", with the current culture's decimal separator.
            return value == 1.0f ? "1.00" : value.ToString(".000");
        }

        /// <summary>
        /// Takes the variable by ref so the caller's field gets the new list; an existing list is
        /// left untouched.
        /// </summary>
        public static void InitializeListIfNull<T>(ref List<T> value)
        {
            if(value == null)
            {
                value = new List<T>();
            }        
        }

        public static void InitializeObjIfNull<T>(ref T value) where T : new()
        {
            if(value == null)
            {
                value = new T();
            }        
        }

        public static void SetPresenceMenus(uint device) {}
        public static void SetPresenceIdle(uint device) {}

            
        /// <summary>
        /// Always replaces list with a new one, filled using countKey for the count and itemsKey
        /// plus an index for each item. With itemsKey "Item" and a count of 3, the values come from
        /// "Item0", "Item1" and "Item2". The keys must match those used by
        /// InitializeSerializedList.
        /// </summary>
        public static void InitializeDeserializedList<T>(ref SerializationInfo info, ref List<T> list, string countKey, string itemsKey)
        {
            int numItems = info.GetInt32(countKey);
            list = new List<T>();            
            for(int i = 0; i < numItems; i++)
            {
                T item = (T)info.GetValue(itemsKey + i, typeof(T));
                list.Add(item);
            }        
        }

        public static void InitializeSerializedList<T>(ref SerializationInfo info, ref List<T> list, string countKey, string itemsKey)
        {
            // A null list is replaced by an empty one in the caller's variable and is written with
            // a count of 0.
            if(list == null)
            {
                list = new List<T>();
            }

            int numItems = list.Count;
            info.AddValue(countKey, numItems, typeof(int));
            for(int i = 0; i < numItems; i++)
            {
                info.AddValue(itemsKey + i, list[i], typeof(T));
            }   
        }

        private static bool CheckIfStartMenuTransitionValid()
        {
            return (!HasEnteredMainMenuLoadingFlow);
        }

        public static void ShouldDelayGoToStartMenu(bool delayGoToStartMenu)
        {
            Log.XboxSystem ("Utils ShouldDelayGoToStartMenu called. delayGoToStartMenu: " + delayGoToStartMenu + " _delayGoToStartMenu: " + _delayGoToStartMenu);
            
            bool prevDelayValue = _delayGoToStartMenu;
            // The flag is cleared before the replay, so the GoToStartMenu call below runs the
            // transition instead of storing the context again.
            _delayGoToStartMenu = delayGoToStartMenu;

            //If we're no longer delaying the toStartMenu transition, call it now.
            if(savedContextSystem != null && prevDelayValue && !delayGoToStartMenu)
            {
                Log.XboxSystem("Utils ShouldDelayGoToStartMenu: Calling GoToStartMenu");
                GoToStartMenu(savedContextSystem);
            }

            //clear our saved contextSystem so it won't be called by DelayGoToStartMenus in the future.
            if(!delayGoToStartMenu)
            {
                savedContextSystem = null;
            }
        }

        private static GFContextSystem savedContextSystem = null;
        public static bool HasEnteredMainMenuLoadingFlow = false;
        public static bool HasEnteredBackEndLoadingFlow = false;

        public static void GoToStartMenu(GFContextSystem contextSystem)
        {
            Log.XboxSystem ("GoToStartMenu called");

            // While delayed, only the most recent context is kept; each call overwrites the saved
            // one.
            if(_delayGoToStartMenu)
            {
                Log.XboxSystem("GoToStartMenu: Currently delaying StartMenu transition. Saving context.");
                savedContextSystem = contextSystem;
                return;
            }
            
            // 1. Drive everything to endind: game flow subsystems, pause, options, popup, progression, end session
            if ( CheckIfStartMenuTransitionValid() )
            {
                Log.XboxSystem("GoToStartMenu executing start menu transition.");

                //END EVERYTHING
                contextSystem.GetContextMgr<SessionContextMgr>().RequestContextEnd();
                uint currentContext = contextSystem.GetContextMgr< GameFlowContextMgr >().CurrentContextUid;
                // Marks the disconnection as a cancellation and sets SkipBarrier before the
                // multiplayer manager starts destroying the connection.
                ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.CancelConnection;
                ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = true;
                ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
                ManagerSingleton<BootManager>.Instance.ForceContextEnd();

                contextSystem.GetContextMgr<TrcFlowContextMgr>().RequestContextEnd();
                // For the pause, popup and options flows, the previous uid is zeroed before each
                // end request.
                contextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0;
                contextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextEnd();
                contextSystem.GetContextMgr<PopupFlowContextMgr>().PreviousContextUid     = 0;
                contextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
                contextSystem.GetContextMgr<OptionsFlowContextMgr>().PreviousContextUid   = 0;
                contextSystem.GetContextMgr<OptionsFlowContextMgr>().RequestContextEnd();
                
                // need to set the previous to 0                
                if ( currentContext == 15
                    || currentContext == 66
                )
                {
                    // Reached only for context uids 15 and 66; uid 66 also leaves the post-game
                    // stats view when one exists.
                    contextSystem.GetContextMgr<GameFlowContextMgr>().PreviousContextUid = 0;
                    if (currentContext == 66
                        && UIScreenFactory.PostGameStatsViewInstance != null)
                    {
                        UIScreenFactory.PostGameStatsViewInstance.LeavePostGameStats();
                    }
                }
                
                // Requested last, after the session, TRC, pause, popup and options contexts and
                // the boot manager have been told to end.
                contextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( 3, 0, null, true );
            }
        }
    }


}
