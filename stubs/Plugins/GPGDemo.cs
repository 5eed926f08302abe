// Stand-in for the Google Play Games plug-in: no sign-in and no network. It unlocks each achievement
// once, when the stored count reaches the number in its name, records leaderboard scores in memory
// and prints what it did.
using System.Collections.Generic;
using UnityEngine;

public class GPGDemo : MonoBehaviour
{
    public readonly List<long> scores = new List<long>();
    public readonly List<string> achievements = new List<string>();

    public void DieFiftyTimes()
    {
        Unlock("DieFiftyTimes", PrefKeys.NoOfDeaths, 50);
    }

    public void DieHundredTimes()
    {
        Unlock("DieHundredTimes", PrefKeys.NoOfDeaths, 100);
    }

    public void PlayFourPlayerModeTenTimes()
    {
        Unlock("PlayFourPlayerModeTenTimes", PrefKeys.FourPlayerModePlayed, 10);
    }

    public void WinTenGames()
    {
        Unlock("WinTenGames", PrefKeys.NoOfGamesWon, 10);
    }

    public void WinFirstRound()
    {
        Unlock("WinFirstRound", PrefKeys.NoOfGamesWon, 1);
    }

    public void FiveWinsTwoPlayerMode()
    {
        Unlock("FiveWinsTwoPlayerMode", PrefKeys.WinsInTwoPlayerMode, 5);
    }

    public void OnAddScoreToLeaderBorad(long score)
    {
        scores.Add(score);
        print("Leaderboard score recorded: " + score);
    }

    public void OnShowLeaderBoard()
    {
        print("Leaderboard: " + string.Join(", ", scores));
    }

    public void OnShowAchievements()
    {
        print("Achievements: " + string.Join(", ", achievements));
    }

    private void Unlock(string achievement, string countKey, int count)
    {
        if (PlayerPrefs.GetInt(countKey, 0) >= count && !achievements.Contains(achievement))
        {
            achievements.Add(achievement);
            print("Achievement unlocked: " + achievement);
        }
    }
}
