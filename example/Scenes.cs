/*
 * Builds the menu and duel scenes in code, wiring each controller's fields to freshly made objects
 * as the editor would, and starts the game. Start must run first: it registers the three scene
 * builders with Host, makes the plugin and audio objects that outlive scenes, then loads the menu.
 * The builders run later, inside Host.RunFrame, each time SceneManager.LoadScene names their
 * scene. The static name, line, portrait and skin arrays are indexed alike, so character i has the
 * same index everywhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes as the editor's inspector would set them, and starts the game on the menu.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Character i has the same index here, in lines, portraits and skins, in the menu's opponents
    /// and in the DialogueManager's dialogues. Adding a name needs a matching entry in lines, or
    /// BuildDuel indexes past its end.
    /// </summary>
    private static readonly string[] names = { "Dusty Jack", "Calamity Rose", "Doc Holloway", "Kid Mesa", "Sheriff Boone", "Lucky Lou" };

    private static readonly string[][] lines =
    {
        new[] { "This town ain't big enough.", "Draw when you're ready, partner." },
        new[] { "I've buried faster folks than you.", "Blink and you're done." },
        new[] { "I'm your huckleberry.", "Say when." },
        new[] { "Fastest hands in the territory.", "You look nervous, stranger." },
        new[] { "In the name of the law, draw!", "I'll make this quick." },
        new[] { "Feeling lucky?", "My luck ain't run out yet." },
    };

    /// <summary>
    /// Each sprite and skin carries only the character's name, which is what Show prints in
    /// brackets for an image using it.
    /// </summary>
    private static readonly Sprite[] portraits = System.Array.ConvertAll(names, n => new Sprite { name = n });
    private static readonly RuntimeAnimatorController[] skins = System.Array.ConvertAll(names, n => new RuntimeAnimatorController { name = n });
    /// <summary>
    /// Mid grey is shared by every score marker and by the UI's defaultScoreColor. Since it is not
    /// white, Show prints it after each marker.
    /// </summary>
    private static readonly Color unscored = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Registers the scenes, makes the objects that live across scenes and loads the menu.
    /// </summary>
    public static void Start()
    {
        Host.RegisterScene("menu", BuildMenu);
        Host.RegisterScene("game", () => BuildDuel(false));
        Host.RegisterScene("coop", () => BuildDuel(true));

        // Every object present when the loop below runs gets IndestructibleObjects, so an object
        // meant to persist must be made above that loop.
        GameObject plugin = Make("Plugin");
        plugin.AddComponent<GPGDemo>();
        plugin.AddComponent<AdMedManager>();
        Make("ThemeTune").AddComponent<AudioSource>().volume = 0.5f;
        Make("S1").AddComponent<AudioSource>();
        Make("S2").AddComponent<AudioSource>();
        foreach (GameObject kept in Host.Objects)
        {
            kept.AddComponent<IndestructibleObjects>();
        }
        // Their Start keeps them across scene loads.
        Host.RunFrame(0);

        // LoadScene only marks the menu as pending. The next RunFrame builds it and runs Awake,
        // Start and Update for it in that same frame.
        SceneManager.LoadScene("menu");
        Host.RunFrame(Commands.FrameSeconds);
    }

    private static void BuildMenu()
    {
        Make("MainCamera").AddComponent<AudioListener>();
        MenuController menu = Make("MenuController").AddComponent<MenuController>();
        menu.opponents = new OpponentDataHolder[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            menu.opponents[i] = new OpponentDataHolder { opponent = portraits[i], opponentName = names[i] };
        }
        menu.rounds = new[] { 1, 3, 5 };

        menu.mainPanel = Make("MainPanel");
        menu.soundOn = new Sprite { name = "SoundOn" };
        menu.soundOff = new Sprite { name = "SoundOff" };
        menu.soundSprite = MakeImage("SoundButton", menu.mainPanel);

        // Panels other than the main one start inactive, so Show lists none of their texts or
        // images until something activates them.
        menu.singlePlayerPanel = Make("SinglePlayerPanel", null, false);
        menu.opponentImage = MakeImage("OpponentImage", menu.singlePlayerPanel);
        menu.opponentResponseTimeText = MakeText("OpponentName", menu.singlePlayerPanel);
        menu.roundsText = MakeText("RoundsText", menu.singlePlayerPanel);

        menu.multiplayerPanel = Make("MultiplayerPanel", null, false);
        // Every portrait has a child called OpponentResponseText. Show tells them apart by the
        // parent in the label, as in TwoPlayer1/OpponentResponseText.
        menu.twoPlayer1 = MakePortrait("TwoPlayer1", menu.multiplayerPanel);
        menu.twoPlayer2 = MakePortrait("TwoPlayer2", menu.multiplayerPanel);
        menu.roundsText2 = MakeText("RoundsText2", menu.multiplayerPanel);

        menu.coopPanel = Make("CoopPanel", null, false);
        menu.fourPlayer1 = MakePortrait("FourPlayer1", menu.coopPanel);
        menu.fourPlayer2 = MakePortrait("FourPlayer2", menu.coopPanel);
        menu.fourPlayer3 = MakePortrait("FourPlayer3", menu.coopPanel);
        menu.fourPlayer4 = MakePortrait("FourPlayer4", menu.coopPanel);
        menu.roundsText3 = MakeText("RoundsText3", menu.coopPanel);

        menu.quitPanel = Make("quitPanel", null, false);
        MakeText("QuitText", menu.quitPanel, "Quit the game?");
        menu.tutorialPanel = Make("TutorialPanel", null, false);
        menu.infoPanel = Make("InfoPanel", null, false);
    }

    /// <summary>
    /// The duel scene "game", or with four players the co-op scene "coop".
    /// </summary>
    private static void BuildDuel(bool coop)
    {
        Make("MainCamera").AddComponent<AudioListener>();
        GameObject controller = Make("GameController");
        controller.tag = "GameController";
        GameController gc = controller.AddComponent<GameController>();
        gc.isCoOpMode = coop;
        gc.botdelayRange = 0.1f;
        gc.readyClip = new AudioClip { name = "Ready" };
        gc.steadyClip = new AudioClip { name = "Steady" };
        gc.bangClip = new AudioClip { name = "Bang" };
        gc.shootClip = new AudioClip { name = "Shoot" };
        gc.rainEffect = Make("RainEffect", null, false);
        gc.fireEffect = Make("FireEffect", null, false);
        gc.quitPanel = Make("quitPanel", null, false);
        MakeText("QuitText", gc.quitPanel, "Leave the duel?");
        gc.allPlayerAnimatorSkins = skins;

        // A duel has two players and co-op has four. playerIndex counts from 1, matching the
        // Player1 to Player4 object names.
        gc.players = new Player[coop ? 4 : 2];
        for (int i = 0; i < gc.players.Length; i++)
        {
            string player = "Player" + (i + 1);
            GameObject body = Make(player);
            body.AddComponent<Animator>();
            body.AddComponent<SpriteRenderer>();
            gc.players[i] = body.AddComponent<Player>();
            gc.players[i].playerIndex = i + 1;
            // Each player also gets a response image, a dialogue object with an Animation and a
            // Text child, and a name object with a Text child. Both children are called Text, so
            // only the parent in Show's label separates them.
            MakeImage(player + "Response", null);
            GameObject dialogue = Make(player + "Dialogue");
            dialogue.AddComponent<Animation>();
            MakeText("Text", dialogue);
            MakeText("Text", Make(player + "Name"));
        }

        DialogueManager dialogueManager = Make("DialoguePanel").AddComponent<DialogueManager>();
        // Dialogue i belongs to character i, the same index as the skins.
        dialogueManager.dialogues = new Dialogue[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            dialogueManager.dialogues[i] = new Dialogue { characterName = names[i], lines = lines[i] };
        }

        GameObject sound = Make("SoundController");
        // The AudioSource sits on the same object because SoundController.PlaySound looks it up
        // there with GetComponent.
        sound.AddComponent<AudioSource>();
        gc.soundController = sound.AddComponent<SoundController>();

        TutorialManager tutorial = Make("InteractiveTutorial").AddComponent<TutorialManager>();
        tutorial.tutorial1 = MakeText("Tutorial1", tutorial.gameObject, "Tap start, and wait for the bang").gameObject;
        tutorial.tutorial2 = MakeText("Tutorial2", tutorial.gameObject, "Bang! Tap fire now").gameObject;
        // Only the second instruction starts hidden. TutorialManager.Start may still deactivate
        // the whole tutorial object once the tutorial key is set.
        tutorial.tutorial2.SetActive(false);

        GameObject canvas = Make("UIController");
        // Co-op swaps in CoOpUIController, which is assigned as a UIController and so derives from
        // it. All the fields below are set through that base type.
        UIController ui = coop ? canvas.AddComponent<CoOpUIController>() : canvas.AddComponent<UIController>();
        gc.uiController = ui;
        ui.gc = gc;
        ui.defaultScoreColor = unscored;
        ui.hasScoredColor = new Color(1f, 0.8f, 0f);
        ui.signalText = MakeText("SignalText", canvas);
        ui.startButton = MakeImage("StartButton", canvas).gameObject;
        ui.singlePlayerUI = Make("SinglePlayerUI", canvas);
        ui.singlePlayerUI.AddComponent<Animation>();
        ui.multiPlayerUI = Make("MultiPlayerUI", canvas);
        ui.multiPlayerUI.AddComponent<Animation>();
        // Co-op puts players 1 and 2 under singlePlayerUI and players 3 and 4 under multiPlayerUI,
        // with team scores starting at 0. A duel fills both UIs, with times shown as "-" and two
        // marker rows each.
        if (coop)
        {
            ui.teamAScoreText = MakeText("TeamAScoreText", ui.singlePlayerUI, "0");
            ui.teamBScoreText = MakeText("TeamBScoreText", ui.singlePlayerUI, "0");
            ui.playerOneResponseText = MakeText("Player1ResponseText", ui.singlePlayerUI);
            ui.playerTwoResponseText = MakeText("Player2ResponseText", ui.singlePlayerUI);
            ui.playerThreeResponseText = MakeText("Player3ResponseText", ui.multiPlayerUI);
            ui.playerFourResponseText = MakeText("Player4ResponseText", ui.multiPlayerUI);
            ui.playerOneScores = MakeMarkers("Player1Marker", ui.singlePlayerUI);
            ui.playerTwoScores = MakeMarkers("Player2Marker", ui.singlePlayerUI);
            ui.playerThreeScores = MakeMarkers("Player3Marker", ui.multiPlayerUI);
            ui.playerFourScores = MakeMarkers("Player4Marker", ui.multiPlayerUI);
        }
        else
        {
            ui.singlePlayerPlayerOneScoreText = MakeText("SinglePlayerOneTime", ui.singlePlayerUI, "-");
            ui.singlePlayerPlayerTwoScoreText = MakeText("SinglePlayerTwoTime", ui.singlePlayerUI, "-");
            ui.singlePlayerPlayerOneScores = MakeMarkers("SinglePlayerOneMarker", ui.singlePlayerUI);
            ui.singlePlayerPlayerTwoScores = MakeMarkers("SinglePlayerTwoMarker", ui.singlePlayerUI);
            ui.multiPlayerPlayerOneScoreText = MakeText("MultiPlayerOneTime", ui.multiPlayerUI, "-");
            ui.multiPlayerPlayerTwoScoreText = MakeText("MultiPlayerTwoTime", ui.multiPlayerUI, "-");
            ui.multiPlayerPlayerOneScores = MakeMarkers("MultiPlayerOneMarker", ui.multiPlayerUI);
            ui.multiPlayerPlayerTwoScores = MakeMarkers("MultiPlayerTwoMarker", ui.multiPlayerUI);
        }
        ui.confetti = Make("Confetti", canvas, false);
        ui.winFirstScreen = Make("WinFirstScreen", canvas, false);
        ui.winLosePanel = Make("WinLosePanel", canvas, false);
        ui.winnerText = MakeText("WinnerText", ui.winLosePanel);
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the root; the ?. keeps a null parent from throwing.
        go.transform.SetParent(parent?.transform);
        // An object made inactive gets no Awake, Start or Update from Host until it and its
        // parents are active.
        go.SetActive(active);
        return go;
    }

    private static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    private static Image MakeImage(string name, GameObject parent, Sprite sprite = null)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        // Without a sprite, the image gets a blank one named after the object, so Show prints that
        // name in brackets instead of none.
        image.sprite = sprite ?? new Sprite { name = name };
        return image;
    }

    /// <summary>A menu portrait with the "OpponentResponseText" child that shows the name.</summary>
    private static Image MakePortrait(string name, GameObject parent)
    {
        Image image = MakeImage(name, parent);
        MakeText("OpponentResponseText", image.gameObject);
        return image;
    }

    private static Image[] MakeMarkers(string name, GameObject parent)
    {
        // Each row has five markers, named with a suffix 1 to 5 (Player1Marker1 to
        // Player1Marker5). Each has its own Marker sprite and starts grey.
        Image[] markers = new Image[5];
        for (int i = 0; i < markers.Length; i++)
        {
            markers[i] = MakeImage(name + (i + 1), parent, new Sprite { name = "Marker" });
            markers[i].color = unscored;
        }
        return markers;
    }
}
