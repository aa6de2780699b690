using UnityEngine;


public static class Ranking
{
    /// <summary>
    /// Returns a probability [0, 1] of how likely the home team will win a game (given the skills of the two teams).
    /// </summary>
    public static float GetHomeTeamWinChance(int homeTeamSkillRating, int awayTeamSkillRating)
    {
        // Logistic curve on a 400-point scale with a 25-point home bonus: two teams at 1500 give
        // 1/(1+10^-0.0625) ≈ 0.536.
        return 1f / (1f + Mathf.Pow(10, (awayTeamSkillRating - (homeTeamSkillRating + 25)) / 400f));
    }

    public static void UpdateSkillRatings(ref int homeTeamSkillRating, ref int awayTeamSkillRating, int homeTeamRuns, int awayTeamRuns, int kRating)
    {
        // A tie counts as no home win, but the zero run difference makes both increments 0.
        bool homeTeamWin = homeTeamRuns > awayTeamRuns;
        int absoluteRunDifference = Mathf.Abs(homeTeamRuns - awayTeamRuns);
        float homeTeamWinChance = GetHomeTeamWinChance(homeTeamSkillRating, awayTeamSkillRating);

        // As it looks, you can simply update both skills by k * d * (a_win - win_chance), where a_win = 1 if team A wins, otherwise a_win = 0. For team B, k, d are the same, and win_chance = 1 - win_chance.

        //Raise the team's skill rating (might increase or decrease, depending on result).
        float homeTeamIncrement = kRating * Mathf.Pow(absoluteRunDifference, 1f / 3f) * ((homeTeamWin ? 1 : 0) - homeTeamWinChance); //We increase or decrease by kRating * cbrt(runDifference)
        // The cube root damps blowouts. With k 20, an 8-run home win and chance 0.536, the change
        // is 20·2·0.464 = 18.56, rounded to +19. The away side gets −19, rounded separately.
        int newHomeTeamSkillRating = Mathf.RoundToInt(homeTeamSkillRating + homeTeamIncrement);

        float awayTeamIncrement = kRating * Mathf.Pow(absoluteRunDifference, 1f / 3f) * ((homeTeamWin ? 0 : 1) - (1 - homeTeamWinChance));
        int newAwayTeamSkillRating = Mathf.RoundToInt(awayTeamSkillRating + awayTeamIncrement);

        homeTeamSkillRating = newHomeTeamSkillRating;
        awayTeamSkillRating = newAwayTeamSkillRating;
    }
}
