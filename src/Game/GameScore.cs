using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using com.adobe.mobile;
namespace Game
{
    /// <summary>
    /// Game score class that keeps track of total and inning by inning team scores.
    /// </summary>
    public class GameScore
    {
        /// <summary>
        /// Empty default delegates let events be raised with no subscribers and no null check.
        /// </summary>
        public event Action<uint, TeamSide> OnUpdatedInningRuns = delegate { };
        public event Action<TeamSide> OnUpdatedHits = delegate { };
        public event Action<TeamSide> OnUpdatedErrors = delegate { };

        /// <summary>
        /// Every per-team array is indexed by the TeamSide cast to int and sized for two teams.
        /// </summary>
        private int[] _totalRuns;
        private List<int>[] _inningRuns;
        private uint[] _totalHits;
        private uint[] _totalErrors;

        public GameScore()
        {
            Reset();
        }

        public GameScore(GameScore score)
        {
            this._totalRuns = new int[score._totalRuns.Length];
            for (int i = 0; i < score._totalRuns.Length; ++i)
            {
                this._totalRuns[i] = score._totalRuns[i];
            }

            this._inningRuns = new List<int>[score._inningRuns.Length];
            for (int i = 0; i < score._inningRuns.Length; ++i)
            {
                List<int> inningScore = score._inningRuns[i];
                List<int> newList = new List<int>();
                foreach (int inningRuns in inningScore)
                {
                    newList.Add(inningRuns);
                }
                this._inningRuns[i] = newList;
            }

            // Hits and errors copy a fixed two entries, so the source must hold both teams.
            this._totalHits = new uint[2];
            this._totalErrors = new uint[2];
            for (int i = 0; i < 2; ++i)
            {
                this._totalHits[i] = score._totalHits[i];
                this._totalErrors[i] = score._totalErrors[i];
            }
        }

        private bool IsMultiplayer
        {
            get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
        }

        #region public methods

        /// <summary>
        /// Resets all member variables
        /// </summary>
        public void Reset()
        {
            _totalRuns = new int[2];
            _inningRuns = new List<int>[2];
            _totalHits = new uint[2];
            _totalErrors = new uint[2];
            for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
            {
                _totalRuns[teamIndex] = 0;
                _inningRuns[teamIndex] = new List<int>();
            }
        }

        /// <summary>
        /// Returns "Total Runs" value for a team
        /// </summary>
        public int GetTotalTeamRuns(TeamSide ae_Side)
        {
            return _totalRuns[(int)ae_Side];
        }

        /// <summary>
        /// Returns "Total Runs" until an inning for a team
        /// </summary>
        public int GetTotalTeamRuns(TeamSide ae_Side, uint inning)
        {
            int runs = 0;
            // Sums innings before the given number; with runs [1, 0, 2], inning 2 gives 1, and a
            // number past the recorded innings just sums all.
            for (int i = 0; i < inning && i < _inningRuns[(int)ae_Side].Count; ++i)
                runs += GetDetailedTeamRuns(ae_Side)[i];
            return runs;
        }

        /// <summary>
        /// Returns inning by inning scores for a team
        /// </summary>
        public List<int> GetDetailedTeamRuns(TeamSide ae_Side)
        {
            return _inningRuns[(int)ae_Side];
        }

        /// <summary>
        /// Add runs to a team score at specified inning. Also updates total score
        /// </summary>
        public void AddRunsToInning(int runsCount, uint inning, TeamSide side, bool trackAnalytics = true)
        {
            // The RPC goes out before the local change, and trackAnalytics lets callers skip the
            // analytics send.
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_Score_AddRunsToInning",
                                 RPCMode.Others, runsCount, (int)inning, (int)side);
            if (trackAnalytics)
                SendRunAnalytics(runsCount);

            // Missing innings are filled with zeros so the index is valid; adding to inning 4 with
            // two recorded adds innings 2, 3 and 4.
            while (inning >= _inningRuns[(int)side].Count)
            {
                _inningRuns[(int)side].Add(0);
            }
            _inningRuns[(int)side][(int)inning] += runsCount;
            
            // A zero run count can still make new inning slots but fires no update and leaves
            // totals unchanged.
            if (runsCount != 0)
            {
                UpdateTotalTeamScore(side);
                OnUpdatedInningRuns(inning, side);
            }                
        }

        private void SendRunAnalytics(int runsCount)
        {
            string eventName = "Player scored a Run";
            // The event is attributed to the CPU when the user-offense side is driven by the AI
            // device.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == Device.Ai)
            {
                eventName = "CPU scored a Run";
            }

            // One action is sent per run, so three runs send three events; zero or negative counts
            // send none.
            for (int i = 0; i < runsCount; ++i)
            {
                ADBMobile.TrackAction(eventName, null);
            }
        }

        /// <summary>
        /// Get total scores for a team from inning by inning scores
        /// </summary>
        private void UpdateTotalTeamScore(TeamSide ae_Side)
        {
            // Totals are rebuilt from every inning rather than incremented, so they always match
            // the inning sums.
            int totalRuns = 0;
            foreach (int inningRuns in _inningRuns[(int)ae_Side])
            {
                totalRuns += inningRuns;
            }

            _totalRuns[(int)ae_Side] = totalRuns;
        }

        /// <summary>
        /// Called when team player hits
        /// </summary>
        /// <param name="teamSide">Team to add hit</param>
        public void AddHit(TeamSide teamSide)
        {
            // Each hit and error change is sent to the other players before being applied locally.
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_Score_AddHit",
                                 RPCMode.Others, (int)teamSide);
			
			_totalHits[(int)teamSide]++;
            OnUpdatedHits(teamSide);
        }

        /// <summary>
        /// Called when the team player hits more than one consecutive hit.
        /// </summary>
        /// <param name="numHits">Number of total hits</param>
        /// <param name="teamSide">Team to add hits</param>
        public void AddHits(uint numHits, TeamSide teamSide)
        {
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_Score_AddHits",
                                 RPCMode.Others, numHits, (int)teamSide);
			_totalHits[(int)teamSide] += numHits;
            OnUpdatedHits(teamSide);
        }

        /// <summary>
        /// Called when team player makes an error
        /// </summary>
        /// <param name="teamSide">Team to add error</param>
        public void AddError(TeamSide teamSide)
        {
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_Score_AddError",
                                 RPCMode.Others, (int)teamSide);
			_totalErrors[(int)teamSide]++;
            OnUpdatedErrors(teamSide);
        }

        /// <summary>
        /// Called when team player makes more than one consecutive error.
        /// </summary>
        /// <param name="numErrors">Total number of errors</param>
        /// <param name="teamSide">Team to add errors</param>
        public void AddErrors(uint numErrors, TeamSide teamSide)
        {
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_Score_AddErrors",
                                 RPCMode.Others, numErrors, (int)teamSide);
			_totalErrors[(int)teamSide] += numErrors;
            OnUpdatedErrors(teamSide);
        }

        public uint GetTotalHits(TeamSide teamSide)
        {
            return _totalHits[(int)teamSide];
        }

        public uint GetTotalErrors(TeamSide teamSide)
        {
            return _totalErrors[(int)teamSide];
        }
        #endregion //public methods
    }
}
