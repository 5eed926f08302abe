/*
 * Drives the four-player co-op mode through Play: each test clears PlayerPrefs, makes picks and
 * sets the round count from the menu, starts the co-op game and fires players at or before the
 * bang, then reads scores, portraits, prefs and console output. Team A is Players 1 and 3 and Team
 * B is Players 2 and 4, as the winner texts show. The UI and Menu properties look the controllers
 * up again on each use, so after a retry they read the newest scene's objects.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoopTests
{
    /// <summary>
    /// The UIController object of the co-op scene carries a CoOpUIController, read here through the
    /// UIController type; Play.Get takes the last object of that name in Host.Objects.
    /// </summary>
    private static UIController UI => Play.Get<CoOpUIController>("UIController");

    private static MenuController Menu => Play.Get<MenuController>("MenuController");

    /// <summary>
    /// The character name under a menu portrait sits on the Text of its direct child
    /// OpponentResponseText.
    /// </summary>
    private static string Portrait(Image portrait) => portrait.transform.Find("OpponentResponseText").GetComponent<Text>().text;

    /// <summary>At the bang the two players fire in turn.</summary>
    private static void Round(int first, int second)
    {
        // Both clicks come after the bang, so each shot scores a point for the shooter's team.
        Play.ToTheBang();
        Play.Do("click Player" + first + " Fire", "click Player" + second + " Fire");
    }

    /// <summary>Players 2 and 3 fire before the bang, then 1 and 4 after it.</summary>
    private static void RoundWithJumps()
    {
        // StartTrigger begins the countdown and Players 2 and 3 fire at once, before the bang;
        // Players 1 and 4 fire only after startRound is set.
        Play.Do("click GameController StartTrigger", "click Player2 Fire", "click Player3 Fire");
        Play.Until(() => Play.Game.startRound);
        Play.Do("click Player1 Fire", "click Player4 Fire");
    }

    [Fact]
    public void CoopMatchUsesTheMenuPicksAndTeamAWins()
    {
        // Nine plays are saved, so opening co-op makes ten, the count the achievement below
        // checks.
        Play.Start((PrefKeys.FourPlayerModePlayed, 9));
        // ChangeRound -1 steps from the default three rounds to one, and ChangeFourPlayer1 -1
        // moves Player 1 from character 0 back to the free character 5; Player 4 keeps its default
        // pick 3.
        Play.Do("click MenuController ChangeRound -1", "click MenuController ChangeFourPlayer1 -1", "click MenuController StartCoopGame");
        Assert.True(Play.Game.isCoOpMode);
        Assert.Same(Play.Game.allPlayerAnimatorSkins[5], Play.Player(1).GetComponent<Animator>().runtimeAnimatorController);
        Assert.Same(Play.Game.allPlayerAnimatorSkins[3], Play.Player(4).GetComponent<Animator>().runtimeAnimatorController);
        Dialogue[] dialogues = Play.Get<DialogueManager>("DialoguePanel").dialogues;
        // The name label of a seat uses the dialogue with the same index as the picked character.
        Assert.Equal(dialogues[5].characterName, GameObject.Find("Player1Name").transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(10, PlayerPrefs.GetInt(PrefKeys.FourPlayerModePlayed));
        Assert.Contains("PlayFourPlayerModeTenTimes", Play.Get<GPGDemo>("Plugin").achievements);

        // With one round the winning total is two points, so the two Team A shots end the match.
        Play.ToTheBang();
        Play.Do("click Player1 Fire");
        Assert.Equal("1", UI.teamAScoreText.text);
        Assert.Equal(Play.Player(1).responseTime.ToString(), UI.playerOneResponseText.text);
        // Each player has his own row of round marks; only the shooter's first mark takes the
        // scored color.
        Assert.Equal(UI.hasScoredColor, UI.playerOneScores[0].color);
        Assert.Equal(UI.defaultScoreColor, UI.playerTwoScores[0].color);
        Play.Do("click Player3 Fire");
        Assert.Equal(Play.Player(3).responseTime.ToString(), UI.playerThreeResponseText.text);
        Assert.Equal(UI.hasScoredColor, UI.playerThreeScores[0].color);
        Assert.Equal("Team A Wins\n\nTeam A: 2\nTeam B: 0", UI.winnerText.text);
        // The win panel shows after about two seconds, so 2.1 s of frames are run.
        Play.Do("wait 2.1");
        Assert.True(UI.winLosePanel.activeSelf);

        // A retry stays in co-op and counts one more play, making eleven.
        Play.Do("click GameController RetryCoopMode");
        Assert.True(Play.Game.isCoOpMode);
        Assert.Equal(11, PlayerPrefs.GetInt(PrefKeys.FourPlayerModePlayed));
    }

    [Fact]
    public void FourPlayerPicksStepPastHeldCharactersAndWrap()
    {
        Play.Start();
        Play.Do("click MenuController ChangeFourPlayer1 1");
        // Picks start at 0, 1, 2 and 3 for Players 1 to 4 and skip characters held by another
        // seat: Player 1 stepping +1 passes 1, 2 and 3 and lands on 4, saved under PlayerTracker0.
        Assert.Equal(4, PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0"));
        Assert.Equal(Menu.opponents[4].opponentName, Portrait(Menu.fourPlayer1));
        // A pick shows on both the four-player and the two-player portrait of the same seat.
        Assert.Equal(Menu.opponents[4].opponentName, Portrait(Menu.twoPlayer1));

        // Player 4 steps down from 3, past 2 and 1, to 0, which Player 1 has just left free.
        Play.Do("click MenuController ChangeFourPlayer4 -1");
        Assert.Equal(0, PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "3"));
        Assert.Same(Menu.opponents[0].opponent, Menu.fourPlayer4.sprite);

        // Two more steps take Player 1 from 4 to 5, then wrap past 0, 1 and 2, all held, to 3.
        Play.Do("click MenuController ChangeFourPlayer1 1", "click MenuController ChangeFourPlayer1 1");
        Assert.Equal(3, PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0"));

        // Player 2 steps down from 1, skips 0, held by Player 4, and wraps to 5.
        Play.Do("click MenuController ChangeFourPlayer2 -1");
        Assert.Equal(5, PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "1"));
        Assert.Equal(Menu.opponents[5].opponentName, Portrait(Menu.twoPlayer2));
        // Player 3 steps up from 2, skips 3, now held by Player 1, and lands on 4.
        Play.Do("click MenuController ChangeFourPlayer3 1");
        Assert.Equal(4, PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "2"));
        Assert.Equal(Menu.opponents[4].opponentName, Portrait(Menu.fourPlayer3));
    }

    [Fact]
    public void TwoDeathsEndTheRound()
    {
        Play.Start();
        Play.Do("click MenuController StartCoopGame");
        Play.ToTheBang();
        // Player 2's shot kills Player 1, but the round goes on until a second death.
        Play.Do("click Player2 Fire");
        Assert.True(Play.Player(1).isDead);
        Assert.True(Play.Game.startRound);
        // Player 4's shot is the second death: the round ends, the start button shows again and
        // Team B has 2 points.
        Play.Do("click Player4 Fire");
        Assert.False(Play.Game.startRound);
        Assert.True(UI.startButton.activeSelf);
        Assert.Equal("2", UI.teamBScoreText.text);
    }

    [Fact]
    public void ATeamWinsAtTwiceTheRoundCount()
    {
        Play.Start();
        Play.Do("click MenuController StartCoopGame");
        // With the default three rounds the target is six points; two rounds of two shots give
        // Team B 4 and no winner yet.
        Round(2, 4);
        Round(4, 2);
        Assert.Equal("4", UI.teamBScoreText.text);
        Assert.Equal("", UI.winnerText.text);
        Round(2, 4);
        Assert.Equal("Team B Wins\n\nTeam A: 0\nTeam B: 6", UI.winnerText.text);
    }

    [Fact]
    public void ARoundEndedByDeathsLeavesNoCountForTheNextAndTheMatchEndsOnce()
    {
        // Tutorial 1 skips the tutorial, and one round makes the target two points.
        Play.Start((PrefKeys.Tutorial, 1));
        Play.Do("click MenuController ChangeRound -1", "click MenuController StartCoopGame");
        RoundWithJumps();
        Assert.Equal("1", UI.teamBScoreText.text);
        // Each team gets one point per round here, so the second round brings both teams to two
        // and the match ends in a tie.
        RoundWithJumps();
        Assert.Equal("Tie\n\nTeam A: 2\nTeam B: 2", UI.winnerText.text);
        // The line "Tie" must appear once in the console, so the match end is handled only once.
        Assert.Single(Play.Output.ToString().Split('\n'), line => line.Trim() == "Tie");
    }
}
