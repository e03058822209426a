/*
 * Covers the pause menu, the main menu buttons, the game over buttons, and the intro, attention
 * and screenshot scripts. Tests click GUI buttons by label and read PlayerPrefs,
 * Application.loadedLevelName, AudioListener, Cursor, Time.timeScale and the labels in
 * Engine.guiTexts. Loads checks that a scene change falls inside a 0.1 s window around a given
 * delay. Menu wires one shared set of screens, music and objects into every MenuButtons instance,
 * so a test can see how one button affects the rest.
 */
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// The key is released without another frame, so callers run Engine.Frame when the release
    /// matters.
    /// </summary>
    public static void Tap(KeyCode k) { Input.SetKey(k, true); Engine.Frame(); Input.SetKey(k, false); }
    static void Click(Component c) => c.SendMessage("OnMouseUpAsButton");
    static void Gui(string button) { Engine.ClickGui(button); Engine.Frame(); }
    public static GUITexture Tex() { var t = Build.Obj("texture").AddComponent<GUITexture>(); t.enabled = false; return t; }
    /// <summary>
    /// Adds the GUIText to go when one is given, otherwise to a new object.
    /// </summary>
    public static GUIText Text(GameObject go = null) { var t = (go ?? Build.Obj("text")).AddComponent<GUIText>(); t.enabled = false; return t; }

    public static void Loads(string level, float seconds)
    {
        string was = Application.loadedLevelName;
        // The level must be unchanged 0.05 s before seconds and changed 0.05 s after. For example,
        // Loads of level_1 at 0.05 runs 0 s, then 0.1 s.
        Engine.Run(seconds - 0.05f);
        Assert.Equal(was, Application.loadedLevelName);
        Engine.Run(0.1f); Assert.Equal(level, Application.loadedLevelName);
    }

    static Player Paused()
    {
        var p = new Player();
        // The pause screens start hidden so that pausing can be seen to enable them. A frame runs
        // on each side of the Escape tap.
        p.pause.pausedGUI.enabled = p.pause.backgroundScreen.enabled = p.pause.howToPlayScreen.enabled = false;
        Engine.Frame();
        Tap(KeyCode.Escape);
        Engine.Frame();
        return p;
    }

    [Fact]
    public void EscapePausesContinueResumes()
    {
        Player p = Paused();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        Assert.True(p.pause.paused && Cursor.visible && AudioListener.pause && p.pause.backgroundScreen.enabled && p.pause.pausedGUI.enabled);
        // Pausing unlocks the cursor, stops time and disables controls and mouse look.
        Assert.Equal((CursorLockMode.None, 0f, false, false), (Cursor.lockState, Time.timeScale, p.controls.canControl, look.enabled));
        Assert.Equal(new[] { "Continue", "Settings", "How to Play", "Quit" }, Engine.guiTexts);
        Gui("Continue"); Engine.Frame(); Assert.False(p.pause.paused || AudioListener.pause || Cursor.visible || p.pause.pausedGUI.enabled);
        Assert.True(Time.timeScale == 1 && p.controls.canControl && look.enabled);
        // Escape toggles the pause both ways. Once canPause is false, Escape does nothing.
        Tap(KeyCode.Escape); Engine.Frame(); Assert.True(p.pause.paused);
        Tap(KeyCode.Escape); Engine.Frame(); Assert.False(p.pause.paused || p.pause.pausedGUI.enabled);
        p.pause.canPause = false;
        Tap(KeyCode.Escape); Engine.Frame(); Assert.False(p.pause.paused);
    }

    [Fact]
    public void SavedSettingsAndPausePanels()
    {
        // Saved prefs are applied at startup: sensitivity 6, volume 0.3 and invert Y (stored as
        // 1).
        PlayerPrefs.SetFloat("Look Sensitivity", 6); PlayerPrefs.SetFloat("Game Volume", 0.3f); PlayerPrefs.SetInt("Invert Y", 1);
        Player p = Paused();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        Assert.True(p.pause.sensitivityValue == 6 && AudioListener.volume == 0.3f && look.invertY);
        Gui("Settings");
        p.pause.sensitivityValue = 7; p.pause.hSliderValue = 0.5f; p.pause.invertY = false;
        Gui("Back");
        // Back from settings saves the edited values, storing invert Y false as 0. Sensitivity is
        // applied to both look axes as (7, 7).
        Assert.Equal((false, 7f, 0.5f, 0), (p.pause.settings, PlayerPrefs.GetFloat("Look Sensitivity"), PlayerPrefs.GetFloat("Game Volume"), PlayerPrefs.GetInt("Invert Y")));
        Assert.True(look.sensitivity == new Vector2(7, 7) && !look.invertY);
        Gui("How to Play");
        Assert.True(p.pause.howToPlayScreen.enabled);
        Gui("Back");
        Assert.False(p.pause.howToPlay || p.pause.howToPlayScreen.enabled);
        // Escape from How to Play unpauses and hides that screen.
        Gui("How to Play"); Tap(KeyCode.Escape); Engine.Frame();
        Assert.False(p.pause.paused || p.pause.howToPlayScreen.enabled);
        Tap(KeyCode.Escape); Engine.Frame();
        // Quit asks for confirmation. No returns to the pause list, while Yes loads main_menu and
        // restores audio and time scale.
        Gui("Quit"); Gui("No"); Engine.Frame(); Assert.Contains("Continue", Engine.guiTexts);
        Gui("Quit"); Gui("Yes");
        Assert.Equal("main_menu", Application.loadedLevelName);
        Assert.False(AudioListener.pause || Time.timeScale == 0);
    }

    class Menu
    {
        /// <summary>
        /// Shared objects every button acts on; the arrows start inactive.
        /// </summary>
        public GameObject others = Build.Obj("others"), title = Build.Obj("title"), early = Build.Obj("early"), right = Build.Obj("right"), left = Build.Obj("left");
        public GUITexture black = Tex(), credits = Tex(), howTo = Tex();
        public GUIText loading = Text();
        public AudioSource music = Build.Audio(), creditsMusic = Build.Audio();
        /// <summary>
        /// Every button gets a TextMesh, a collider and audio through B.
        /// </summary>
        public MenuButtons newGame, cont, options, howToPlay, creditsB, back, link, quit, delete;
        public Behaviour noise;

        public Menu()
        {
            var cam = Build.Obj("Main Camera", "MainCamera");
            cam.AddComponent<Camera>();
            noise = cam.AddComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>();
            right.SetActive(false); left.SetActive(false);
            (newGame = B()).newGameButton = true; newGame.sceneToLoad = "level_1";
            (delete = B()).deleteDataButton = true; delete.inactiveColor = Color.green;
            (cont = B()).continueButton = true; cont.deleteData = delete.gameObject;
            delete.continueButtonObject = cont.gameObject;
            (options = B()).optionsButton = true;
            var pause = options.gameObject.AddComponent<PauseMenuEXTENDED>();
            // The options button carries a pause menu set to main-menu mode with settings open.
            pause.isMainMenu = pause.settings = true;
            (howToPlay = B()).howToPlayButton = true;
            (creditsB = B()).creditsButton = true;
            (back = B()).backButton = true;
            howToPlay.howToPlayScreen = back.howToPlayScreen = howTo;
            back.backButtonText = howToPlay.backButtonText = creditsB.backButtonText = Text(back.gameObject);
            back.howToPlayText = howToPlay.gameObject; back.creditsButtonObject = creditsB.gameObject;
            (link = B()).linkButton = true; link.linkToOpen = "https://example.com";
            (quit = B()).quitButton = true;
        }

        MenuButtons B()
        {
            var go = Build.Obj("button");
            go.AddComponent<TextMesh>(); go.AddComponent<BoxCollider>(); Build.Audio(go);
            var b = go.AddComponent<MenuButtons>();
            b.buttonsToDisable = new[] { others };
            b.blackScreen = black; b.menuMusic = music; b.loadingText = loading; b.titleScreen = title; b.earlyAccessText = early;
            b.creditsScreen = credits; b.creditsASource = creditsMusic; b.rightArrow = right; b.leftArrow = left;
            return b;
        }
    }

    [Fact]
    public void MenuHoverColoursAndNewGame()
    {
        var m = new Menu();
        Engine.Frame();
        var text = m.newGame.GetComponent<TextMesh>();
        // Hover turns the text yellow, leaving turns it red, and pressing turns it white.
        m.newGame.SendMessage("OnMouseEnter"); Assert.Equal(Color.yellow, text.color);
        m.newGame.SendMessage("OnMouseExit"); Assert.Equal(Color.red, text.color);
        m.newGame.SendMessage("OnMouseDown"); Assert.Equal(Color.white, text.color);
        // New game plays its sound, shows the black screen and loading text, mutes the music and
        // hides the other buttons. It then loads level_1 within 0.1 s.
        Click(m.newGame); Assert.True(m.newGame.GetComponent<AudioSource>().isPlaying && m.black.enabled && m.loading.enabled && m.music.mute && !m.others.activeSelf);
        Loads("level_1", 0.05f);
    }

    [Fact]
    public void MenuHowToPlayCreditsAndBack()
    {
        var m = new Menu();
        // The first frame activates both arrows.
        Engine.Frame(); Assert.True(m.right.activeSelf && m.left.activeSelf);
        // How to Play saves Read Instructions as Yes and hides the arrows and the other buttons.
        Click(m.howToPlay); Assert.Equal("Yes", PlayerPrefs.GetString("Read Instructions"));
        Assert.True(m.howTo.enabled && m.back.backButtonText.enabled && !m.right.activeSelf && !m.left.activeSelf && !m.others.activeSelf);
        // Credits show their screen and music and hide the noise effect, the title and the early
        // access text.
        Click(m.creditsB); Assert.True(m.credits.enabled && m.creditsMusic.isPlaying && !m.noise.enabled && !m.title.activeSelf && !m.early.activeSelf);
        // Back restores every hidden object, clears each clicked flag and sets the character size
        // to 0.08.
        Click(m.back); Assert.True(m.others.activeSelf && m.title.activeSelf && m.early.activeSelf && m.noise.enabled && m.howToPlay.GetComponent<Collider>().enabled);
        Assert.False(m.credits.enabled || m.howTo.enabled || m.back.backButtonText.enabled || m.back.clicked || m.howToPlay.clicked || m.creditsB.clicked);
        Assert.Equal(0.08f, m.creditsB.GetComponent<TextMesh>().characterSize);
        m.right.SetActive(true);
        // On the second visit to How to Play, the arrow is no longer hidden.
        Click(m.howToPlay); Assert.True(m.right.activeSelf);
    }

    [Fact]
    public void MenuOptionsLinkQuitContinueAndDelete()
    {
        var m = new Menu();
        var pause = m.options.GetComponent<PauseMenuEXTENDED>();
        PlayerPrefs.SetString("Level Name", "level_4"); PlayerPrefs.SetInt("Health", 2);
        Engine.Frame();
        // Options pause in main-menu mode, show the black screen and disable its own collider.
        // Back reverses all of this.
        Click(m.options); Engine.Frame(); Assert.True(pause.paused && m.black.enabled && !m.others.activeSelf && !m.options.GetComponent<Collider>().enabled);
        Gui("Back");
        Assert.True(m.others.activeSelf && m.options.GetComponent<Collider>().enabled && m.options.GetComponent<TextMesh>().characterSize == 0.08f);
        Assert.False(pause.paused || m.black.enabled || m.options.clicked);
        Click(m.link); Assert.True(Application.openedURL == "https://example.com" && !m.link.clicked);
        // Quit mutes the menu music as well as quitting.
        Click(m.quit); Assert.True(Application.quitCalled && m.music.mute);
        Click(m.cont);
        // Continue loads the saved Level Name, level_4, within 0.1 s.
        Loads("level_4", 0.05f);
        m = new Menu();
        Engine.Frame();
        // Within 0.1 s, delete removes both saved keys and its own button, disables continue and
        // gives continue delete's inactive colour.
        Click(m.delete); Engine.Run(0.1f); Assert.False(PlayerPrefs.HasKey("Level Name") || PlayerPrefs.HasKey("Health") || m.delete.gameObject.activeSelf || m.cont.enabled);
        Assert.Equal(Color.green, m.cont.GetComponent<TextMesh>().color);
        // Clicking the disabled continue leaves the loaded level at level_4.
        Click(m.cont); Engine.Frame(); Assert.Equal("level_4", Application.loadedLevelName);
        m = new Menu();
        Engine.Frame();
        // With no saved level, continue leaves the menu as it was.
        Click(m.cont); Engine.Frame(); Assert.False(m.black.enabled || m.music.mute || !m.others.activeSelf);
    }

    static GameOver GameOverButton()
    {
        var go = Build.Obj("button");
        Text(go); Build.Audio(go);
        var g = go.AddComponent<GameOver>();
        g.tryAgainText = Text(); g.blackScreen = Tex(); g.loadingText = Text(); g.otherButton = Text();
        return g;
    }

    [Fact]
    public void GameOverYesAndNo()
    {
        GameOver yes = GameOverButton();
        yes.yesButton = true;
        PlayerPrefs.SetString("Level Name", "level_2");
        Engine.Frame();
        // The Yes text appears between 2.9 and 3.1 s.
        Click(yes); Engine.Run(2.9f); Assert.False(yes.tryAgainText.enabled || yes.blackScreen.enabled);
        Engine.Run(0.2f); Assert.True(yes.tryAgainText.enabled && yes.GetComponent<GUIText>().enabled);
        yes.otherButton.enabled = true;
        Click(yes);
        // Yes shows the black screen and loading text, plays its sound and hides itself and the
        // other button. It then loads the saved level_2 between 0.05 and 0.15 s.
        Assert.True(yes.blackScreen.enabled && yes.loadingText.enabled && yes.GetComponent<AudioSource>().isPlaying && !yes.GetComponent<GUIText>().enabled && !yes.otherButton.enabled);
        Loads("level_2", 0.1f);
        GameOver no = GameOverButton();
        no.noButton = true;
        Engine.Run(3.1f);
        Click(no);
        Assert.True(no.blackScreen.enabled);
        // No loads main_menu between 0.35 and 0.45 s after the click.
        Loads("main_menu", 0.4f);
    }

    int loads;

    Animation Attention()
    {
        // loads counts each load of the intro scene.
        Engine.RegisterScene("intro", () => loads++);
        var go = Build.Obj("attention");
        go.AddComponent<GUITexture>();
        go.AddComponent<AttentionScreen>().sceneToLoad = "intro";
        return Build.Anim(go, 2f, "screen_out");
    }

    [Fact]
    public void AttentionScreenSpace()
    {
        Attention();
        Engine.Run(0.5f);
        // Space at 0.5 s loads the scene at once.
        Tap(KeyCode.Space);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void AttentionScreenTimerAndEvent()
    {
        Animation anim = Attention();
        // Without events, screen_out is playing at 7.95 s and the load happens by 8.15 s.
        Engine.Run(7.95f); Assert.True(anim.IsPlaying("screen_out") && loads == 0);
        Engine.Run(0.2f); Assert.Equal(1, loads);
        // A second screen whose clip fires LoadScene at 1 s raises the count to 2 within 7.1 s.
        Attention()["screen_out"].clip.AddEvent(new AnimationEvent { time = 1, functionName = "LoadScene", intParameter = 1 });
        Engine.Run(7.1f); Assert.Equal(2, loads);
    }

    static SBPIntro Intro()
    {
        var go = Build.Obj("intro");
        // The intro's audio is 5 s long and playing from the start.
        Build.Audio(go, 5f).Play();
        var i = go.AddComponent<SBPIntro>();
        i.movTexture = new MovieTexture(); i.blackScreen = Tex(); i.sceneToLoad = "attention";
        return i;
    }

    [Fact]
    public void SBPIntroSkip()
    {
        SBPIntro i = Intro();
        Engine.Frame(); Assert.True(i.movTexture.isPlaying);
        Engine.Run(0.5f);
        Tap(KeyCode.Space);
        // Space at 0.5 s shows black, stops the movie and audio, then loads attention within 0.05
        // to 0.15 s.
        Assert.True(i.blackScreen.enabled && !i.movTexture.isPlaying && !i.GetComponent<AudioSource>().isPlaying);
        Loads("attention", 0.1f);
    }

    [Fact]
    public void SBPIntroEarlySpaceAndAudioEnd()
    {
        SBPIntro i = Intro();
        Engine.Frame();
        // Space on the first frame is ignored. The load then comes between 5.35 and 5.45 s, just
        // after the 5 s audio.
        Tap(KeyCode.Space);
        Assert.False(i.blackScreen.enabled);
        Loads("attention", 5.4f);
    }

    [Fact]
    public void SpaceTakesScreenshot()
    {
        Build.Obj("camera").AddComponent<ScreenshotOnSpace>().supersize = 2;
        Engine.Frame();
        Tap(KeyCode.Space);
        // Space records one Screenshot.png capture at supersize 2.
        Assert.Equal(new[] { ("Screenshot.png", 2) }, Application.screenshots);
    }
}
