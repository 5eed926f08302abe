/*
 * Holds per-character data and drives the in-game HUD from state kept in GameController.
 * OpponentDataHolder pairs a sprite, a response time and a name, and MenuController keeps an array
 * of them. UIController colours score markers by count, shows response times and switches between
 * the single-player and two-player panels. At the end of a match it writes the result text, keeps
 * the stored best time and, after two seconds, may request an interstitial before showing the
 * win/lose panel. Several methods return at once in co-op mode, where team scores and four player
 * rows are refreshed through RefreshCoOpUIScores instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
/// <summary>
/// opponent data holder
/// </summary>
public class OpponentDataHolder
{
    public Sprite opponent;
    public float opponentResponseTime;

    public string opponentName;
}

/// <summary>
/// Game UI controller
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// Source of the co-op flag, the players, the team scores and the fire effect read by the
    /// methods below.
    /// </summary>
    public GameController gc;

    public Text signalText;
    public Text fireButtonText;

    /// <summary>
    /// Team score texts, written only by RefreshCoOpUIScores.
    /// </summary>
    public Text teamAScoreText;
    public Text teamBScoreText;

    /// <summary>
    /// single player UI
    /// </summary>
    public GameObject singlePlayerUI;

    /// <summary>
    /// multiplayer UI
    /// </summary>
    public GameObject multiPlayerUI;

    public GameObject playerOneStartButton;
    public GameObject playerTwoStartButton;
    public GameObject startButton;

    /// <summary>
    /// scores images for single player mode
    /// </summary>
    public Image[] singlePlayerPlayerOneScores;
    /// <summary>
    /// These marker arrays are indexed in step with singlePlayerPlayerOneScores, so each must be at
    /// least as long.
    /// </summary>
    public Image[] singlePlayerPlayerTwoScores;

    /// <summary>
    /// scores images for multiplayer mode
    /// </summary>
    public Image[] multiPlayerPlayerOneScores;
    public Image[] multiPlayerPlayerTwoScores;

    /// <summary>
    /// response time texts for single player
    /// </summary>
    public Text singlePlayerPlayerOneScoreText;
    public Text singlePlayerPlayerTwoScoreText;

    /// <summary>
    /// response time text for multiplayer mode
    /// </summary>
    public Text multiPlayerPlayerOneScoreText;
    public Text multiPlayerPlayerTwoScoreText;

    /// <summary>
    /// default score marker color
    /// </summary>
    public Color defaultScoreColor;

    /// <summary>
    /// player's score color
    /// </summary>
    public Color hasScoredColor;

    /// <summary>
    /// win lose panel
    /// </summary>
    public GameObject winLosePanel;

    /// <summary>
    /// winner text
    /// </summary>
    public Text winnerText;

    /// <summary>
    /// Co-op rows: one response text and one marker array per player; all four marker arrays are
    /// walked using the length of playerOneScores.
    /// </summary>
    public Text playerOneResponseText, playerTwoResponseText, playerThreeResponseText, playerFourResponseText;

    public Image[] playerOneScores, playerTwoScores,playerThreeScores, playerFourScores;

    /// <summary>
    /// first turn win condition screen
    /// </summary>
    public GameObject winFirstScreen;

    /// <summary>
    /// Optional; each use checks it before activating it.
    /// </summary>
    public GameObject confetti;

    /// <summary>
    /// sets number of rounds
    /// </summary>
    /// <param name="noOfRounds"></param>
    public void SetNumberOfRounds(int noOfRounds)
    {
        // Co-op mode has its own marker rows, so the round count leaves them unchanged.
        if (gc.isCoOpMode)
        {
            return;
        }

        // Shows the first noOfRounds markers and hides the rest; with five markers and three
        // rounds, indices 0 to 2 show and indices 3 and 4 hide.
        for (int i = 0; i < singlePlayerPlayerOneScores.Length; i++)
        {
            if (i < noOfRounds)
            {
                singlePlayerPlayerOneScores[i].gameObject.SetActive(true);
                singlePlayerPlayerTwoScores[i].gameObject.SetActive(true);

                multiPlayerPlayerOneScores[i].gameObject.SetActive(true);
                multiPlayerPlayerTwoScores[i].gameObject.SetActive(true);
            }
            else
            {
                singlePlayerPlayerOneScores[i].gameObject.SetActive(false);
                singlePlayerPlayerTwoScores[i].gameObject.SetActive(false);

                multiPlayerPlayerOneScores[i].gameObject.SetActive(false);
                multiPlayerPlayerTwoScores[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Activate single player UI
    /// </summary>
    public void SinglePlayerUI()
    {
        if (gc.isCoOpMode)
        {
            return;
        }

        singlePlayerUI.SetActive(true);
        multiPlayerUI.SetActive(false);
    }

    /// <summary>
    /// Activate multi player UI
    /// </summary>
    public void MultiPlayerUI()
    {
        if (gc.isCoOpMode)
        {
            return;
        }

        // Two-player mode keeps the single-player panel active as well, whereas SinglePlayerUI
        // hides the multiplayer panel.
        singlePlayerUI.SetActive(true);
        multiPlayerUI.SetActive(true);
    }

    /// <summary>
    /// show win/lose panel
    /// </summary>
    /// <param name="win"></param>
    public void ShowWinLosePanel(int win)
    {
        // In co-op, 1 and 2 pick the winning team and any other value is a tie; outside co-op only
        // 1 and 2 set the text, and every value still starts the delayed panel.
        if (gc.isCoOpMode)
        {
            if (win == 1)
            {
                if (confetti)
                    confetti.SetActive(true);

                winnerText.text = "Team A Wins\n\n" + "Team A: " + gc.teamAScore + "\nTeam B: " + gc.teamBScore;
            }
            else if (win == 2)
            {
                if (confetti)
                    confetti.SetActive(true);

                winnerText.text = "Team B Wins\n\n" + "Team A: " + gc.teamAScore + "\nTeam B: " + gc.teamBScore;
            }
            else
            {
                winnerText.text = "Tie\n\n" + "Team A: " + gc.teamAScore + "\nTeam B: " + gc.teamBScore;
            }
        }
        else
        {
            if (win == 1)
            {
                if (confetti)
                    confetti.SetActive(true);

                // first screen
                if (gc.players[1].isBot && winFirstScreen)
                    winFirstScreen.SetActive(true);

                winnerText.text = "Player 1 wins\n\n" + "Best Response Time:\n" + gc.players[0].bestResponseTime;

                // BestScore keeps the fastest time; 0 means none is stored yet.
                if (PlayerPrefs.GetFloat(PrefKeys.BestScore, 0) == 0 || gc.players[0].bestResponseTime < PlayerPrefs.GetFloat(PrefKeys.BestScore))
                    PlayerPrefs.SetFloat(PrefKeys.BestScore, gc.players[0].bestResponseTime);
                // Only a player-one win is sent to the leaderboard, scaled to a whole number:
                // 0.2345 s times 10000 gives 2345, and the cast drops any remaining fraction.
                if (GameObject.Find("Plugin"))
                     GameObject.Find("Plugin").GetComponent<GPGDemo>().OnAddScoreToLeaderBorad((long)(gc.players[0].bestResponseTime * 10000));
            }
            else if (win == 2)
            {
                if (confetti)
                    confetti.SetActive(true);

                 winnerText.text = "Player 2 wins\n\n" + "Best Response Time:\n" + gc.players[1].bestResponseTime;

                // A player-two win also updates the stored best time, so a stored 0.30 is replaced
                // by a new 0.25 whichever player set it.
                if (PlayerPrefs.GetFloat(PrefKeys.BestScore, 0) == 0 || gc.players[1].bestResponseTime < PlayerPrefs.GetFloat(PrefKeys.BestScore))
                    PlayerPrefs.SetFloat(PrefKeys.BestScore, gc.players[1].bestResponseTime);
            }
        }

        StartCoroutine(ActivateWinLosePanel());
    }

    /// <summary>
    /// show win lose panel after a wait
    /// </summary>
    /// <returns></returns>
    IEnumerator ActivateWinLosePanel()
    {
        // Waits two seconds of scaled time before the ad check and the panel.
        yield return new WaitForSeconds(2);
        // TimeStamp defaults to 1, so with nothing stored the check measures from one second after
        // launch.
        double timeStamp = PlayerPrefs.GetFloat("TimeStamp", 1);
        print("Time stamp: " + Time.time + ", Prev timeStamp: " + timeStamp + ", Difference: " + (Time.time - timeStamp));

        // The interstitial is requested only when more than 30 seconds have passed since the
        // stored stamp, or the stamp is from an earlier launch; the stamp is then refreshed.
        if (Time.time - timeStamp > 30 || Time.time < timeStamp)
        {
            // With a stored stamp of 40, a result at 65 s gives 25 and no ad; at 75 s it gives 35,
            // so the ad is requested and 75 is stored.
            print("showing ad after interval of 30 secs");
            PlayerPrefs.SetFloat("TimeStamp", Time.time);
            // The stamp is refreshed even when no ad manager instance exists.
            if (AdMedManager.Instance)
                AdMedManager.Instance.ShowInterstitial();
        }
        else
        {
            print("ads not showing below 30 sec");
        }

        // The panel is shown whether or not an ad was requested.
        winLosePanel.SetActive(true);
    }

    /// <summary>
    /// reset things before turn
    /// </summary>
    public void ResumeTurn()
    {
        // Prepares the next turn by showing the start button again and hiding the fire effect.
        startButton.SetActive(true);
        gc.fireEffect.SetActive(false);
    }

    /// <summary>
    /// hide ui element
    /// </summary>
    public void HideScoreUI()
    {
        // Both panels need an Animation component holding clips named hideui and showui.
        singlePlayerUI.GetComponent<Animation>().Play("hideui");
        multiPlayerUI.GetComponent<Animation>().Play("hideui");
    }

    /// <summary>
    /// show ui element
    /// </summary>
    public void ShowScoreUI()
    {
        singlePlayerUI.GetComponent<Animation>().Play("showui");
        multiPlayerUI.GetComponent<Animation>().Play("showui");
    }

    /// <summary>
    /// co-op mode scores
    /// </summary>
    /// <param name="teamAScore"></param>
    /// <param name="teamBScore"></param>
    /// <param name="playerOneScore"></param>
    /// <param name="playerTwoScore"></param>
    /// <param name="playerThreeScore"></param>
    /// <param name="playerFourScore"></param>
    public void RefreshCoOpUIScores(int teamAScore, int teamBScore, int playerOneScore, int playerTwoScore, int playerThreeScore, int playerFourScore, float playerOneResponseTime,
        float playerTwoResponseTime, float playerThreeResponseTime, float playerFourResponseTime)
    {
        // Response times are written as given, with no dash for zero as RefreshUIScores uses.
        teamAScoreText.text = "" + teamAScore;
        teamBScoreText.text = "" + teamBScore;

        playerOneResponseText.text = "" + playerOneResponseTime;
        playerTwoResponseText.text = "" + playerTwoResponseTime;
        playerThreeResponseText.text = "" + playerThreeResponseTime;
        playerFourResponseText.text = "" + playerFourResponseTime;

        // A marker is coloured as scored when its index is below the score: a score of 2 colours
        // indices 0 and 1 and resets the rest to the default colour.
        for (int i = 0; i < playerOneScores.Length; i++)
        {
            if (playerOneScore <= i)
            {
                playerOneScores[i].color = defaultScoreColor;
            }
            else
            {
                playerOneScores[i].color = hasScoredColor;
            }

            if (playerTwoScore <= i)
            {
                playerTwoScores[i].color = defaultScoreColor;

            }
            else
            {
                playerTwoScores[i].color = hasScoredColor;
            }

            if (playerThreeScore <= i)
            {
                playerThreeScores[i].color = defaultScoreColor;

            }
            else
            {
                playerThreeScores[i].color = hasScoredColor;
            }

            if (playerFourScore <= i)
            {
                playerFourScores[i].color = defaultScoreColor;

            }
            else
            {
                playerFourScores[i].color = hasScoredColor;
            }
        }
    }

    /// <summary>
    /// refresh ui scores for single player and multiplayer UI
    /// </summary>
    public void RefreshUIScores(int playerOneScore, int playerTwoScore, float playerOneResponseTime, float playerTwoResponseTime)
    {

        // Times are written first and then replaced with a dash where they are zero, the value
        // that means no time yet.
        singlePlayerPlayerOneScoreText.text = playerOneResponseTime.ToString();
        singlePlayerPlayerTwoScoreText.text = playerTwoResponseTime.ToString();

        multiPlayerPlayerOneScoreText.text = playerOneResponseTime.ToString();
        multiPlayerPlayerTwoScoreText.text = playerTwoResponseTime.ToString();

        // no available time
        if (playerOneResponseTime == 0)
        {
            singlePlayerPlayerOneScoreText.text = "-";
            multiPlayerPlayerOneScoreText.text = "-";
        }

        // no available time
        if (playerTwoResponseTime == 0)
        {
            singlePlayerPlayerTwoScoreText.text = "-";
            multiPlayerPlayerTwoScoreText.text = "-";
        }

        // Each marker gets the same colour in both the single-player and multiplayer panels, using
        // the same index rule as RefreshCoOpUIScores.
        for (int i = 0; i < singlePlayerPlayerOneScores.Length; i++)
        {
            if (playerOneScore <= i)
            {
                singlePlayerPlayerOneScores[i].color = defaultScoreColor;
                multiPlayerPlayerOneScores[i].color = defaultScoreColor;
            }
            else
            {
                singlePlayerPlayerOneScores[i].color = hasScoredColor;
                multiPlayerPlayerOneScores[i].color = hasScoredColor;
            }

            if (playerTwoScore <= i)
            {
                singlePlayerPlayerTwoScores[i].color = defaultScoreColor;
                multiPlayerPlayerTwoScores[i].color = defaultScoreColor;
            }
            else
            {
                singlePlayerPlayerTwoScores[i].color = hasScoredColor;
                multiPlayerPlayerTwoScores[i].color = hasScoredColor;
            }
        }
    }
}
