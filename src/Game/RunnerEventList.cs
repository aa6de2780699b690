/*
 * Defines the Idle and Run event keys for runner event lists.
 */
namespace Game
{
    public class RunnerEventList : Sellaria_EventList<RunnerEventList.eEvents>
    {
        public enum eEvents
        {
            Idle,
            Run
        }
    }
}
