using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Fast access to the catch animations of the defense animator controllers. A catch query (the
    /// list of condition values) is reduced to a hash code; the animations matching a query are
    /// found once, by testing every catch animation of each controller against the query, and
    /// kept under its hash code for the following lookups. The animation data come from the
    /// AIManager, one set per throwing hand.
    /// </summary>
    public class AnimationHashLookup : ManagerSingleton<AnimationHashLookup>
    {
        public enum eHashTables
        {
            RightHanded,
            LeftHanded,
            Count,
        }

        private readonly Dictionary<int, List<AnimationData.Data>>[] _tables =
        {
            new Dictionary<int, List<AnimationData.Data>>(),
            new Dictionary<int, List<AnimationData.Data>>(),
        };

        /// <summary>
        /// Hash code of a catch query. Computing it also finds and keeps the animations that match
        /// the query in each table, so GetAllAnimationsFromHashCode can return them.
        /// </summary>
        public int GenerateCatchHashCode(List<AnimationData.ConditionsInfo> values)
        {
            int hashCode = ComputeHashCode(values);
            for (int table = 0; table < (int)eHashTables.Count; ++table)
            {
                if (!_tables[table].ContainsKey(hashCode))
                {
                    _tables[table].Add(hashCode, FindMatchingCatches((eHashTables)table, values));
                }
            }
            return hashCode;
        }

        /// <summary>
        /// The catch animations of the table matching the query that gave the hash code, or null
        /// for a hash code never generated.
        /// </summary>
        public List<AnimationData.Data> GetAllAnimationsFromHashCode(int hashCode, eHashTables table)
        {
            List<AnimationData.Data> matches;
            return _tables[(int)table].TryGetValue(hashCode, out matches) ? matches : null;
        }

        /// <summary>
        /// Every catch animation of the table made for this catch type.
        /// </summary>
        public List<AnimationData.Data> GetCatchTypeDataList(eCatchType catchType, eHashTables table)
        {
            string catchTypeCondition = AnimationData.kCatchConditions[(int)AnimationData.eCatchCondition.catchType];
            List<AnimationData.Data> result = new List<AnimationData.Data>();
            foreach (AnimationData.Data data in GetCatchData(table))
            {
                if (data.conditionsList.Exists(c => c.Parameter == catchTypeCondition && c.Evaluate((int)catchType)))
                {
                    result.Add(data);
                }
            }
            return result;
        }

        private static List<AnimationData.Data> FindMatchingCatches(eHashTables table, List<AnimationData.ConditionsInfo> values)
        {
            List<AnimationData.Data> result = new List<AnimationData.Data>();
            foreach (AnimationData.Data data in GetCatchData(table))
            {
                if (data.ValidateConditions(values))
                {
                    result.Add(data);
                }
            }
            return result;
        }

        private static List<AnimationData.Data> GetCatchData(eHashTables table)
        {
            eDefensiveAnimationControllers controller = table == eHashTables.RightHanded ?
                eDefensiveAnimationControllers.PlayerController_Defense_RH :
                eDefensiveAnimationControllers.PlayerController_Defense_LH;

            List<AnimationData.Data> catches = new List<AnimationData.Data>();
            AnimationData animationData = ManagerSingleton<AIManager>.Instance.GetDataForController(controller);
            if (animationData != null)
            {
                foreach (AnimationData.Data data in animationData.DataList)
                {
                    if (data.Group == AnimationData.eAnimationGroups.Catch)
                    {
                        catches.Add(data);
                    }
                }
            }
            return catches;
        }

        /// <summary>
        /// FNV-1a over the query written out in a fixed form: each entry's name, its value or a
        /// mark for a name-only entry, and whether it is ignored, in the query's order.
        /// </summary>
        private static int ComputeHashCode(List<AnimationData.ConditionsInfo> values)
        {
            StringBuilder text = new StringBuilder();
            foreach (AnimationData.ConditionsInfo info in values)
            {
                text.Append(info.Name).Append('=');
                text.Append(info.CheckNameExist ? "*" : info.Value.ToString());
                text.Append(info.Ignore ? "!;" : ";");
            }

            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in text.ToString())
                {
                    hash ^= c;
                    hash *= 16777619;
                }
                return (int)hash;
            }
        }
    }
}
