/*
 * Holds the fielders in a list, initializes each with the shared executor and a defensive position
 * taken from its list index, and raises events when the set is replaced or removed. Lookups by
 * position, by predicate or by nearness to the ball read the live list. ClearFielders disposes
 * each fielder and hands back the old list, and Dispose goes through it.
 */
using System;
using System.Linq;
using UnityEngine;
using GameFramework;
using BehaviorDesigner.Runtime;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
    public class FielderCollection : IDisposable, IEnumerable
    {
        const float _distanceToAllowSwitching = 50f;

        IExecute _executor;

        List<Fielder> _fielders = new List<Fielder>();

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event FieldersSet OnFieldersSet = () => { return; };

        public delegate void FieldersSet();

        public event FieldersRemoved OnFieldersRemoved = () => { return; };

        public delegate void FieldersRemoved();

        public FielderCollection(IExecute executor)
        {
            _executor = executor;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _fielders.GetEnumerator();
        }

        public List<Fielder> ToList()
        {
            return _fielders;
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so list order decides positions: the fielder
        /// at index 2 gets (eDefensePosition)2. Listeners hear OnFieldersSet only after every
        /// fielder is initialized.
        /// </summary>
        public void SetFielders(List<Fielder> fielders)
        {
            _fielders = fielders;

            for (int i = 0; i < _fielders.Count; ++i)
            {
                _fielders[i].Init(_executor, (eDefensePosition)i);
            }
            
            OnFieldersSet();
        }

        public List<Fielder> ClearFielders()
        {
            // Listeners are told before disposal, while the fielders are still usable.
            OnFieldersRemoved();
            
            foreach (Fielder f in _fielders)
            {
                f.Dispose();
            }

            // The caller gets back the disposed fielders, and the collection starts again empty.
            List<Fielder> returnData = _fielders;
            _fielders = new List<Fielder>();
            return returnData;
        }

        public Fielder Get(eDefensePosition defensePosition)
        {
            Fielder foundFielder = null;

            // The scan never stops early, so if two fielders share a position the later one wins;
            // null if none matches.
            foreach (Fielder f in _fielders)
            {
                if (f.DefensivePosition == defensePosition)
                {
                    foundFielder = f;
                }
            }

            return foundFielder;
        }

        public Fielder this[int index]
        {
            get { return _fielders[index]; }
        }

        public int Count
        {
            get {
                int count = 0;
                if (_fielders != null)
                {
                    count = _fielders.Count;
                }
                 return count;
            }
        }

        public bool Exists(Predicate<Fielder> predicate)
        {
            return _fielders.Exists(predicate);
        }

        public Fielder Find(Predicate<Fielder> predicate)
        {
            Fielder foundFielder = null;

            // Unlike Get, this stops at the first match.
            foreach (Fielder f in _fielders)
            {
                if (predicate(f))
                {
                    foundFielder = f;
                    break;
                }
            }

            return foundFielder;
        }

        public Fielder ClosestFielder(Fielder fielder)
        {
            Fielder closestFielder = null;
            List<Fielder> otherFielders = new List<Fielder>(_fielders);
            otherFielders.Remove(fielder);

            Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            // Returns null unless a ball exists and has a trajectory.
            if (ball != null && ball.Trajectory != null)
            {
                // Aggregate starts from the first other fielder and keeps whichever is nearer the
                // ball, so ties keep the earlier one; with distances 30, 12, 12 the second fielder
                // is returned.
                closestFielder = otherFielders.Aggregate((curmin, x) => (curmin == null || x.GetPosition().DistanceTo(ball.GetPosition()) < curmin.GetPosition().DistanceTo(ball.GetPosition()) ? x : curmin));
            }

            return closestFielder;
        }

        public List<Fielder> GetOtherFielders(Fielder fielder)
        {
            List<Fielder> otherFielders = new List<Fielder>(_fielders);
            otherFielders.Remove(fielder);

            return otherFielders;
        }

        public List<Fielder> FindAll(Predicate<Fielder> predicate)
        {
            List<Fielder> returnData = new List<Fielder>();

            foreach (Fielder f in _fielders)
            {
                if (predicate(f))
                {
                    returnData.Add(f);
                }
            }

            return returnData;
        }

        public void ForEach(Action<Fielder> predicate)
        {
            // Does nothing when the list is null or empty.
            if (_fielders != null && _fielders.Count > 0)
            {
                _fielders.ForEach(f => { predicate(f); });
            }
        }

        public void Dispose()
        {
            ClearFielders();
        }
    }
}
