/*
 * Drives the desktop scene through the Play helper's simulated mouse, frames and seconds, then
 * checks what a user would see: which windows are active, what PlayerPrefs holds, the ColorManager
 * and effects state, and whether the GlobalConfig singleton was replaced. Every test starts over
 * from Play.Desktop or Play.Game. Some tests reload scene 0 and step two frames so the stored
 * choices are read back in. The private helpers hold the step sequences the tests repeat. Opening
 * settings steps one frame after the double-click. Starting a run from an icon waits two frames,
 * closes the tutorial and waits two more.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The desktop as a user works it (icons, windows, settings, the crash, files, clock, exit) and the rules it rests on, played from scene 0.</summary>
public class DesktopTests
{
    /// <summary>
    /// This is a getter, so it looks up the SettingsIcon again on every use and still finds the
    /// current window after a scene reload or reboot.
    /// </summary>
    static GameObject SettingsWindow => Play.Find<SettingsIcon>().settingsWindow;

    /// <summary>
    /// One frame is stepped after the double-click, so the window has had an update before callers
    /// look up the buttons inside it.
    /// </summary>
    static void OpenSettings()
    {
        Play.DoubleClick(Play.Find<SettingsIcon>().gameObject);
        Play.Frames(1);
    }

    /// <summary>
    /// The icon is chosen by its endless flag, so true starts the endless mode and false the normal
    /// run. The tutorial must be closed before the run goes on.
    /// </summary>
    static void StartGameFromIcon(bool endless)
    {
        Play.DoubleClick(Play.Find<GlitchskierIcon>(i => i.endless == endless).gameObject);
        Play.Frames(2);
        Play.Click(Play.Find<CloseTutorialButton>().gameObject);
        Play.Frames(2);
    }

    /// <summary>
    /// Objects are matched by the start of their name, so instances whose names extend the prefab's
    /// name are counted too.
    /// </summary>
    static int GlitchErrors() => Object.FindObjectsOfType<Transform>()
        .Count(t => t.gameObject.name.StartsWith(GlitchManager.instance.glitchErrorPrefab.name));

    /// <summary>
    /// The 0.01 tolerance covers z as well, so a dropped icon must also keep the expected depth.
    /// Both vectors are printed when the check fails.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 0.01f, "expected " + want + ", got " + got);

    /// <summary>
    /// Each icon first gets a drag of three units down and a single click, which must open nothing.
    /// The half-second pause keeps the single click apart from the double-click that follows it.
    /// </summary>
    [Fact]
    public void IconsOpenWindows()
    {
        Play.Desktop();
        var w = Play.Find<OpenWindowIcon>();
        var r = Play.Find<ReadmeIcon>();
        var s = Play.Find<SettingsIcon>();
        foreach (var (icon, window) in new (IconClass, GameObject)[] { (w, w.targetWindow), (r, r.readmeWindow), (s, s.settingsWindow) })
        {
            Play.Drag(icon.gameObject, icon.transform.position + new Vector3(0, -3, 0));
            Play.Click(icon.gameObject);
            Play.Seconds(0.5f);
            Assert.False(window.activeSelf, icon.name + ": a drag and a single click open nothing");
            Play.DoubleClick(icon.gameObject);
            Assert.True(window.activeSelf, icon.name + ": a double-click opens its window");
        }
    }

    /// <summary>
    /// The icon's position after the window opened is its home. Dropping it on another icon or at
    /// (-14, 3.5) must send it back there. A drop at (-7, -2) keeps it there with its own z. The
    /// crash icon is expected to land at z 0.
    /// </summary>
    [Fact]
    public void DragAndDropIcons()
    {
        Play.Desktop();
        var icon = Play.Find<OpenWindowIcon>();
        Play.DoubleClick(icon.gameObject);
        Play.Seconds(0.5f);
        Vector3 home = icon.transform.position;

        Play.Drag(icon.gameObject, Play.Find<ReadmeIcon>().transform.position);
        Near(home, icon.transform.position);
        Play.Drag(icon.gameObject, new Vector3(-14, 3.5f, 0));
        Near(home, icon.transform.position);
        Play.Drag(icon.gameObject, new Vector3(-7, -2, 0));
        Near(new Vector3(-7, -2, home.z), icon.transform.position);

        var crash = Play.Find<CrashAusloeserIcon>();
        Play.Drag(crash.gameObject, new Vector3(4, 3.5f, 0));
        Near(new Vector3(4, 3.5f, 0), crash.transform.position);

        // Eight icons remain and none of them is a copy, so finished drags leave no copy behind.
        Assert.Equal(8, Object.FindObjectsOfType<IconClass>().Length);
        Assert.DoesNotContain(Object.FindObjectsOfType<IconClass>(), i => i.isCopy);
    }

    /// <summary>
    /// The first run is closed through the pause menu and the second after the player died. Each
    /// close must bring back the desktop, remove the LevelManager and store the score as the
    /// highscore. The 9 of the second run replaces the 7 stored by the first.
    /// </summary>
    [Fact]
    public void StartGameFromIcon_CloseReturnsToDesktop()
    {
        Play.Game();
        GameObject desktop = GlobalConfig.instance.desktop;
        Assert.False(desktop.activeSelf);
        Assert.False(LevelManager.instance.endless);
        Assert.False(GameConfig.instance.gamePaused);
        GameConfig.instance.SetScore(7);
        Play.Click(Play.Find<PauseButton>().gameObject);
        Play.Click(Play.Find<CloseGameButton>().gameObject);
        Assert.True(desktop.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<LevelManager>());
        Assert.Equal(7, PlayerPrefs.GetInt("highscore"));

        StartGameFromIcon(endless: true);
        Assert.False(desktop.activeSelf);
        Assert.True(LevelManager.instance.endless);
        GameConfig.instance.SetScore(9);
        GameConfig.instance.PlayerDied();
        // The second of waiting gives the death sequence time to run before the close button is
        // clicked.
        Play.Seconds(1);
        Play.Click(Play.Find<CloseGameButton>().gameObject);
        Assert.True(desktop.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<LevelManager>());
        Assert.Equal(9, PlayerPrefs.GetInt("highscore"));
    }

    /// <summary>
    /// The palette icon selects palette 1. The settings buttons step to 2 and back, updating the
    /// name and the preview texture. In the game, the red and white tiles and the hit explosion
    /// must then take their colours from the palette 1 entries.
    /// </summary>
    [Fact]
    public void Palettes()
    {
        Play.Desktop();
        ColorManager cm = ColorManager.instance;
        Play.DoubleClick(Play.Find<PalletteIcon>().gameObject);
        Assert.Equal(1, cm.curPalette);
        Assert.Equal(cm.playerColors[1], cm.playerColor);
        Assert.Same(cm.paletteTextures[1], cm.lookupFilter.LookupTexture);

        OpenSettings();
        Settings settings = SettingsWindow.GetComponent<Settings>();
        Play.Click(Play.Find<PaletteSelectButton>(b => b.next).gameObject);
        Assert.Equal(2, cm.curPalette);
        Assert.Equal("Ice", settings.paletteName.text);
        Assert.Same(cm.paletteTextures[2], settings.previewLot.LookupTexture);
        Play.Click(Play.Find<PaletteSelectButton>(b => !b.next).gameObject);
        Assert.Equal(1, cm.curPalette);
        Assert.Equal("Amber", settings.paletteName.text);
        Assert.Same(cm.paletteTextures[1], settings.previewLot.LookupTexture);

        StartGameFromIcon(endless: false);
        CodeTile red = Play.Find<CodeTile>();
        red.TurnToRed();
        Assert.Equal(cm.enemyColors[1], red.GetComponent<SpriteRenderer>().color);
        CodeTile white = Play.Find<CodeTile>(t => t != red);
        white.TurnToWhite();
        Assert.Equal(cm.playerColors[1], white.GetComponent<SpriteRenderer>().color);
        SpawnManager.instance.DoPlayerHitExplosion(Vector3.zero);
        Assert.Equal(cm.playerColors[1], Play.Find<PlayerHitExplosion>().GetComponent<SpriteRenderer>().color);
    }

    /// <summary>
    /// The static button is kept because it is clicked twice: once it turns the effect on, once
    /// off, storing 0. After the scene reload both effects must come back as stored, with static
    /// off and distortion on.
    /// </summary>
    [Fact]
    public void EffectsSettings()
    {
        Play.Desktop();
        OpenSettings();
        GameObject staticButton = Play.Find<EffectsButton>(b => b.staticEffect).gameObject;
        Play.Click(staticButton);
        Play.Click(Play.Find<EffectsButton>(b => b.distortionEffect).gameObject);
        Assert.True(EffectsCamera.instance.oldTvEffect.enabled);
        Assert.True(EffectsCamera.instance.analogEffect.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("distortion"));
        Play.Click(staticButton);
        Assert.False(EffectsCamera.instance.oldTvEffect.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("static"));

        SceneManager.LoadScene(0);
        Play.Frames(2);
        Assert.False(EffectsCamera.instance.oldTvEffect.enabled);
        Assert.True(EffectsCamera.instance.analogEffect.enabled);
    }

    /// <summary>
    /// The label names what the next click will do, so it reads MUSIC OFF while music plays. Each
    /// fade takes about a second. At 0.5 s the volume is between 0.1 and 0.9, and by 1.1 s it has
    /// reached its end value.
    /// </summary>
    [Fact]
    public void MusicButton()
    {
        Play.Desktop();
        OpenSettings();
        MusicButton button = Play.Find<MusicButton>();
        AudioSource music = GameConfig.instance.music;
        Assert.Equal("MUSIC OFF", button.thisText.text);

        Play.Click(button.gameObject);
        Play.Seconds(0.5f);
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Play.Seconds(0.6f);
        Assert.Equal(0f, music.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal("MUSIC ON", button.thisText.text);

        Play.Click(button.gameObject);
        Play.Seconds(1.1f);
        Assert.Equal(1f, music.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal("MUSIC OFF", button.thisText.text);
    }

    /// <summary>
    /// The crash runs in timed stages: glitch errors within 3.5 s while the blue screen is still
    /// hidden, then the blue screen with the error sound within 4.5 s. Within 1.5 s a new
    /// GlobalConfig instance must appear, which the test takes as the reboot. The reboot button in
    /// settings must replace the instance at once and leave the settings window closed.
    /// </summary>
    [Fact]
    public void FakeCrash_BlueScreen_Reboot()
    {
        Play.Desktop();
        GlobalConfig before = GlobalConfig.instance;
        CrashAusloeserIcon crash = Play.Find<CrashAusloeserIcon>();
        GameObject blueScreen = crash.blueScreen;
        Play.DoubleClick(crash.gameObject);
        Play.Until(() => GlitchErrors() > 0, 3.5f);
        Assert.False(blueScreen.activeSelf);
        Play.Until(() => blueScreen.activeSelf, 4.5f);
        Assert.Same(SoundScript.instance.error, SoundScript.instance.source.lastPlayed);
        Assert.Same(before, GlobalConfig.instance);
        Play.Until(() => !ReferenceEquals(before, GlobalConfig.instance), 1.5f);
        Assert.True(GlobalConfig.instance.desktop.activeSelf);
        Assert.False(Play.Find<CrashAusloeserIcon>().blueScreen.activeSelf);

        GlobalConfig rebooted = GlobalConfig.instance;
        OpenSettings();
        Play.Click(Play.Find<RebootButton>().gameObject);
        Assert.NotSame(rebooted, GlobalConfig.instance);
        Assert.False(SettingsWindow.activeSelf);
    }

    /// <summary>
    /// The first run rescues file 0 and the desktop shows it after closing. The second run waits
    /// until a spawner for file 0 exists, then two frames, and expects no pickup for that file.
    /// Resetting progress hides the file and stores 0.
    /// </summary>
    [Fact]
    public void RescuedFiles_ShownOnDesktop_NotSpawnedAgain_Reset()
    {
        Play.Game();
        GameObject shown = DesktopConfig.instance.rescuedFiles[0];
        Assert.False(shown.activeSelf);
        GlobalConfig.instance.cheat = true; // nothing on the way ends the run
        Play.Until(() => Object.FindObjectsOfType<FilePowerup>().Any(f => f.fileNr == 0), 5);
        Play.FlyInto(Play.Find<FilePowerup>(f => f.fileNr == 0), 15);
        Assert.True(GameConfig.instance.curGUI.rescuedWindow.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("file0"));
        Play.Click(Play.Find<PauseButton>().gameObject);
        Play.Click(Play.Find<CloseGameButton>().gameObject);
        Assert.True(shown.activeSelf);

        StartGameFromIcon(endless: false);
        Play.Until(() => Object.FindObjectsOfType<PowerupSpawner>().Any(s => s.spawnFile && s.fileNr == 0), 5);
        Play.Frames(2);
        Assert.DoesNotContain(Object.FindObjectsOfType<FilePowerup>(), f => f.fileNr == 0);
        Play.Click(Play.Find<PauseButton>().gameObject);
        Play.Click(Play.Find<CloseGameButton>().gameObject);

        OpenSettings();
        Play.Click(Play.Find<ResetProgressButton>().gameObject);
        Assert.False(shown.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("file0"));
    }

    [Fact]
    public void ClockShowsDateAndTime()
    {
        Play.Desktop();
        string text = Play.Find<TimeScript>().GetComponent<TextMesh>().text;
        // The clock text must be readable by DateTime.Parse in the current culture. It must be at
        // most 5 s behind the current time and at most 1 s ahead.
        Assert.InRange((DateTime.Now - DateTime.Parse(text)).TotalSeconds, -1, 5);
    }

    [Fact]
    public void ExitIconQuits()
    {
        Play.Desktop();
        // QuitRequested must start false, so only the double-click can have set it.
        Assert.False(Engine.QuitRequested);
        Play.DoubleClick(Play.Find<ExitIcon>().gameObject);
        Assert.True(Engine.QuitRequested);
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void DraggedCopies_DoubleClicked_DoNothing()
    {
        // The mouse is pressed on each icon and moved three units down over frames, which makes a
        // dragged copy. OnDoubleClick is called on that copy while the button is still held.
        // Afterwards no window may be open, the palette must still be 0, the desktop must be
        // showing and no quit may be requested. The crash icon is left out of the loop.
        Play.Desktop();
        foreach (IconClass icon in Object.FindObjectsOfType<IconClass>().Where(i => !(i is CrashAusloeserIcon)))
        {
            Play.MouseAt(icon.transform.position);
            Input.SetMouseButton(0, true);
            Play.Frames(1);
            Play.MouseAt(icon.transform.position + new Vector3(0, -3, 0));
            Play.Frames(1);
            Play.Find<IconClass>(i => i.isCopy).OnDoubleClick();
            Input.SetMouseButton(0, false);
            Play.Frames(2);
        }
        Assert.False(Play.Find<OpenWindowIcon>().targetWindow.activeSelf);
        Assert.False(Play.Find<ReadmeIcon>().readmeWindow.activeSelf);
        Assert.False(SettingsWindow.activeSelf);
        Assert.True(GlobalConfig.instance.desktop.activeSelf);
        Assert.Equal(0, ColorManager.instance.curPalette);
        Assert.False(Engine.QuitRequested);
    }

    /// <summary>
    /// The readme window is opened first so the drops land on it. The targets fill rows of three,
    /// 2.5 apart. For n = 0 the target is (-2.5, -5.5), for n = 1 it is (0, -5.5) and for n = 3 it
    /// is (-2.5, -3). Every icon is expected to end at z -1, whatever z the target had.
    /// </summary>
    [Fact]
    public void EveryIcon_DroppedOnWindow_MovesThereKeepingZ()
    {
        Play.Desktop();
        Play.DoubleClick(Play.Find<ReadmeIcon>().gameObject);
        // Every icon class but the crash icon and the window icon (DragAndDropIcons drags them), one game icon.
        IconClass[] icons = Object.FindObjectsOfType<IconClass>()
            .Where(i => !(i is CrashAusloeserIcon || i is OpenWindowIcon || i is GlitchskierIcon g && g.endless)).ToArray();
        for (int n = 0; n < icons.Length; n++)
        {
            Vector3 to = new Vector3(-2.5f + n % 3 * 2.5f, -5.5f + n / 3 * 2.5f, 0);
            Play.Drag(icons[n].gameObject, to);
            Near(new Vector3(to.x, to.y, -1), icons[n].transform.position);
        }
        Assert.DoesNotContain(Object.FindObjectsOfType<IconClass>(), i => i.isCopy);
    }

    /// <summary>
    /// From palette 0, the previous button wraps to palette 2, named Ice. From 2, the next button
    /// wraps back to 0, named Terminal.
    /// </summary>
    [Fact]
    public void PaletteButtons_WrapAtBothEnds()
    {
        Play.Desktop();
        OpenSettings();
        Settings settings = SettingsWindow.GetComponent<Settings>();
        Play.Click(Play.Find<PaletteSelectButton>(b => !b.next).gameObject);
        Assert.Equal(2, ColorManager.instance.curPalette);
        Assert.Equal("Ice", settings.paletteName.text);
        Play.Click(Play.Find<PaletteSelectButton>(b => b.next).gameObject);
        Assert.Equal(0, ColorManager.instance.curPalette);
        Assert.Equal("Terminal", settings.paletteName.text);
    }

    /// <summary>
    /// Static is turned on from code, so no key is stored, and opening settings must leave the
    /// effect on. After the reload, the second distortion click must turn distortion off and store
    /// 0, so it toggles from what the first click stored.
    /// </summary>
    [Fact]
    public void EffectsButtons_WithoutStoredKey_LeaveEffect_WithKey_ResumeFromIt()
    {
        Play.Desktop();
        EffectsCamera.instance.Static(true);
        OpenSettings();
        Assert.True(EffectsCamera.instance.oldTvEffect.enabled);
        Assert.False(PlayerPrefs.HasKey("static"));

        Play.Click(Play.Find<EffectsButton>(b => b.distortionEffect).gameObject);
        SceneManager.LoadScene(0);
        Play.Frames(2);
        OpenSettings();
        Play.Click(Play.Find<EffectsButton>(b => b.distortionEffect).gameObject);
        Assert.False(EffectsCamera.instance.analogEffect.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("distortion"));
    }

    /// <summary>
    /// Three errors are what one crash shows, so the second double-click on the same icon must add
    /// none. The six frames give any extra errors time to appear.
    /// </summary>
    [Fact]
    public void Crash_RunsOncePerIcon()
    {
        Play.Desktop();
        GameObject crash = Play.Find<CrashAusloeserIcon>().gameObject;
        Play.DoubleClick(crash);
        Play.DoubleClick(crash);
        Play.Until(() => GlitchErrors() > 0, 3.5f);
        Play.Frames(6);
        Assert.Equal(3, GlitchErrors());
    }

    /// <summary>
    /// After music was turned off and the scene reloaded, the stored choice must set maxVol to 0
    /// and the label must offer MUSIC ON.
    /// </summary>
    [Fact]
    public void MusicLabel_AtStart_FollowsStoredChoice()
    {
        Play.Desktop();
        OpenSettings();
        Play.Click(Play.Find<MusicButton>().gameObject);
        SceneManager.LoadScene(0);
        Play.Frames(2);
        OpenSettings();
        Assert.Equal(0f, GameConfig.instance.maxVol);
        Assert.Equal("MUSIC ON", Play.Find<MusicButton>().thisText.text);
    }
}
