/*
 * Batter controller adding nothing beyond BatterController, so only the shared base behavior
 * applies.
 */
using UnityEngine;

namespace Game
{
    public class NetworkBatterController : BatterController
    {
        #region INIT & DISPOSE

        public NetworkBatterController (Runner runner)
            : base(runner)
        {            
        }

        #endregion

    }
}
