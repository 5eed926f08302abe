/*
 * Drives the main menu: it switches panels, lets the player step through characters and round
 * counts, and stores every choice in PlayerPrefs so the game and coop scenes can read it after
 * LoadScene. Start restores the stored round index, the single-player character and the four co-op
 * slots, then applies the stored sound setting. ChangeRound, ChangeOpponent and ChangeFourPlayer1
 * to 4 each add a step to an index, wrap it into range, refresh the shown sprite and name, and
 * write the index back. Co-op slots skip characters that other slots already hold. The share,
 * leaderboard and sound buttons act on the Android bridge and on scene objects found by name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has the menu controller for choosing of players and game types
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// holds opponent data
    /// </summary>
    public OpponentDataHolder[] opponents;
    /// <summary>
    /// holds number of rounds
    /// </summary>
    public int[] rounds;

    /// <summary>
    /// Round count last picked with ChangeRound; it is looked up in rounds and written to
    /// NumberOfRounds, and Start does not restore it.
    /// </summary>
    int noOfRounds;

    /// <summary>
    /// Index into rounds, stored under RoundTracker; Start defaults it to 1, so rounds needs at
    /// least two entries when nothing has been stored yet.
    /// </summary>
    int roundTracker;
    /// <summary>
    /// Index into opponents for the single-player character, stored both as PlayerOneSkin and as
    /// co-op slot 0.
    /// </summary>
    int opponentTracker;

    public Image opponentImage;
    public Image playerOneImage;
    public Image playerTwoImage;

    // coop mode
    public Image fourPlayer1;
    /// <summary>
    /// The fourPlayer images are the four co-op slots and the twoPlayer images mirror slots 0 and
    /// 1; each needs a child named OpponentResponseText that carries a Text for the character name.
    /// </summary>
    public Image fourPlayer2;
    public Image twoPlayer1;
    public Image twoPlayer2;

    public Image fourPlayer3;
    public Image fourPlayer4;

    /// <summary>
    /// Indices into opponents for co-op slots 0 to 3, stored under PlayerTracker followed by the
    /// slot number; the defaults 0 to 3 keep the slots distinct on first run.
    /// </summary>
    int pTracker1, pTracker2, pTracker3, pTracker4;

    public Text opponentResponseTimeText;
    public Text roundsText;
    /// <summary>
    /// The three round texts always receive the same value.
    /// </summary>
    public Text roundsText2;
    public Text roundsText3;

    public GameObject mainPanel;
    public GameObject singlePlayerPanel;
    public GameObject multiplayerPanel;
    public GameObject coopPanel;
    public GameObject quitPanel;
    public GameObject tutorialPanel;
    public GameObject infoPanel;

    /// <summary>
    /// Swapped into soundSprite by SoundToggle and SoundCheck to show whether sound is on.
    /// </summary>
    public Sprite soundOn, soundOff;
    public Image soundSprite;

    /// <summary>
    /// Share subject; body is rebuilt by ShareScore before each share.
    /// </summary>
    string subject = "Bollywood Shotgun";
    string body = "My best score in Bollywood Shotgun is ";

    private void Start()
    {
        InitializeMenu();
        SoundCheck();
    }

    /// <summary>
    /// Check for escape key to go back
    /// </summary>
    private void Update()
    {
        // Escape closes only the first open sub-panel, in the order checked below, and returns to
        // the main panel; from the main panel it opens the quit panel instead.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (singlePlayerPanel.activeSelf)
            {
                singlePlayerPanel.SetActive(false);
                mainPanel.SetActive(true);

            }
            else if (multiplayerPanel.activeSelf)
            {
                multiplayerPanel.SetActive(false);
                mainPanel.SetActive(true);
            }
            else if (coopPanel.activeSelf)
            {
                coopPanel.SetActive(false);
                mainPanel.SetActive(true);
            }
            else if (tutorialPanel.activeSelf)
            {
                tutorialPanel.SetActive(false);
                mainPanel.SetActive(true);
            }
            else if (infoPanel.activeSelf)
            {
                infoPanel.SetActive(false);
                mainPanel.SetActive(true);
            }
            else if (mainPanel.activeSelf)
            {
                quitPanel.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Game quit function
    /// </summary>
    public void GameQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Initializes the menu ui and others
    /// </summary>
    private void InitializeMenu()
    {
        roundTracker = PlayerPrefs.GetInt(PrefKeys.RoundTracker, 1);
        // Only the texts are set here; NumberOfRounds is written only by ChangeRound and
        // SetRounds.
        roundsText.text = rounds[roundTracker].ToString();
        roundsText2.text = rounds[roundTracker].ToString();
        roundsText3.text = rounds[roundTracker].ToString();

        // Restores the single-player character from PlayerOneSkin, defaulting to the first entry
        // of opponents.
        opponentTracker = PlayerPrefs.GetInt(PrefKeys.PlayerOneSkin, 0);

        // SetOpponentData must run before SetPlayerDataCoopMode: it writes opponentTracker to slot
        // 0's key, so co-op slot 0 always starts as the single-player character.
        SetOpponentData();

        SetPlayerDataCoopMode();
    }

    /// <summary>
    /// set player data for coop mode
    /// </summary>
    private void SetPlayerDataCoopMode()
    {
        pTracker1 = PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "0", 0);
        pTracker2 = PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "1", 1);
        pTracker3 = PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "2", 2);
        pTracker4 = PlayerPrefs.GetInt(PrefKeys.PlayerTracker + "3", 3);

        // player 1
        fourPlayer1.sprite = opponents[pTracker1].opponent;
        // The two-player layout mirrors only slots 0 and 1; slots 2 and 3 appear only in the
        // four-player images.
        twoPlayer1.sprite = opponents[pTracker1].opponent;

        // Transform.Find looks up the direct child by name, so each slot image must keep a child
        // called OpponentResponseText.
        Text player1Resp = fourPlayer1!.transform.Find("OpponentResponseText").GetComponent<Text>();
        player1Resp.text = opponents[pTracker1].opponentName;

        Text player1Resp1 = twoPlayer1!.transform.Find("OpponentResponseText").GetComponent<Text>();
        player1Resp1.text = opponents[pTracker1].opponentName;

        // player 2
        fourPlayer2.sprite = opponents[pTracker2].opponent;
        twoPlayer2.sprite = opponents[pTracker2].opponent;

        Text player2Resp = fourPlayer2!.transform.Find("OpponentResponseText").GetComponent<Text>();
        player2Resp.text = opponents[pTracker2].opponentName;

        Text player2Resp2 = twoPlayer2!.transform.Find("OpponentResponseText").GetComponent<Text>();
        player2Resp2.text = opponents[pTracker2].opponentName;

        // player 3
        fourPlayer3.sprite = opponents[pTracker3].opponent;

        Text player3Resp = fourPlayer3!.transform.Find("OpponentResponseText").GetComponent<Text>();
        player3Resp.text = opponents[pTracker3].opponentName;

        // player 4
        fourPlayer4.sprite = opponents[pTracker4].opponent;

        Text player4Resp = fourPlayer4!.transform.Find("OpponentResponseText").GetComponent<Text>();
        player4Resp.text = opponents[pTracker4].opponentName;
    }

    /// <summary>
    /// change round
    /// </summary>
    /// <param name="factor"></param>
    public void ChangeRound(int factor)
    {
        // Wrapping jumps to the opposite end rather than using a modulo. With three entries, a
        // step of +1 from index 2 gives 3, which becomes 0, and a step of -1 from 0 gives -1,
        // which becomes 2.
        roundTracker = roundTracker + factor;

        if (roundTracker > rounds.Length - 1)
        {
            roundTracker = 0;
        }

        if (roundTracker < 0)
        {
            roundTracker = rounds.Length - 1;
        }

        // Both the index and the resulting round count are stored: the menu restores the index,
        // while the count is stored for the game to read.
        PlayerPrefs.SetInt(PrefKeys.RoundTracker, roundTracker);

        // set number of rounds
        noOfRounds = rounds[roundTracker];
        PlayerPrefs.SetInt(PrefKeys.NumberOfRounds, noOfRounds);

        roundsText.text = noOfRounds.ToString();
        roundsText2.text = noOfRounds.ToString();
        roundsText3.text = noOfRounds.ToString();
        print("Round: " + noOfRounds);
    }

    /// <summary>
    /// compare for player select
    /// </summary>
    /// <param name="tracker"></param>
    /// <param name="factor"></param>
    /// <param name="choice"></param>
    private void CompareWithOtherPlayersAndValidate(ref int tracker, int factor, int choice)
    {
        // Steps on, wrapping, past every character that another co-op slot holds.
        int[] others = { pTracker1, pTracker2, pTracker3, pTracker4 };
        // The slot's own entry becomes -1, which no wrapped index can equal, so the slot's new
        // value never blocks itself.
        others[choice] = -1;
        // Adding the length before the modulo brings a one-step overshoot of -1 or Length back
        // into range, for example -1 with six characters becomes 5.
        tracker = (tracker + opponents.Length) % opponents.Length;
        // With six characters and slots holding 2, 3, 0 and 1, stepping slot 0 by +1 gives 3,
        // which is taken, then 4, which is free; stepping it by -1 gives 1 and then 0, both taken,
        // then 5.
        while (System.Array.IndexOf(others, tracker) >= 0)
        {
            tracker = (tracker + factor + opponents.Length) % opponents.Length;
        }
    }

    /// <summary>
    /// change four player 1
    /// </summary>
    /// <param name="factor"></param>
    public void ChangeFourPlayer1(int factor)
    {
        // The step is applied before the check, so the search goes on in the chosen direction from
        // the new index.
        pTracker1 = pTracker1 + factor;

        CompareWithOtherPlayersAndValidate(ref pTracker1, factor, 0);

        // Wraps the index like ChangeRound; the call above runs before wrapping, receives the
        // unwrapped value and leaves it wrapped.
        if (pTracker1 > opponents.Length - 1)
        {
            pTracker1 = 0;
        }

        if (pTracker1 < 0)
        {
            pTracker1 = opponents.Length - 1;
        }

        // Slot 0 also updates twoPlayer1 and is saved under PlayerTracker0.
        SetFourPlayerData(fourPlayer1, pTracker1, 0, twoPlayer1);
    }

    /// <summary>
    /// change four player 2
    /// </summary>
    /// <param name="factor"></param>
    public void ChangeFourPlayer2(int factor)
    {
        pTracker2 = pTracker2 + factor;

        CompareWithOtherPlayersAndValidate(ref pTracker2, factor, 1);

        if (pTracker2 > opponents.Length - 1)
        {
            pTracker2 = 0;
        }

        if (pTracker2 < 0)
        {
            pTracker2 = opponents.Length - 1;
        }

        SetFourPlayerData(fourPlayer2, pTracker2, 1, twoPlayer2);
    }

    /// <summary>
    /// change four player 3
    /// </summary>
    /// <param name="factor"></param>
    public void ChangeFourPlayer3(int factor)
    {
        pTracker3 = pTracker3 + factor;

        CompareWithOtherPlayersAndValidate(ref pTracker3, factor, 2);

        if (pTracker3 > opponents.Length - 1)
        {
            pTracker3 = 0;
        }

        if (pTracker3 < 0)
        {
            pTracker3 = opponents.Length - 1;
        }

        // Slots 2 and 3 pass no second image, since only the four-player layout shows them.
        SetFourPlayerData(fourPlayer3, pTracker3, 2);
    }

    /// <summary>
    /// change four player 4
    /// </summary>
    /// <param name="factor"></param>
    public void ChangeFourPlayer4(int factor)
    {
        pTracker4 = pTracker4 + factor;

        CompareWithOtherPlayersAndValidate(ref pTracker4, factor, 3);

        if (pTracker4 > opponents.Length - 1)
        {
            pTracker4 = 0;
        }

        if (pTracker4 < 0)
        {
            pTracker4 = opponents.Length - 1;
        }

        SetFourPlayerData(fourPlayer4, pTracker4, 3);
    }

    /// <summary>
    /// set coop data
    /// </summary>
    /// <param name="pImg"></param>
    /// <param name="tracker"></param>
    /// <param name="player"></param>
    /// <param name="pImg2"></param>
    private void SetFourPlayerData(Image pImg, int tracker, int player, Image pImg2=null)
    {
        // When a second image is given, both images show the same sprite and name; the index is
        // then saved under PlayerTracker plus the slot number.
        pImg.sprite = opponents[tracker].opponent;

        if(pImg2 != null)
        {
            pImg2.sprite = opponents[tracker].opponent;
            Text playerResp2 = pImg2!.transform.Find("OpponentResponseText").GetComponent<Text>();
            playerResp2.text = opponents[tracker].opponentName;
        }

        Text playerResp = pImg!.transform.Find("OpponentResponseText").GetComponent<Text>();
        playerResp.text = opponents[tracker].opponentName;

        PlayerPrefs.SetInt(PrefKeys.PlayerTracker + player.ToString(), tracker);
    }

    /// <summary>
    /// change op[ponent]
    /// </summary>
    /// <param name="factor"></param>
    public void ChangeOpponent(int factor)
    {
        // Unlike the co-op slots, the single-player choice skips no character.
        opponentTracker = opponentTracker + factor;

        if (opponentTracker > opponents.Length - 1)
        {
            opponentTracker = 0;
        }

        if (opponentTracker < 0)
        {
            opponentTracker = opponents.Length - 1;
        }

        SetOpponentData();
    }

    /// <summary>
    /// set op[ponent data
    /// </summary>
    private void SetOpponentData()
    {
        opponentImage.sprite = opponents[opponentTracker].opponent;
        opponentResponseTimeText.text = opponents[opponentTracker].opponentName;
        // Saving to both PlayerOneSkin and slot 0's key keeps the single-player choice and co-op
        // slot 0 in step.
        PlayerPrefs.SetInt(PrefKeys.PlayerOneSkin, opponentTracker);

        // set player one
        PlayerPrefs.SetInt(PrefKeys.PlayerTracker+"0", opponentTracker);
    }

    /// <summary>
    /// set number of round
    /// </summary>
    /// <param name="rounds"></param>
    public void SetRounds(int rounds)
    {
        // Besides the round count, this resets PlayerOneSkin and PlayerTwoSkin to 0 and 1,
        // replacing any stored single-player character.
        PlayerPrefs.SetInt(PrefKeys.NumberOfRounds, rounds);

        // set skins
        PlayerPrefs.SetInt(PrefKeys.PlayerOneSkin, 0);
        PlayerPrefs.SetInt(PrefKeys.PlayerTwoSkin, 1);
    }

    public void SetIsBotOrNot(int isBot)
    {
        // Stores the given value under IsBotPref without checking it.
        PlayerPrefs.SetInt(PrefKeys.IsBotPref, isBot);
    }

    /// <summary>
    /// start game
    /// </summary>
    public void StartGame()
    {
        // Choices reach the loaded scene only through the PlayerPrefs values written above.
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
    }

    /// <summary>
    /// start co-op game
    /// </summary>
    public void StartCoopGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("coop");
    }

    public void ShowLeaderboard()
    {
        // Looks up the object named Plugin on each press and calls its GPGDemo component.
        GameObject.Find("Plugin").GetComponent<GPGDemo>().OnShowLeaderBoard();
    }

    public void ShowAchievements()
    {
        GameObject.Find("Plugin").GetComponent<GPGDemo>().OnShowAchievements();
    }

    public void ShowMoreGames()
    {
        Application.OpenURL("https://games.example/developer?id=studio");
    }

    public void ShareScore()
    {
        // flurry logging
        if (PlayerPrefs.GetFloat(PrefKeys.BestScore, 0) == 0)
        {
            // A stored best score of 0 means none has been recorded, so this branch shares only an
            // invitation, while the other branch embeds the stored time.
            FlurryController.Instance.PostEvent(FlurryController.EventID.ShareButton, false, new string[] { "Share", "First share" });
            body = "Download Bollywood Shotgun from PlayStore for free: https://games.example/apps/details?id=shotgun";
        }
        else
        {
            FlurryController.Instance.PostEvent(FlurryController.EventID.ShareButton, false, new string[] { "Share", "Next share" });
            body = "My best score in Bollywood Shotgun is " + PlayerPrefs.GetFloat(PrefKeys.BestScore) + ". Can you beat it? Download now: https://games.example/apps/details?id=shotgun";
        }

        // Builds an Android ACTION_SEND intent with a plain-text subject and body and starts it
        // from Unity's current activity; AndroidJavaClass works only in the Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void SoundToggle()
    {
        // SoundTracker defaults to 1, meaning on; the value is flipped here and stored at the end.
        int st = PlayerPrefs.GetInt(PrefKeys.SoundTracker, 1);

        if(st == 1)
        {
            st = 0;
            soundSprite.sprite = soundOff;

            // Each audio object is looked up by name and skipped when absent, so the toggle also
            // works in scenes that lack some of them.
            if (GameObject.Find("ThemeTune"))
                GameObject.Find("ThemeTune").GetComponent<AudioSource>().volume = 0;

            if (GameObject.Find("S1"))
                GameObject.Find("S1").GetComponent<AudioSource>().volume = 0;

            if (GameObject.Find("S2"))
                GameObject.Find("S2").GetComponent<AudioSource>().volume = 0;

            // Disabling the camera's AudioListener silences every source, not only the three named
            // ones.
            if (GameObject.Find("MainCamera"))
                GameObject.Find("MainCamera").GetComponent<AudioListener>().enabled = false;


        }
        else
        {
            st = 1;
            soundSprite.sprite = soundOn;

            // Turning sound on restores the theme to half volume and the two effect sources to
            // full volume.
            if (GameObject.Find("ThemeTune"))
                GameObject.Find("ThemeTune").GetComponent<AudioSource>().volume = 0.5f;

            if (GameObject.Find("S1"))
                GameObject.Find("S1").GetComponent<AudioSource>().volume = 1;

            if (GameObject.Find("S2"))
                GameObject.Find("S2").GetComponent<AudioSource>().volume = 1;

            if (GameObject.Find("MainCamera"))
                GameObject.Find("MainCamera").GetComponent<AudioListener>().enabled = true;


        }

        PlayerPrefs.SetInt(PrefKeys.SoundTracker, st);
    }

    public void SoundCheck()
    {
        // Applies the stored setting without changing it, using the same levels as SoundToggle.
        int st = PlayerPrefs.GetInt(PrefKeys.SoundTracker, 1);

        if (st == 0)
        {
            soundSprite.sprite = soundOff;

            if (GameObject.Find("ThemeTune"))
                GameObject.Find("ThemeTune").GetComponent<AudioSource>().volume = 0;

            if (GameObject.Find("S1"))
                GameObject.Find("S1").GetComponent<AudioSource>().volume = 0;

            if (GameObject.Find("S2"))
                GameObject.Find("S2").GetComponent<AudioSource>().volume = 0;

            if (GameObject.Find("MainCamera"))
                GameObject.Find("MainCamera").GetComponent<AudioListener>().enabled = false;


        }
        else
        {
            soundSprite.sprite = soundOn;

            if (GameObject.Find("ThemeTune"))
                GameObject.Find("ThemeTune").GetComponent<AudioSource>().volume = 0.5f;

            if (GameObject.Find("S1"))
                GameObject.Find("S1").GetComponent<AudioSource>().volume = 1;

            if (GameObject.Find("S2"))
                GameObject.Find("S2").GetComponent<AudioSource>().volume = 1;

            if (GameObject.Find("MainCamera"))
                GameObject.Find("MainCamera").GetComponent<AudioListener>().enabled = true;
        }
    }
}
