/*
 * Three human difficulty levels at 0–2, followed by three Ai levels at 3–5.
 */
namespace Game
{
	public enum BattingDifficulty
	{
		Easy,
		Medium,
		Hard,
		AiEasy,
		AiMedium,
		AiHard
	}
}
