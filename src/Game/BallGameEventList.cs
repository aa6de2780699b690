namespace Game
{
    /// <summary>
    /// Events that drive the ball game state machine's transitions.
    /// </summary>
    public class BallGameEventList : Sellaria_EventList<BallGameEventList.eEvents>
    {
        public enum eEvents
        {
            Initialized,
            IntroCompleted,
            PlayCompleted,
            ResetCompleted,
            BetweenHalfInningCompleted,
            RestoreInProgressGameCompleted
        }
    }
}
