/*
 * Plays one scripted session by advancing Engine.Frame in fixed 1/60 s steps and setting mouse
 * state through Input between them, then reads game objects and prints what it finds. Click and
 * DoubleClick aim at an object by projecting its world position through Camera.main, so they
 * target whichever camera is tagged main at that moment. Every helper advances whole frames, so a
 * change made by the scripts can only be read after Run or a click returns.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The start: registers the scenes, loads scene 0 and plays one short session through the engine stand-in's input,
/// as a user would, printing what happens. It only builds, clicks and reads; the scripts decide everything.
/// </summary>
public static class Program
{
    /// <summary>
    /// The single step for every frame: Run(0.5f) adds 1/60 to t until t reaches 0.5, which takes
    /// about 30 frames, though float rounding can add one more.
    /// </summary>
    const float FrameTime = 1f / 60;

    public static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Half a second of frames lets the newly loaded scene run before any object is searched
        // for.
        Run(0.5f);

        var windowIcon = Object.FindObjectOfType<OpenWindowIcon>();
        DoubleClick(windowIcon.gameObject);
        Console.WriteLine("> Window opened by double-click: " + windowIcon.targetWindow.activeSelf);

        // First takes the icon whose endless flag is false, and it throws if no such icon exists.
        var gameIcon = Object.FindObjectsOfType<GlitchskierIcon>().First(i => !i.endless);
        DoubleClick(gameIcon.gameObject);
        // One second of frames passes before the desktop's visibility is read.
        Run(1);
        Console.WriteLine("> Game started, desktop hidden: " + !GlobalConfig.instance.desktop.activeSelf);

        var tutorial = Object.FindObjectOfType<Tutorial>();
        Click(tutorial.nextButton);
        Click(tutorial.nextButton);
        // curSlide is shown one-based by adding 1, next to the slide count.
        Console.WriteLine("> Tutorial slide " + (tutorial.curSlide + 1) + " of " + tutorial.slides.Length);
        Click(Object.FindObjectOfType<CloseTutorialButton>().gameObject);
        Console.WriteLine("> Tutorial closed, run started: " + !GameConfig.instance.gamePaused);

        // Move left and right with the mouse while firing.
        Input.SetMouseButton(0, true);
        // Even i sets the axis to -20 and odd i sets it to 20, so four half-second steps push
        // left, right, left, right while the fire button stays held.
        for (int i = 0; i < 4; i++)
        {
            Input.SetAxis("mouse x", i % 2 == 0 ? -20 : 20);
            Run(0.5f);
        }
        // With the axis at zero, firing goes on for two more seconds with no sideways input.
        Input.SetAxis("mouse x", 0);
        Run(2);
        Input.SetMouseButton(0, false);
        Run(0.1f);
        Console.WriteLine("> Score after moving and firing: " + GameConfig.instance.score);

        Click(Object.FindObjectOfType<PauseButton>().gameObject);
        Console.WriteLine("> Paused: " + GameConfig.instance.gamePaused + ", pause menu shown: " + GameConfig.instance.curGUI.pauseMenu.activeSelf);
        Run(1);
        Click(Object.FindObjectOfType<ResumeButton>().gameObject);
        Console.WriteLine("> Resumed: " + !GameConfig.instance.gamePaused);

        // Play on, firing, until the run ends in the score menu.
        ScoreMenu menu = GameConfig.instance.curGUI.scoreMenu;
        Input.SetMouseButton(0, true);
        float played = 0;
        // The loop ends when the score menu becomes active or after 300 s of counted play, so a
        // run that never ends still stops; played counts only these half-second steps.
        while (!menu.gameObject.activeSelf && played < 300)
        {
            // Mathf.Sin keeps the axis between -10 and 10, one full swing taking about 6.3 s of
            // played time.
            Input.SetAxis("mouse x", Mathf.Sin(played) * 10);
            Run(0.5f);
            played += 0.5f;
        }
        Input.SetMouseButton(0, false);
        Run(2);
        Console.WriteLine("> Run ended after " + played + " s of play");
        Console.WriteLine("> Score: " + GameConfig.instance.score);
        Console.WriteLine("> Score menu: " + menu.scoreDescrText.text + " " + menu.scoreText.text.Trim() + ", highscore " + menu.highscoreText.text);

        // Index 0 is the first CloseGameButton under the score menu; the indexer throws if there
        // is none.
        Click(menu.GetComponentsInChildren<CloseGameButton>()[0].gameObject);
        Console.WriteLine("> Back on the desktop: " + GlobalConfig.instance.desktop.activeSelf + ", stored highscore " + PlayerPrefs.GetInt("highscore"));

        DoubleClick(Object.FindObjectOfType<ExitIcon>().gameObject);
        // Steps at most 60 frames and stops early once QuitRequested is set.
        for (int i = 0; i < 60 && !Engine.QuitRequested; i++) Engine.Frame(FrameTime);
        Console.WriteLine("> Quit through the exit icon: " + Engine.QuitRequested);
        return 0;
    }

    /// <summary>
    /// Zero or negative seconds runs no frame at all.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameTime) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The position is set before the press, and press and release each get a frame of their own,
    /// so a click always takes two frames.
    /// </summary>
    static void Click(GameObject target)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
        Input.SetMouseButton(0, true);
        Engine.Frame(FrameTime);
        Input.SetMouseButton(0, false);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Four frames in all, about 0.067 s from the first press to the last release.
    /// </summary>
    static void DoubleClick(GameObject target)
    {
        Click(target);
        Click(target);
    }
}
