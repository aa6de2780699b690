/*
 * Sets a character's facial mood by writing the AnimType's int value to the iMood parameter and
 * then firing the changeMood trigger, so the new mood is already set when the trigger fires.
 */
namespace Game
{
    public static class FacialAnimHelper
    {
        public enum AnimType
        {
            Default = 0,
            Concentrated,
            Sad,
            Happy,
            Excited,
            Suprised,
            Frustrated
        }

        public static readonly int iMoodHash        = Mecanim.StringToHash("iMood");
        public static readonly int changeMoodHash   = Mecanim.StringToHash("changeMood");

        public static void UpdateFacialMood(AnimType type, Character character)
        {
            character.Mecanim.SetInt(iMoodHash, (int)type);
            character.Mecanim.SetTrigger(changeMoodHash);
        }
    }
}
