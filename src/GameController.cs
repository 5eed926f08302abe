/*
 * Runs a timed shoot-out, either a two-player duel or a four-player co-op mode, with optional bot
 * shooters. Start reads the round count and bot setting from PlayerPrefs, applies animator skins
 * and name labels, and posts analytics. StartTrigger then launches ReadySteadyBang, which sets
 * startRound after a random delay and raises ReadySignal so bots shoot. Shots arrive through
 * RecordPlayerTime and are either scored or treated as firing early. After scoring,
 * CheckIfMoreRoundsAvailable ends the match through NotifyGameOver or clears the per-round state,
 * and PlayerReset returns every subscribed Player to idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public delegate void OnSignalTrue();
public delegate void OnPlayerReset();
/// <summary>
/// Receives the outcome code from DecideWinner: 1 for player or team A, 2 for player or team B, 3
/// for a co-op tie.
/// </summary>
public delegate void OnNotifyGameOver(int i);
public class GameController : MonoBehaviour
{
    public GameObject rainEffect;
    public GameObject quitPanel;
    /// <summary>
    /// Chooses between the two-player duel and the four-player team rules; Start reads it, so it
    /// has to be set before the scene starts.
    /// </summary>
    public bool isCoOpMode;
    /// <summary>
    /// Team totals in co-op; a team wins once its total reaches twice noOfRounds.
    /// </summary>
    [HideInInspector]
    public int teamAScore;
    [HideInInspector]
    public int teamBScore;

    /// <summary>
    /// Co-op round bookkeeping filled by CheckForExceptionCase: players 1 and 2 count toward side A
    /// and players 3 and 4 toward side B, and a side's flag turns true on that side's second
    /// counted shot.
    /// </summary>
    private bool sideAFired;
    private bool sideBFired;
    private int sideATracker;
    private int sideBTracker;
    /// <summary>
    /// Counts scored shots that did not end the round; only the co-op end conditions in
    /// DecideResult read it.
    /// </summary>
    private int firedTracker;

    /// <summary>
    /// Seconds since the bang; Update advances it only while startRound is true, and
    /// RecordPlayerTime copies it as the shooter's response time.
    /// </summary>
    public float timer;
    private float responseTimer;
    /// <summary>
    /// Set by DecideWinner; afterwards RecordPlayerTime ignores shots and Escape no longer opens
    /// the quit panel.
    /// </summary>
    private bool gameOver;
    /// <summary>
    /// Co-op count of validated shots this round, compared with players.Length in DecideResult.
    /// </summary>
    private int playerInputs;

    /// <summary>
    /// Base bot delay in seconds; InitializeGameParameters replaces it with a random value from 0.8
    /// to 1, and Start then sets it to 0.475 in co-op.
    /// </summary>
    public float botResponseTime = 0.3f;
    /// <summary>
    /// Half-width of the jitter Player.WaitAndFire adds to botResponseTime; e.g. a base of 0.9 and
    /// a range of 0.1 gives a wait between 0.8 and 1.0 seconds.
    /// </summary>
    public float botdelayRange;
    /// <summary>
    /// Wins a duel player needs; replaced at start by the stored value, which defaults to 3.
    /// </summary>
    public int noOfRounds = 5;

    public UIController uiController;
    public SoundController soundController;

    public AudioClip readyClip;
    public AudioClip steadyClip;
    public AudioClip bangClip;
    public AudioClip shootClip;

    // Player List
    public Player[] players;
    /// <summary>
    /// Indexed by the stored character index, the same index used for DialogueManager.dialogues, so
    /// both arrays have to follow the same order.
    /// </summary>
    public RuntimeAnimatorController[] allPlayerAnimatorSkins;

    // Dialogue
    public float dialogueInterval = 0.5f;

    /// <summary>
    /// Raised at the bang; bots subscribe their Fire method in Player.MakeBot.
    /// </summary>
    public event OnSignalTrue ReadySignal;
    /// <summary>
    /// Raised when a round begins and when a round is replayed; each Player subscribes FireReset in
    /// Awake.
    /// </summary>
    public event OnPlayerReset PlayerReset;
    /// <summary>
    /// InitializeGameParameters subscribes UIController.ShowWinLosePanel to it.
    /// </summary>
    public event OnNotifyGameOver NotifyGameOver;

    // Game flags
    public bool startRound;
    /// <summary>
    /// startRound (above) turns true at the bang and marks shots as valid; startSignal turns true
    /// when the Ready sequence begins, Player.Fire requires it, and the dialogue routines stop
    /// writing text once it is set.
    /// </summary>
    public bool startSignal;
    /// <summary>
    /// When true, StartTrigger and RecordPlayerTime wait until readyCounter reaches 2; in this
    /// class only SetHumanity can set it true.
    /// </summary>
    public bool bothHumans;
    /// <summary>
    /// True for a duel between two humans (IsBotPref is 0); selects the two-player skins, labels
    /// and win statistics.
    /// </summary>
    public bool inpt;
    /// <summary>
    /// Counts StartTrigger calls while bothHumans is set; cleared between rounds.
    /// </summary>
    [HideInInspector]
    public int readyCounter;

    /// <summary>
    /// Seconds between Steady and the bang, drawn from 2 to 5 for each round.
    /// </summary>
    public float randomWaitTimeForBang;

    public IEnumerator currentCoroutine;

    /// <summary>
    /// Achievement helper taken from the object named Plugin in Start.
    /// </summary>
    public GPGDemo gpg;

    //Co-op
    public bool makeAllBots;

    /// <summary>
    /// Shown at the bang and hidden again 1.5 seconds later by FireDisable.
    /// </summary>
    public GameObject fireEffect;

    private void Start()
    {
        gpg = GameObject.Find("Plugin").GetComponent<GPGDemo>();
        if (isCoOpMode)
        {
            InitializeGameParameters();
            // InitializeGameParameters has already drawn a random bot delay; co-op replaces it
            // with a fixed, faster value.
            botResponseTime = 0.475f;

        }
        else
        {
            InitializeGameParameters();
        }
        SetWeather();
    }

    private void SetWeather()
    {
        // Range with integer arguments excludes the upper bound, so this returns 0 or 1 and rain
        // appears about half the time.
        int rainNumber = UnityEngine.Random.Range(0, 2);
        if (rainNumber == 1)
        {
            rainEffect.SetActive(true);
        }
    }

    private void SetUpDialogueBoxes()
    {
        StartCoroutine(PlayDialogueAnim());
    }

    /// <summary>
    /// After a one-second pause, fills each PlayerNDialogue label that exists with a line for that
    /// player's stored character, one every dialogueInterval; players without a label are skipped
    /// without waiting, and text is no longer written once the start signal is given.
    /// </summary>
    private IEnumerator PlayDialogueAnim()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < players.Length; i++)
        {
            if (GameObject.Find("Player" + (i + 1) + "Dialogue"))
            {
                if (!startSignal)
                {
                    GameObject dialogueUI = GameObject.Find("Player" + (i + 1) + "Dialogue");
                    // The PlayerTracker key with index i holds player i's character, defaulting to
                    // i.
                    dialogueUI.transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().GenerateDialogue(PlayerPrefs.GetInt(PrefKeys.PlayerTracker + i, i));
                }
                yield return new WaitForSeconds(dialogueInterval);
            }
        }
    }

    private void InitializeGameParameters()
    {
        // The game-over panel is wired here, once per scene, before any round can end.
        NotifyGameOver += uiController.ShowWinLosePanel;
        // The stored round count replaces the inspector value, with 3 when nothing is stored.
        noOfRounds = PlayerPrefs.GetInt(PrefKeys.NumberOfRounds, 3);
        FlurryController.Instance.PostEvent(FlurryController.EventID.NumberOfRounds, false, new string[] {"RoundsStarted", noOfRounds.ToString()});
        uiController.SetNumberOfRounds(noOfRounds);
        botResponseTime = UnityEngine.Random.Range(0.8f, 1f);
        // Must run before SetPlayerSkins, which branches on the inpt value set here.
        CheckIfPlayingAgainstBot();
        SetPlayerSkins();
    }

    /// <summary>
    /// In co-op, all four players become bots only when makeAllBots is set. In a duel, IsBotPref
    /// (default 1) chooses between player 2 as a bot with the single-player UI and two humans with
    /// the multiplayer UI.
    /// </summary>
    private void CheckIfPlayingAgainstBot()
    {
        if (isCoOpMode)
        {
            if (makeAllBots)
            {
                // Needs at least four entries in players.
                players[0].MakeBot();
                players[1].MakeBot();
                players[2].MakeBot();
                players[3].MakeBot();
            }
        }
        else if (PlayerPrefs.GetInt(PrefKeys.IsBotPref, 1) == 1)
        {
            // Both duel branches leave bothHumans false, so StartTrigger starts on the first press
            // unless SetHumanity changes it.
            bothHumans = false;
            inpt = false;
            players[1].MakeBot();
            MakeSinglePlayerUI();
        }
        else
        {
            bothHumans = false;
            inpt = true;
            MakeMultiPlayerUI();
        }
      
    }

    public void SetHumanity(bool humanity)
    {
        bothHumans = humanity;
        
    }

    /// <summary>
    /// Player 1's skin first comes from PlayerOneSkin. In co-op and two-human duels it is then
    /// replaced using PlayerTracker key 0, while against a bot the PlayerOneSkin choice stays.
    /// </summary>
    private void SetPlayerSkins()
    {
        players[0].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin, 0)];
        FlurryController.Instance.PostEvent(FlurryController.EventID.PlayerSkin, false, new string []{"PlayerOne" , GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0",0)].characterName});
        if (isCoOpMode)
        {
            for (int i = 0; i < players.Length; i++)
            {
                // Each co-op player i uses the PlayerTracker key for i, defaulting to skin i.
                players[i].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + i.ToString(), i)];
                if(GameObject.Find("Player" + (i+1) + "Name"))
                {
                    GameObject.Find("Player" + (i + 1) + "Name").transform.Find("Text").GetComponent<Text>().text=GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + i, i)].characterName;
                }
            }
            FlurryController.Instance.PostEvent(FlurryController.EventID.PlayerSkin, false, new string[] { "PlayerTwo", GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "1", 1)].characterName });
            FlurryController.Instance.PostEvent(FlurryController.EventID.PlayerSkin, false, new string[] { "PlayerThree", GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "2", 2)].characterName });
            FlurryController.Instance.PostEvent(FlurryController.EventID.PlayerSkin, false, new string[] { "PlayerFour", GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "3", 3)].characterName });
            // Increments the stored count of four-player games before the achievement check reads
            // it.
            int n = PlayerPrefs.GetInt(PrefKeys.FourPlayerModePlayed, 0);
            n++;
            PlayerPrefs.SetInt(PrefKeys.FourPlayerModePlayed, n);
            FlurryController.Instance.PostEvent(FlurryController.EventID.GameMode, false, new string[] { "GameMode", "FourPlayer"});
            gpg.PlayFourPlayerModeTenTimes();
        }
        else
        {
            print("Else statement here");
            if (inpt)
            {
                FlurryController.Instance.PostEvent(FlurryController.EventID.GameMode, false, new string[] { "GameMode", "TwoPlayer" });
                if (GameObject.Find("Player1Name"))
                {
                    GameObject.Find("Player1Name").transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0", 0)].characterName;
                }
                if (GameObject.Find("Player2Name"))
                {
                    GameObject.Find("Player2Name").transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "1", 1)].characterName;
                    FlurryController.Instance.PostEvent(FlurryController.EventID.PlayerSkin, false, new string[] { "PlayerTwo", GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "1", 1)].characterName });
                }
                print("Setting skin here");
                players[0].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0", 0)];
                players[1].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "1", 1)];
                SetUpDialogueBoxes();
            }
            else
            {

                FlurryController.Instance.PostEvent(FlurryController.EventID.GameMode, false, new string[] {"GameMode","SinglePlayer"});
                // Against a bot, player 2 gets a random skin that differs from player 1's.
                SetBotSkin();
                if (GameObject.Find("Player1Name"))
                {
                    GameObject.Find("Player1Name").transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin)].characterName;
                }
            }
            
        }

        // All modes finish by putting every player into Idle.
        for (int i = 0; i < players.Length; i++)
        {
            players[i].SetAnimState(AnimStates.Idle);
        }
    }

    /// <summary>
    /// Draws recursively until the index differs from player 1's stored skin; e.g. with 4 skins and
    /// player 1 on skin 2, a draw of 2 repeats and a draw of 3 is kept. The kept index is saved as
    /// PlayerTwoSkin and as PlayerTracker key 1 before the bot's dialogue starts.
    /// </summary>
    private void SetBotSkin()
    {
        int botSelect = UnityEngine.Random.Range(0, allPlayerAnimatorSkins.Length);
        if (botSelect == PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin, 0))
        {
            SetBotSkin();
        }
        else
        {
            players[1].GetComponent<Animator>().runtimeAnimatorController = allPlayerAnimatorSkins[botSelect];
            if(GameObject.Find("Player2Name"))
                        {
                GameObject.Find("Player2Name").transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[botSelect].characterName;
            }
            FlurryController.Instance.PostEvent(FlurryController.EventID.PlayerSkin, false, new string[] { "PlayerBot", GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().dialogues[botSelect].characterName });
            PlayerPrefs.SetInt(PrefKeys.PlayerTwoSkin, botSelect);
            PlayerPrefs.SetInt(PrefKeys.PlayerTracker + "1", botSelect);
            StartCoroutine(PlayTwoPlayerDialogues(botSelect));
        }
    }

    /// <summary>
    /// Shows player 1's line, then the bot's line dialogueInterval later; each is skipped if the
    /// start signal has already been given.
    /// </summary>
    private IEnumerator PlayTwoPlayerDialogues(int botsel)
    {
        if (!startSignal)
        {
            GameObject.Find("Player1Dialogue").transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().GenerateDialogue(PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0", 0));
            GameObject.Find("Player1Dialogue").GetComponent<Animation>().Play();
        }
        yield return new WaitForSeconds(dialogueInterval);
        if (!startSignal)
        {
            GameObject.Find("Player2Dialogue").transform.Find("Text").GetComponent<Text>().text = GameObject.Find("DialoguePanel").GetComponent<DialogueManager>().GenerateDialogue(botsel);
            GameObject.Find("Player2Dialogue").GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Receives shots from Player.WaitAndFire with a 1-based player number. The timer is captured
    /// first so the response time is the moment of the call; shots are ignored after game over, and
    /// with two humans they count only once both have pressed ready.
    /// </summary>
    public void RecordPlayerTime(int player)
    {
        responseTimer = timer;
        if (!startRound)
        {
            
        }
        if (!gameOver)
        {
            if (bothHumans)
            {
                if (readyCounter == 2)
                {
                    ValidatedResponse(player);
                }
            }
            else {
                ValidatedResponse(player);
            }
        }
    }

    /// <summary>
    /// A side's flag turns true on its second counted shot; e.g. player 1 and then player 2 firing
    /// bring sideATracker to 2 and set sideAFired.
    /// </summary>
    private void CheckForExceptionCase(int player )
    {
        switch (player)
        {
            case 1:
                sideATracker++;
                if (sideATracker == 2)
                {
                    sideAFired = true;
                }
                   break;
            case 2:
                sideATracker++;
                if (sideATracker == 2)
                {
                    sideAFired = true;
                }
                break;

            case 3:
                sideBTracker++;
                if (sideBTracker == 2)
                {
                  sideBFired = true;
                }
                break;

            case 4:
                sideBTracker++;
                if (sideBTracker == 2)
                {
                    sideBFired = true;
                }
                break;

        }
    }

    /// <summary>
    /// player is 1-based and indexes players[player - 1]. In co-op, CheckForExceptionCase runs
    /// first, then the shot is counted and scored.
    /// </summary>
    private void ValidatedResponse(int player)
    {
        if (isCoOpMode)
        {
            // Co-op updates the team trackers and the input count before scoring so that DecideResult
            // sees this shot.
            CheckForExceptionCase(player);
            
            players[player-1].responseTime = responseTimer;
            playerInputs++;
            DecideResult(player);
            

        }
        else
        {
            // In a duel, a shot counts only while no player is marked dead, so a shot arriving
            // after someone has been hit scores nothing.
            bool otherPlayerDead = false;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].isDead)
                {
                    otherPlayerDead = players[i].isDead;
                }
            }
            if (!otherPlayerDead)
            {
                players[player - 1].responseTime = responseTimer;
                DecideResult(player);
            }
        } 
        // The shoot sound plays for every validated shot, whether or not it scored.
        soundController.PlaySound(shootClip);
    }

    /// <summary>
    /// Before the bang the shot is treated as firing early. After it, the shooter scores and the
    /// paired player dies, the UI refreshes, and the round ends at once in a duel or when a co-op
    /// end condition holds.
    /// </summary>
    private void DecideResult(int player)
    {
        // Set when a co-op end condition already ended the round; it stops the later conditions
        // and firedTracker from counting this shot again.
        bool foolCondition = false;
        if (startRound)
        {
            if (GameObject.Find("InteractiveTutorial"))
            {
                GameObject.Find("InteractiveTutorial").GetComponent<TutorialManager>().HideSecondInstruction();
            }
            if (isCoOpMode)
            {
                CalculateCoOpScore(player);
            }
            else
            {
                CalculateScore(player);
            }

            if (isCoOpMode)
            {
                uiController.RefreshCoOpUIScores(teamAScore, teamBScore, players[0].score, players[1].score, players[2].score, players[3].score, players[0].responseTime, players[1].responseTime, players[2].responseTime, players[3].responseTime );
            }
            else
            {
                uiController.RefreshUIScores(players[0].score, players[1].score, players[0].responseTime, players[1].responseTime);
            }

            if (isCoOpMode)
            {
                // Two or more deaths end the co-op round immediately.
                int playerDeathTracker = 0;
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].isDead)
                    {
                        playerDeathTracker++;
                    }
                }

                if (playerDeathTracker >= 2)
                {
                    foolCondition = true;
                    CheckIfMoreRoundsAvailable();
                }

                // The remaining end conditions are checked only after every player has shot, or
                // after half have shot and someone is dead; && binds tighter than ||, so with four
                // players, one dead and two inputs, the check passes.
                if (!foolCondition && (playerInputs >= players.Length || playerDeathTracker >= 1 && playerInputs >= players.Length / 2))
                {
                    // Counts the Player.fired flags, which FireReset clears each round.
                    int firedCounter = 0;
                    for (int i = 0; i < players.Length; i++)
                    {
                        if (players[i].fired)
                        {
                            firedCounter++;
                        }
                    }

                // Only the first condition that holds ends the round, so one shot ends it once.
                if (firedCounter >= 3 && firedTracker >= 2 )
                    { foolCondition = true;
                        CheckIfMoreRoundsAvailable();
                    }

                else if (firedCounter >= 2 && firedTracker >= 2)
                {
                    foolCondition=true;
                    CheckIfMoreRoundsAvailable();
                }

                else if (sideATracker == 2 && sideBTracker == 1 && firedTracker == 1 || sideATracker == 1 && sideBTracker == 2 && firedTracker == 1  )
                {
                    foolCondition = true;
                    CheckIfMoreRoundsAvailable();
                }

                else if (sideAFired && sideBFired)
                {
                    foolCondition = true;
                    CheckIfMoreRoundsAvailable();
                }

            }
            }
            else
            {
                CheckIfMoreRoundsAvailable();
            }

            // In a duel this also runs, after CheckIfMoreRoundsAvailable has returned; only co-op
            // reads the value.
            if (!foolCondition)
            { firedTracker += 1; }
        }
        else
        {
            PlayerInputBeforeStartRound(player);
        }
    }


    /// <summary>
    /// Plays the fire animation and then the scared one 0.1 seconds later. When every player has
    /// fired early, every coroutine on this controller stops, ReadySteadyBang included, and
    /// SameRound replays the round without scoring.
    /// </summary>
    private void PlayerInputBeforeStartRound(int player)
    {
        //Cowboy did not wait
        players[player-1].SetAnimState(AnimStates.Fire);
        print("Get scared");
        StartCoroutine(Scared(player));
        int firedCounter = 0;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].fired)
            {
                firedCounter++;
            }
        }
        if (firedCounter == players.Length)
        {
            StopAllCoroutines();
            StartCoroutine(SameRound()); 
        }
    }

    private IEnumerator Scared(int player)
    {
        yield return new WaitForSeconds(0.1f);
        // The scared pose is skipped if the player died in the meantime.
        if (!players[player - 1].isDead)
        {
            players[player - 1].SetAnimState(AnimStates.Scared);
        }
        
    }

    /// <summary>
    /// Pairs are fixed: 1 and 2 shoot each other, and so do 3 and 4. Shooters 1 and 3 add to team
    /// A, shooters 2 and 4 to team B.
    /// </summary>
    private void CalculateCoOpScore(int player)
    {
        switch (player)
        {
            case 1:
                PlayerIncrementPlayerDead(players[0], players[1]);
                teamAScore++;
                break;
            case 2:
                PlayerIncrementPlayerDead(players[1], players[0]);
                teamBScore++;
                break;
            case 3:
                PlayerIncrementPlayerDead(players[2], players[3]);
                teamAScore++;
                break;
            case 4:
                PlayerIncrementPlayerDead(players[3], players[2]);
                teamBScore++;
                break;
        }
    }

    /// <summary>
    /// The shooter scores and the opponent dies; player numbers other than 1 and 2 change nothing.
    /// </summary>
    private void CalculateScore(int player)
    {
        switch (player)
        {
            case 1:
                PlayerIncrementPlayerDead(players[0], players[1]);
                break;
            case 2:
                PlayerIncrementPlayerDead(players[1], players[0]);
                break;
        }
    }

    /// <summary>
    /// Scores p1, which also updates its best time, marks p2 dead, and plays one of four death
    /// animations chosen at random, since Range(0, 4) returns 0 to 3.
    /// </summary>
    private void PlayerIncrementPlayerDead(Player p1, Player p2)
    {
        p1.IncrementScore();
        p2.PlayerDead(true);
        p1.SetAnimState(AnimStates.Fire);
        int randAnimSelect = UnityEngine.Random.Range(0, 4);
        switch (randAnimSelect)
        {
            case 0:
                p2.SetAnimState(AnimStates.Dead);
                break;
            case 1:
                p2.SetAnimState(AnimStates.Dead2);
                break;
            case 2:
                p2.SetAnimState(AnimStates.Dead3);
                break;
            case 3:
                p2.SetAnimState(AnimStates.Dead4);
                break;
        }
    }

    /// <summary>
    /// In co-op a team needs noOfRounds * 2; e.g. 3 rounds means 6. Every co-op branch ends the
    /// match the same way, and DecideWinner sorts out the result. In a duel the first player whose
    /// score equals noOfRounds ends it. Otherwise NextRound clears the round state.
    /// </summary>
    public void CheckIfMoreRoundsAvailable()
    {
        bool gameOverNow = false;
        if (isCoOpMode)
        {
            if (teamAScore == teamBScore && teamAScore == noOfRounds * 2 && teamBScore == noOfRounds * 2)
            {
                DecideWinner();
                gameOverNow = true;
            }
            else if (teamAScore >= noOfRounds * 2)
            {
                DecideWinner();
                gameOverNow = true;
            }
            else if (teamBScore >= noOfRounds * 2)
            {
                DecideWinner();
                gameOverNow = true;
            }
           
        }
        else
        {
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].score == noOfRounds)
                {
                    DecideWinner();
                    gameOverNow = true;
                    break;
                }
            }
        }
        
        if (!gameOverNow)
        {
            NextRound();
        }
    }

    /// <summary>
    /// Co-op reports 1, 2, or 3 for a tie. A duel reports 1 or 2 and raises nothing when scores are
    /// equal. Only a player 1 win updates the win counters and achievements, and the two-player win
    /// counter also needs inpt.
    /// </summary>
    private void DecideWinner()
    {
        gameOver = true;
        FlurryController.Instance.PostEvent(FlurryController.EventID.CompletedRounds, false, new string[] {"CompletedRounds", noOfRounds.ToString()} );
        if (isCoOpMode)
        {
            if (teamAScore > teamBScore)
            {
                print("Team A wins");
                NotifyGameOver(1);
            }
            else if (teamBScore > teamAScore)
            {
                print("Team B wins");
                NotifyGameOver(2);
            }
            else
            {
                print("Tie");
                NotifyGameOver(3);
            }
        }
        else
        {
            if (players[0].score > players[1].score)
            {
                print("player 1 wins");
                NotifyGameOver.Invoke(1);
                int N = PlayerPrefs.GetInt(PrefKeys.NoOfGamesWon, 0);
                N++;
                PlayerPrefs.SetInt(PrefKeys.NoOfGamesWon, N);
                gpg.WinTenGames();
                gpg.WinFirstRound();

                if (inpt)
                {
                    int i = PlayerPrefs.GetInt(PrefKeys.WinsInTwoPlayerMode, 0);
                    i++;
                    PlayerPrefs.SetInt(PrefKeys.WinsInTwoPlayerMode, i);
                    gpg.FiveWinsTwoPlayerMode();
                }
                
            }
            else if (players[1].score > players[0].score)
            {
                print("player 2 wins");
                NotifyGameOver(2);
            } 
        }
    }

    /// <summary>
    /// Clears the per-round counters and flags but keeps scores; unlike SameRound it leaves
    /// startSignal as it is.
    /// </summary>
    private void NextRound()
    {
        timer = 0;
        playerInputs = 0;
        firedTracker = 0;
        sideAFired = sideBFired = false;
        sideATracker = sideBTracker = 0;
        readyCounter = 0;
        startRound = false;
        uiController.ResumeTurn();
        uiController.ShowScoreUI();
    }

    private void Update()
    {
        if (startRound)
        {
            timer += Time.deltaTime;
        }

        // Escape opens the quit panel only while the match is running and a panel is assigned.
        if (!gameOver && Input.GetKeyDown(KeyCode.Escape) && quitPanel)
        {
            quitPanel.SetActive(true);
        }
    }

    public void GoToMainMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Hides tutorial step 1 and every PlayerNDialogue label from 1 to 4. With two humans the
    /// sequence starts on the second call, otherwise on the first.
    /// </summary>
    public void StartTrigger()
    {
        if (GameObject.Find("InteractiveTutorial"))
        {
            GameObject.Find("InteractiveTutorial").GetComponent<TutorialManager>().tutorial1.SetActive(false);
        }
        for (int i = 1; i < 5; ++i)
        {
            if (GameObject.Find("Player" + i + "Dialogue"))
            {
                GameObject.Find("Player" + i + "Dialogue").gameObject.SetActive(false);
            }
        }
        if (bothHumans)
        {
            readyCounter++;
            if (readyCounter == 2)
            {
                BeginGameTrigger();
            }
        }
        else
        {
            BeginGameTrigger();
        }
    }

    /// <summary>
    /// Zeroes response times, draws the Steady wait, starts the signal coroutine, and raises
    /// PlayerReset so every player is alive and idle again.
    /// </summary>
    public void BeginGameTrigger()
    {
        for (int i = 0; i < players.Length; i++)
        {
            players[i].responseTime = 0;
        }
        startSignal = true;
        uiController.HideScoreUI();
        randomWaitTimeForBang = UnityEngine.Random.Range(2f, 5f);
        currentCoroutine = ReadySteadyBang();
        StartCoroutine(ReadySteadyBang());

        PlayerReset();
    }

    /// <summary>
    /// Shows a blank text for 0.5 seconds, Ready in red for 2 seconds, then Steady in orange for
    /// the random wait. The bang then shows the fire effect, turns the text green, sets startRound
    /// so Update starts the timer, and raises ReadySignal for bots.
    /// </summary>
    public IEnumerator ReadySteadyBang()
    {
        uiController.signalText.text = string.Empty;
        yield return new WaitForSeconds(0.5f);
        uiController.signalText.text = "Ready";
        uiController.signalText.color = Color.red;
        soundController.PlaySound(readyClip);
        yield return new WaitForSeconds(2f);

        uiController.signalText.text = "Steady";
        uiController.signalText.color = new Color32(254, 161, 0, 255);
        soundController.PlaySound(steadyClip);
        yield return new WaitForSeconds(randomWaitTimeForBang);


        uiController.signalText.text = string.Empty;
        fireEffect.SetActive(true);
        StartCoroutine(FireDisable());
        uiController.signalText.color = Color.green;
        soundController.PlaySound(bangClip);
        startRound = true;
        if (GameObject.Find("InteractiveTutorial"))
        {
            GameObject.Find("InteractiveTutorial").GetComponent<TutorialManager>().ShowSecondInstruction();
        }
        if (ReadySignal != null)
        { ReadySignal(); }

    }

    private IEnumerator FireDisable()
    {
        yield return new WaitForSeconds(1.5f);
        fireEffect.SetActive(false);
    }

    /// <summary>
    /// Replays the current round after a one-second pause. It clears the per-round counters without
    /// touching scores, and it sets startSignal false, so a new StartTrigger is needed.
    /// </summary>
    public IEnumerator SameRound()
    {
        yield return new WaitForSeconds(1f);
        startSignal = false;
        timer = 0;
        firedTracker = 0;
        sideAFired = sideBFired = false;
        sideATracker = sideBTracker = 0;
        playerInputs = 0;
        readyCounter = 0;

        PlayerReset();

        startRound = false;
        uiController.ResumeTurn();
        uiController.ShowScoreUI();
    }

    /// <summary>
    /// Like SameRound, but it also zeroes every score and response time and refreshes the
    /// two-player score display.
    /// </summary>
    private void ResetRound()
    {
        startSignal = false;
        timer = 0;
        firedTracker = 0;
        sideAFired = sideBFired = false;
        sideATracker = sideBTracker = 0;
        playerInputs = 0;
        readyCounter = 0;
        for (int i = 0; i < players.Length; i++)
        {
            players[i].score = 0;
            players[i].responseTime = 0;
        }

        PlayerReset();

        startRound = false;
        uiController.ResumeTurn();
        uiController.RefreshUIScores(players[0].score, players[1].score, players[0].responseTime, players[1].responseTime);
        uiController.ShowScoreUI();
    }


    public void MakeSinglePlayerUI()
    {
        uiController.SinglePlayerUI();
    }

    public void MakeMultiPlayerUI()
    {
        uiController.MultiPlayerUI();
    }

    public void LoadMainMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Loads scenes by name, so the names menu, game and coop have to match scenes in the build
    /// settings.
    /// </summary>
    public void RetrySameLevel()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
    }

    public void RetryCoopMode()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("coop");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
