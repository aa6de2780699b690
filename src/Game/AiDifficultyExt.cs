	
/*
 * Maps the shared AI difficulty setting to a batting difficulty, picking the AI-side or
 * player-side variant of the same level by whether the batter is computer controlled.
 */
namespace Game
{
    public static class AiDifficultyExt
    {
        public static BattingDifficulty ToBattingDifficulty(this eAiDifficulty aiDifficulty, bool isAi)
        {
            // Unlisted enum values fall through the switch and keep this Easy, even when isAi is
            // true.
            BattingDifficulty diff = BattingDifficulty.Easy;

            switch (aiDifficulty)
            {
                case eAiDifficulty.Easy:
                    diff = isAi ? BattingDifficulty.AiEasy : BattingDifficulty.Easy;
                    break;

                case eAiDifficulty.Medium:
                    diff = isAi ? BattingDifficulty.AiMedium : BattingDifficulty.Medium;
                    break;

                case eAiDifficulty.Hard:
                    diff = isAi ? BattingDifficulty.AiHard : BattingDifficulty.Hard;
                    break;
            }

            return diff;
        }
    }
}
