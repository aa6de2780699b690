using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The checks a runner controller runs once every frame, in the order they were added. A check
    /// may remove itself (or others) while the checks run.
    /// </summary>
    public class RunnerPerFrameChecks
    {
        private readonly List<Action> _checks = new List<Action>();

        /// <summary>
        /// Adds the check unless it is already there.
        /// </summary>
        public void Add(Action check)
        {
            if (!_checks.Contains(check))
            {
                _checks.Add(check);
            }
        }

        public void Remove(Action check)
        {
            _checks.Remove(check);
        }

        public void Clear()
        {
            _checks.Clear();
        }

        public void Execute()
        {
            Action[] checks = _checks.ToArray();
            for (int i = 0; i < checks.Length; ++i)
            {
                if (_checks.Contains(checks[i]))
                {
                    checks[i]();
                }
            }
        }
    }
}
