/*
 * Pitcher controller for network play that adds no behavior to the base class and supplies no
 * pitch data.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Game
{
    public class NetworkPitcherController : PitcherController
    {

        public NetworkPitcherController(Fielder pitcher) :
            base(pitcher)
        {
        }

        protected override PitchData CreatePitchData()
        {
            return null;
        }
    }
}
