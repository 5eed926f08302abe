/*
 * Runs a quick-draw duel match. Start applies saved skins, round count and bot settings.
 * StartTrigger then launches ReadySteadyBang; when both players are human it waits for two calls
 * first. After a fixed plus random delay, ReadySteadyBang sets startRound and raises ReadySignal.
 * While startRound is set, Update grows timer, and each RecordPlayerTime call stores that timer as
 * the shooter's response time. A shot after the signal scores, then ends the match or resets for
 * the next round; early shots only animate, and once all four players have fired, SameRound
 * replays the round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CoopController : MonoBehaviour
{
    /// <summary>
    /// Raised once the random wait ends and shots start to count.
    /// </summary>
    public delegate void OnSignalTrue();
    public event OnSignalTrue ReadySignal;

    public delegate void OnPlayerReset();
    public event OnPlayerReset PlayerReset;

    /// <summary>
    /// Carries the 1-based number of the winning player.
    /// </summary>
    public delegate void OnNotifyGameOver(int player);
    public event OnNotifyGameOver NotifyGameOver;

    public bool isCoOpMode;
    /// <summary>
    /// Seconds since the bang signal; it grows only while startRound is true.
    /// </summary>
    public float timer;
    public float botdelayRange;
    /// <summary>
    /// Score that ends the match; Start overwrites it from preferences, defaulting to 5.
    /// </summary>
    public int noOfRounds = 5;
    public float botResponseTime = 0.3f;

    public Player[] players;
    public Players playerOne;
    public Players playerTwo;
    public RuntimeAnimatorController[] allPlayerAnimatorSkins;

    public bool startRound, startSignal;
    public bool bothHumans;
    /// <summary>
    /// Counts start presses in a two-human match; both starting and shot handling wait for it to
    /// equal 2.
    /// </summary>
    [HideInInspector]
    public int readyCounter = 0;

    public float randomWaitTimeForBang;
    public IEnumerator currentCoroutine;

    private void Start()
    {
        SetPlayerSkins();
        noOfRounds = PlayerPrefs.GetInt(PrefKeys.NumberOfRounds, 5);
        // The bot time falls back to 1 when nothing is saved, not to the field's 0.3.
        botResponseTime = PlayerPrefs.GetFloat(PrefKeys.BotResponseTime, 1);
        CheckIfPlayingAgainstBot();
    }

    private void CheckIfPlayingAgainstBot()
    {
        // A saved 1, also the default when nothing is saved, turns player two into a bot.
        if (PlayerPrefs.GetInt(PrefKeys.IsBotPref, 1) == 1)
        {
            bothHumans = false;
            playerTwo.MakeBot();
            MakeSinglePlayerUI();
        }
        else
        {
            bothHumans = true;
            MakeMultiPlayerUI();
        }
    }

    public void SetHumanity(bool humanity)
    {
        bothHumans = humanity;
    }

    private void SetPlayerSkins()
    {
        // Saved skin indices must fall inside allPlayerAnimatorSkins; defaults 0 and 1 give the
        // players different skins.
        players[0].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin, 0)];
        players[1].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[PlayerPrefs.GetInt(PrefKeys.PlayerTwoSkin, 1)];

        for (int i = 0; i < players.Length; i++)
        {
            players[i].SetAnimState(AnimStates.Idle);
        }
    }

    /// <summary>
    /// player is 1-based. With two humans, shots count only once both have pressed start; against a
    /// bot every shot passes on.
    /// </summary>
    public void RecordPlayerTime(int player)
    {
        if (bothHumans)
        {
            if (readyCounter == 2) ValidatedResponse(player);
        }

        else ValidatedResponse(player);
    }

    private void ValidatedResponse(int player)
    {
        bool playerRespondingIsDead = false;

        // The shot is dropped if any player in the array is already dead, so only the first valid
        // shot of a round scores.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].isDead)
            {
                playerRespondingIsDead = players[i].isDead;
            }
        }

        if (!playerRespondingIsDead)
        {
            // Player 1 maps to index 0; the current timer becomes the response time.
            players[player - 1].responseTime = timer;
            DecideResult(player);
        }
    }

    private void DecideResult(int player)
    {
        // startRound turns true only after the bang, so this separates a real shot from an early
        // one.
        if (startRound)
        {
            CalculateScore(player);
            CheckIfMoreRoundsAvailable();
        }

        else
        {
            players[player - 1].SetAnimState(AnimStates.Fire);

            // This check indexes four entries, so players must hold at least four.
            if (players[0].fired && players[1].fired && players[2].fired && players[3].fired)
            {
                // Stopping coroutines cancels a pending ReadySteadyBang so the early round cannot
                // still raise its signal before SameRound resets it.
                StopAllCoroutines();
                StartCoroutine(SameRound());
            }
        }
    }

    private void CalculateScore(int player)
    {
        // Each case scores the shooter and kills the paired opponent: 1 faces 2, and 3 faces 4.
        switch (player)
        {
            case 1:
                print("Player 1 scored");
                players[0].IncrementScore();
                players[1].PlayerDead(true);
                players[0].SetAnimState(AnimStates.Fire);

                // The integer overload excludes its upper bound, so one of four death animations
                // is picked; for example, 2 gives Dead3.
                switch (Random.Range(0, 4))
                {
                    case 0:
                        players[1].SetAnimState(AnimStates.Dead);
                        break;

                    case 1:
                        players[1].SetAnimState(AnimStates.Dead2);
                        break;

                    case 2:
                        players[1].SetAnimState(AnimStates.Dead3);
                        break;

                    case 3:
                        players[1].SetAnimState(AnimStates.Dead4);
                        break;
                }

                break;

            case 2:
                print("Player 2 scored");
                players[1].IncrementScore();
                players[0].PlayerDead(true);
                players[1].SetAnimState(AnimStates.Fire);

                switch (Random.Range(0, 4))
                {
                    case 0:
                        players[0].SetAnimState(AnimStates.Dead);
                        break;

                    case 1:
                        players[0].SetAnimState(AnimStates.Dead2);
                        break;

                    case 2:
                        players[0].SetAnimState(AnimStates.Dead3);
                        break;

                    case 3:
                        players[0].SetAnimState(AnimStates.Dead4);
                        break;
                }

                break;

            case 3:
                print("Player 3 scored");
                players[2].IncrementScore();
                players[3].PlayerDead(true);
                players[2].SetAnimState(AnimStates.Fire);

                switch (Random.Range(0, 4))
                {
                    case 0:
                        players[3].SetAnimState(AnimStates.Dead);
                        break;

                    case 1:
                        players[3].SetAnimState(AnimStates.Dead2);
                        break;

                    case 2:
                        players[3].SetAnimState(AnimStates.Dead3);
                        break;

                    case 3:
                        players[3].SetAnimState(AnimStates.Dead4);
                        break;
                }

                break;

            case 4:
                print("Player 4 scored");
                players[3].IncrementScore();
                players[2].PlayerDead(true);
                players[3].SetAnimState(AnimStates.Fire);

                switch (Random.Range(0, 4))
                {
                    case 0:
                        players[2].SetAnimState(AnimStates.Dead);
                        break;

                    case 1:
                        players[2].SetAnimState(AnimStates.Dead2);
                        break;

                    case 2:
                        players[2].SetAnimState(AnimStates.Dead3);
                        break;

                    case 3:
                        players[2].SetAnimState(AnimStates.Dead4);
                        break;
                }

                break;
        }
    }

    public void CheckIfMoreRoundsAvailable()
    {
        // Equality is used, so with noOfRounds 5 the match ends on the shot taking a score from 4
        // to 5.
        if (playerOne.score == noOfRounds || playerTwo.score == noOfRounds)
        {
            DecideWinner();
        }

        else NextRound();

    }

    private void DecideWinner()
    {
        // When neither score is higher, only a message is printed and NotifyGameOver is not
        // raised.
        if (playerOne.score > playerTwo.score)
        {
            print("player 1 wins");
            NotifyGameOver(1);
        }

        else if (playerTwo.score > playerOne.score)
        {
            print("player 2 wins");
            NotifyGameOver(2);
        }

        else
        {
            print("tie");
        }
    }

    /// <summary>
    /// Clears per-round state but starts nothing; the next round waits for StartTrigger, and scores
    /// are kept.
    /// </summary>
    private void NextRound()
    {
        timer = 0;
        readyCounter = 0;
        startRound = false;

        for (int i = 0; i < players.Length; i++)
        {
            players[i].responseTime = 0;
        }
    }

    private void Update()
    {
        if (startRound) timer += Time.deltaTime;      
    }

    public void StartTrigger()
    {
        if (bothHumans)
        {
            readyCounter++;
            print("Ready counter: " + readyCounter);

            // The countdown begins on the second press.
            if (readyCounter == 2) BeginGameTrigger();
        }

        else BeginGameTrigger();
    }

    public void BeginGameTrigger()
    {
        startSignal = true;
        // The float overload might give 3.2, making the total wait 0.5 + 2 + 3.2 = 5.7 seconds.
        randomWaitTimeForBang = Random.Range(2f, 5f);
        currentCoroutine = ReadySteadyBang();
        StartCoroutine(ReadySteadyBang());
        PlayerReset();
    }

    /// <summary>
    /// The three waits run in sequence, spanning 4.5 to 7.5 seconds in all.
    /// </summary>
    public IEnumerator ReadySteadyBang()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(2);
        yield return new WaitForSeconds(randomWaitTimeForBang);
        startRound = true;
        if (ReadySignal != null) ReadySignal();
    }

    // Same round recall
    public IEnumerator SameRound()
    {
        // The one-second pause lets early-fire animations show before the reset; scores and
        // response times stay.
        yield return new WaitForSeconds(1f);
        startSignal = false;
        timer = 0;
        readyCounter = 0;
        PlayerReset();
        startRound = false;
    }

    /// <summary>
    /// Like SameRound but immediate, and it also zeroes scores and response times on playerOne and
    /// playerTwo.
    /// </summary>
    private void ResetRound()
    {
        startSignal = false;
        timer = 0;
        readyCounter = 0;
        playerOne.responseTime = playerTwo.responseTime = playerOne.score = playerTwo.score = 0;
        PlayerReset();
        startRound = false;
    }

    public void MakeSinglePlayerUI()
    {
    }

    public void MakeMultiPlayerUI()
    {
    }

    public void LoadMainMenu()
    {
        // Scenes load by name, so "menu" and "game" must match scenes in the build.
        SceneManager.LoadScene("menu");
    }

    public void RetrySameLevel()
    {
        SceneManager.LoadScene("game");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

}
