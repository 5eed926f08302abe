/*
 * Plays the two-player duel against the bot or a second player through Play: from the menu,
 * through Ready, Steady and the bang, to shots, deaths, the win panel, saved prefs, plugin calls
 * and scene loads. StartDuel and Shoot are the steps most tests share: StartDuel clears prefs and
 * starts from the menu, and Shoot waits for the bang, fires and waits for the shooter's score to
 * rise. Count reads what the game prints, which Play captures in its Output.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests
{
    private static UIController UI => Play.Get<UIController>("UIController");

    /// <summary>From the menu: the bot or a second player, one round or the default three.</summary>
    private static void StartDuel(int isBot, bool oneRound, int tutorial = 1)
    {
        // Tutorial 1 marks the tutorial as done; 0 makes it show, as the tutorial test needs.
        Play.Start((PrefKeys.Tutorial, tutorial));
        if (oneRound)
        {
            Play.Do("click MenuController ChangeRound -1");
        }
        // SetIsBotOrNot 1 picks the bot and 0 a second player.
        Play.Do("click MenuController SetIsBotOrNot " + isBot, "click MenuController StartGame");
    }

    private static void Shoot(int player)
    {
        int score = Play.Player(player).score;
        Play.ToTheBang();
        Play.Do("click Player" + player + " Fire");
        // The score must rise within 0.1 s of the click; Until checks before running any frame, so
        // a rise on the click itself needs no frame.
        Play.Until(() => Play.Player(player).score == score + 1, 0.1f);
    }

    /// <summary>
    /// Regex.Escape makes the text match literally, and all output since Play.Start is searched.
    /// </summary>
    private static int Count(string text) => Regex.Matches(Play.Output.ToString(), Regex.Escape(text)).Count;

    /// <summary>
    /// GameObject.Find only sees objects active in the hierarchy, so an inactive object gives null
    /// and this call throws.
    /// </summary>
    private static string ChildText(string objectName) => GameObject.Find(objectName).transform.Find("Text").GetComponent<Text>().text;

    [Fact]
    public void BotDuelGoesReadySteadyBangAndPlayerOneWinsTheMatch()
    {
        StartDuel(1, true);
        Play.Do("click GameController StartTrigger");
        Play.Until(() => UI.signalText.text == "Ready");
        Play.Until(() => UI.signalText.text == "Steady");
        // The fire effect stays off through Steady and turns on at the bang.
        Assert.False(Play.Game.fireEffect.activeSelf);
        Play.Until(() => Play.Game.fireEffect.activeSelf);

        Play.Do("click Player1 Fire");
        Player one = Play.Player(1);
        Assert.Equal(1, one.score);
        Assert.Equal(one.responseTime.ToString(), UI.singlePlayerPlayerOneScoreText.text);
        Assert.Equal(UI.hasScoredColor, UI.singlePlayerPlayerOneScores[0].color);
        Assert.True(Play.Player(2).isDead);
        Assert.True(Play.Player(2).animState >= AnimStates.Dead);

        Assert.Equal("Player 1 wins\n\nBest Response Time:\n" + one.bestResponseTime, UI.winnerText.text);
        Assert.Equal(one.bestResponseTime, PlayerPrefs.GetFloat(PrefKeys.BestScore));
        // Leaderboard scores are the best time times 10000, cut to a whole number: a best time of
        // 0.25 s gives 2500.
        Assert.Contains((long)(one.bestResponseTime * 10000), Play.Get<GPGDemo>("Plugin").scores);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefKeys.NoOfGamesWon));
        Assert.Contains("WinFirstRound", Play.Get<GPGDemo>("Plugin").achievements);
        // The panel must still be hidden at 1.9 s and shown by 2.1 s, which pins its delay between
        // the two.
        Play.Do("wait 1.9");
        Assert.False(UI.winLosePanel.activeSelf);
        Play.Do("wait 0.2");
        Assert.True(UI.winLosePanel.activeSelf);
    }

    [Fact]
    public void BotFiresAtItsDelayAndTheRoundResets()
    {
        StartDuel(1, false);
        Play.ToTheBang();
        // Nobody clicks: the bot's own shot must land within 2 s of the bang.
        Play.Until(() => Play.Player(2).score == 1, 2);

        Assert.InRange(Play.Player(2).responseTime, 0.7f, 1.13f);
        Assert.True(Play.Player(1).isDead);
        Assert.True(UI.startButton.activeSelf);
        // After one of three rounds the match is not over, so the start button and the showui
        // animation come back instead of the win panel.
        Assert.True(UI.singlePlayerUI.GetComponent<Animation>().IsPlaying("showui"));
        Assert.False(UI.winLosePanel.activeSelf);
    }

    [Fact]
    public void TwoPlayersTakeTheirLinesFromDialogueManagerAndEachFires()
    {
        StartDuel(0, false);
        Dialogue[] dialogues = Play.Get<DialogueManager>("DialoguePanel").dialogues;
        Assert.Equal(dialogues[0].characterName, ChildText("Player1Name"));
        Assert.Equal(dialogues[1].characterName, ChildText("Player2Name"));
        // Dialogue lines fill in after the names, so up to 2 s of frames run until Player 2's line
        // shows.
        Play.Until(() => ChildText("Player2Dialogue") != "", 2);
        Assert.Contains(ChildText("Player1Dialogue"), dialogues[0].lines);
        Assert.Contains(ChildText("Player2Dialogue"), dialogues[1].lines);

        Shoot(2);
        Assert.True(Play.Player(1).isDead);
        // After Player 2's point, Player 1 needs three: four rounds are played, so the match ends
        // when a score reaches the round count, not when the rounds run out.
        Shoot(1);
        Shoot(1);
        Shoot(1);
        Assert.StartsWith("Player 1 wins", UI.winnerText.text);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefKeys.WinsInTwoPlayerMode));
    }

    [Fact]
    public void TutorialRunsOnTheFirstGameOnly()
    {
        StartDuel(1, false, 0);
        TutorialManager tutorial = Play.Get<TutorialManager>("InteractiveTutorial");
        Assert.True(tutorial.tutorial1.activeInHierarchy);
        Play.Do("click GameController StartTrigger");
        // StartTrigger hides the first tutorial step; the second shows at the bang and hides on
        // the shot, which also saves the tutorial as done.
        Assert.False(tutorial.tutorial1.activeSelf);
        Play.Until(() => Play.Game.startRound);
        Assert.True(tutorial.tutorial2.activeSelf);

        Play.Do("click Player1 Fire");
        Assert.False(tutorial.tutorial2.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefKeys.Tutorial));

        Play.Do("click GameController RetrySameLevel");
        // On the retry the tutorial object is not found, and the bot still fires within 1.13 s of
        // the bang.
        Assert.Null(GameObject.Find("InteractiveTutorial"));
        Play.ToTheBang();
        Play.Until(() => Play.Player(2).score == 1, 1.13f);
    }

    [Fact]
    public void JumpingTheGunScaresAndWhenAllJumpTheRoundIsPlayedAgain()
    {
        StartDuel(0, false);
        // Player 1 fires 1 s after StartTrigger, before the bang: the Fire animation plays at once
        // and turns to Scared within 0.1 s.
        Play.Do("click GameController StartTrigger", "wait 1", "click Player1 Fire");
        Assert.Equal(AnimStates.Fire, Play.Player(1).animState);
        Play.Do("wait 0.1");
        Assert.Equal(AnimStates.Scared, Play.Player(1).animState);

        // Once Player 2 jumps as well, the signal and fire effect are reset, Player 1 is idle and
        // nobody scores; a normal shot then works.
        Play.Do("click Player2 Fire", "wait 1");
        Assert.False(Play.Game.startSignal);
        Assert.False(Play.Game.fireEffect.activeSelf);
        Assert.Equal(AnimStates.Idle, Play.Player(1).animState);
        Assert.Equal(0, Play.Player(1).score + Play.Player(2).score);

        Shoot(1);
    }

    [Fact]
    public void QuitPanelMenuRetryAndQuitLoadTheirScenes()
    {
        StartDuel(1, false);
        GameController first = Play.Game;
        Play.Do("key Escape");
        Assert.True(first.quitPanel.activeSelf);

        Play.Do("click GameController GoToMainMenu");
        Assert.NotNull(GameObject.Find("MenuController"));
        Play.Do("click MenuController StartGame", "click GameController RetrySameLevel");
        // RetrySameLevel loads a new scene, so the GameController found is a new instance, and the
        // implicit bool shows it is not destroyed.
        Assert.NotSame(first, Play.Game);
        Assert.True(Play.Game);
        Play.Do("click GameController LoadMainMenu");
        // After LoadMainMenu no active GameController is left.
        Assert.Null(GameObject.Find("GameController"));
        Play.Do("click MenuController StartGame", "click GameController QuitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MatchEndsOnTheExactRoundCount()
    {
        StartDuel(1, false);
        Shoot(1);
        Shoot(1);
        // Two of three wins give no winner yet and bring back the start button.
        Assert.Equal("", UI.winnerText.text);
        Assert.True(UI.startButton.activeSelf);
        Shoot(1);
        Assert.StartsWith("Player 1 wins", UI.winnerText.text);
    }

    [Fact]
    public void ShotsAreIgnoredAfterGameOverFromTheDeadAndTwiceFromOnePlayer()
    {
        StartDuel(1, true);
        Shoot(1);
        // After the one-round match is won, a further bang and shot change nothing, and the
        // console line "player 1 wins" is printed once.
        Play.ToTheBang();
        Play.Do("click Player1 Fire");
        Assert.Equal(1, Play.Player(1).score);
        Assert.Equal(1, Count("player 1 wins"));

        StartDuel(1, false);
        Shoot(1);
        // Player 2 is dead after Player 1's shot, so his click scores nothing even after 1.5 s of
        // frames.
        Play.Do("click Player2 Fire", "wait 1.5");
        Assert.Equal(0, Play.Player(2).score);

        StartDuel(1, false);
        // Two clicks before the bang print "Get scared" only once, so the second click is ignored.
        Play.Do("click GameController StartTrigger", "wait 1", "click Player1 Fire", "click Player1 Fire");
        Assert.Equal(1, Count("Get scared"));
    }

    [Fact]
    public void InterstitialOnlyAfterThirtySecondsSinceTheStamp()
    {
        StartDuel(1, true);
        Shoot(1);
        Play.Do("wait 2.1");
        Assert.True(UI.winLosePanel.activeSelf);
        // With cleared prefs, the first win shows no interstitial.
        Assert.Equal(0, Count("Interstitial ad shown"));

        // A stamp of -100 lies more than 30 s before any Time.time that is not negative, so the
        // next win shows the ad and sets the stamp to the current time, within 0.2 s.
        PlayerPrefs.SetFloat("TimeStamp", -100);
        Play.Do("click GameController RetrySameLevel");
        Shoot(1);
        Play.Do("wait 2.1");
        Assert.Equal(1, Count("Interstitial ad shown"));
        Assert.InRange(PlayerPrefs.GetFloat("TimeStamp"), Time.time - 0.2f, Time.time);
    }
}
