/*
 * Identifiers for the pitched, hit and thrown baseball events.
 */
using UnityEngine;

namespace Game
{
    public class BaseballEventList : Sellaria_EventList<BaseballEventList.eEvents>
    {
        public enum eEvents
        {
            ke_Pitched, 
            ke_Hit, 
            ke_Thrown, 
        }
    }
}
