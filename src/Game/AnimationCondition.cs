/*
 * Holds one comparison rule, a mode, a parameter name and an integer threshold, which a controller
 * checks against a parameter value, and gives conditions value equality over those three fields.
 */
using System;

namespace Game
{
    /// <summary>
    /// This class is used to set up conditions that get evaluated by a controller
    /// </summary>
    [Serializable]
    public class AnimationCondition
    {
        public enum eConditionMode
        {
            None,
            If,
            IfNot,
            Greater,
            Less,
            Equals,
            NotEqual
        }

        public eConditionMode Mode;
        public string Parameter;
        public int Threshold;

        public AnimationCondition(eConditionMode mode, string parameter, int threshold = 0)
        {
            Mode = mode;
            Parameter = parameter;
            Threshold = threshold;
        }

        public override string ToString()
        {
            return "Condition: " + Mode.ToString() + " " + Parameter + " " + Threshold;
        }

        /// <summary>
        /// Any non-AnimationCondition object is unequal; the cast to object keeps the null test off
        /// the overloaded operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var p = obj as AnimationCondition;
            if ((object)p == null)
            {
                return false;
            }

            return Equals(p);
        }

        public bool Equals(AnimationCondition p)
        {
            if ((object)p == null)
            {
                return false;
            }

            return (Mode == p.Mode) && (Parameter == p.Parameter) && (Threshold == p.Threshold);
        }

        /// <summary>
        /// XORs the three fields that Equals compares, so equal conditions get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return ((int)Mode) ^ ((Parameter.GetHashCode()) ^ (Threshold));
        }

        /// <summary>
        /// Compares the value against Threshold; for example, Greater with threshold 3 gives true
        /// for 4 and false for 3. If, IfNot and None reach the default branch and return false.
        /// </summary>
        public bool Evaluate(int parameterValue)
        {
            switch (Mode)
            {
                case eConditionMode.Greater:
                    return parameterValue > Threshold;
                case eConditionMode.Less:
                    return parameterValue < Threshold;
                case eConditionMode.Equals:
                    return parameterValue == Threshold;
                case eConditionMode.NotEqual:
                    return parameterValue != Threshold;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The checks use ReferenceEquals and object casts so that testing for null does not call
        /// this operator again.
        /// </summary>
        public static bool operator ==(AnimationCondition a, AnimationCondition b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.Equals(b);
        }

        public static bool operator !=(AnimationCondition a, AnimationCondition b)
        {
            return !(a == b);
        }
    }
}
