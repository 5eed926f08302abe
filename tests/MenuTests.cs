/*
 * Checks the main menu through Play: that saved prefs show on opening, that the round, opponent
 * and sound buttons step, wrap and save, that Escape backs out of panels, and that the
 * leaderboard, achievements, link and share buttons reach their plugins, which report through
 * console lines. Each test starts from cleared PlayerPrefs plus only the prefs it passes.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    private static MenuController Menu => Play.Get<MenuController>("MenuController");

    /// <summary>
    /// Portrait sprites and name texts are checked against the names in the opponents array.
    /// </summary>
    private static string Name(int character) => Menu.opponents[character].opponentName;

    /// <summary>
    /// Checks together the theme volume, both effect sources S1 and S2, the camera's AudioListener
    /// and the sound button's sprite name.
    /// </summary>
    private static void AssertSound(float theme, float effects, bool listener, string sprite)
    {
        Assert.Equal(theme, Play.Get<AudioSource>("ThemeTune").volume);
        Assert.Equal(effects, Play.Get<AudioSource>("S1").volume);
        Assert.Equal(effects, Play.Get<AudioSource>("S2").volume);
        Assert.Equal(listener, Play.Get<AudioListener>("MainCamera").enabled);
        Assert.Equal(sprite, Menu.soundSprite.sprite.name);
    }

    [Fact]
    public void MenuOpensWithTheSavedPicksAndSound()
    {
        // RoundTracker 2 is the third of 1, 3 and 5, so five rounds show; skin 3 sets the
        // one-player opponent, tracker 4 fills the second four-player seat, and SoundTracker 0
        // means sound off.
        Play.Start((PrefKeys.RoundTracker, 2), (PrefKeys.PlayerOneSkin, 3), (PrefKeys.PlayerTracker + "1", 4), (PrefKeys.SoundTracker, 0));

        Assert.Equal("5", Menu.roundsText.text);
        Assert.Equal("5", Menu.roundsText3.text);
        // This text holds the opponent's name, as the assert shows.
        Assert.Equal(Name(3), Menu.opponentResponseTimeText.text);
        Assert.Equal(Name(3), Menu.opponentImage.sprite.name);
        Assert.Equal(Name(4), Menu.fourPlayer2.transform.Find("OpponentResponseText").GetComponent<UnityEngine.UI.Text>().text);
        AssertSound(0, 0, false, "SoundOff");
    }

    [Fact]
    public void ChangeRoundStepsThroughOneThreeFiveAndWraps()
    {
        Play.Start();
        // From the default three, +1 gives five and a second +1 wraps to one, saved as
        // RoundTracker 0 and NumberOfRounds 1; -1 from one wraps back to five.
        Play.Do("click MenuController ChangeRound 1");
        Assert.Equal("5", Menu.roundsText2.text);
        Play.Do("click MenuController ChangeRound 1");
        Assert.Equal("1", Menu.roundsText.text);
        Assert.Equal("1", Menu.roundsText3.text);
        Assert.Equal(0, PlayerPrefs.GetInt(PrefKeys.RoundTracker));
        Assert.Equal(1, PlayerPrefs.GetInt(PrefKeys.NumberOfRounds));
        Play.Do("click MenuController ChangeRound -1");
        Assert.Equal("5", Menu.roundsText.text);
        Assert.Equal(5, PlayerPrefs.GetInt(PrefKeys.NumberOfRounds));
    }

    [Fact]
    public void ChangeOpponentStepsThroughTheSixCharactersAndWraps()
    {
        Play.Start();
        // From character 0, -1 wraps to 5 and +1 wraps back to 0; the pick is saved both as
        // PlayerOneSkin and as the first four-player seat.
        Play.Do("click MenuController ChangeOpponent -1");
        Assert.Equal(Name(5), Menu.opponentImage.sprite.name);
        Assert.Equal(Name(5), Menu.opponentResponseTimeText.text);
        Assert.Equal(5, PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin));
        Assert.Equal(5, PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0"));
        Play.Do("click MenuController ChangeOpponent 1");
        Assert.Equal(Name(0), Menu.opponentResponseTimeText.text);
        Assert.Equal(0, PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin));
    }

    [Fact]
    public void SoundToggleMutesAndRestoresAndHoldsAcrossMenuLoads()
    {
        Play.Start();
        Play.Do("click MenuController SoundToggle");
        AssertSound(0, 0, false, "SoundOff");
        Play.Do("click MenuController SoundToggle");
        AssertSound(0.5f, 1, true, "SoundOn");

        // Sound off survives a trip into the game and back to the menu.
        Play.Do("click MenuController SoundToggle", "click MenuController StartGame", "click GameController GoToMainMenu");
        AssertSound(0, 0, false, "SoundOff");
    }

    [Fact]
    public void EscapeGoesBackFromAPanelThenOpensQuitAndGameQuitEnds()
    {
        Play.Start();
        // Escape on an open sub-panel returns to the main panel without opening quit; only a
        // second Escape opens it.
        Play.Do("click MainPanel SetActive false", "click CoopPanel SetActive true", "key Escape");
        Assert.False(Menu.coopPanel.activeSelf);
        Assert.True(Menu.mainPanel.activeSelf);
        Assert.False(Menu.quitPanel.activeSelf);

        Play.Do("key Escape");
        Assert.True(Menu.quitPanel.activeSelf);
        Play.Do("click MenuController GameQuit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LeaderboardAndAchievementsReachThePlugin()
    {
        Play.Start();
        // A score put in the plugin's list shows up in the logged leaderboard line.
        Play.Get<GPGDemo>("Plugin").scores.Add(1234);
        Play.Do("click MenuController ShowLeaderboard", "click MenuController ShowAchievements");
        Assert.Contains("Leaderboard: 1234", Play.Output.ToString());
        Assert.Contains("Achievements: ", Play.Output.ToString());
    }

    [Fact]
    public void ShowMoreGamesOpensItsLink()
    {
        Play.Start();
        // The link is opened through the logged OpenURL line.
        Play.Do("click MenuController ShowMoreGames");
        Assert.Contains("OpenURL: https://games.example/developer?id=studio", Play.Output.ToString());
    }

    [Fact]
    public void ShareScoreSharesTheDownloadTextThenTheBestScore()
    {
        Play.Start();
        // With no best score saved, the share is the first kind and carries the download text.
        Play.Do("click MenuController ShareScore");
        string first = Play.Output.ToString();
        Assert.Contains("Flurry ShareButton: Share=First share", first);
        Assert.Matches("startActivity: android.content.Intent .*EXTRA_TEXT, Download ", first);

        PlayerPrefs.SetFloat(PrefKeys.BestScore, 0.25f);
        Play.Do("click MenuController ShareScore");
        // Only output after the first share is checked, so the first share's lines cannot satisfy
        // the asserts that follow.
        string next = Play.Output.ToString().Substring(first.Length);
        Assert.Contains("Flurry ShareButton: Share=Next share", next);
        // With BestScore set to 0.25, the next share names that score.
        Assert.Matches("startActivity: .*EXTRA_TEXT, My best score in .* is 0.25\\. ", next);
    }
}
