using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as a user would: a clean engine with scene 0 from the example's scenes, frames, and mouse
/// input at an object's screen position.
/// </summary>
public static class Play
{
    public const float FrameTime = 1f / 60;

    /// <summary>A clean engine with scene 0 loaded and awake.</summary>
    public static void Desktop()
    {
        Engine.Reset();
        InControl.InputManager.Devices.Clear();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(2);
    }

    /// <summary>Scene 0, then the game started from its icon and the tutorial closed: the run is going.</summary>
    public static void Game(bool endless = false)
    {
        Desktop();
        DoubleClick(Find<GlitchskierIcon>(i => i.endless == endless).gameObject);
        Frames(2);
        Click(Find<CloseTutorialButton>().gameObject);
        Frames(2);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(FrameTime);
    }

    public static void Seconds(float seconds) => Frames(Mathf.RoundToInt(seconds / FrameTime));

    /// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; !condition(); t += FrameTime)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>Mouse x input, for the next frame, that moves the ship toward that x.</summary>
    public static void SteerToward(float x)
        => Input.SetAxis("mouse x", Mathf.Clamp((x - GameConfig.instance.player.transform.position.x) * 10, -5, 5));

    /// <summary>Mouse x input until the ship is at that x.</summary>
    public static void SteerTo(float x)
    {
        Transform ship = GameConfig.instance.player.transform;
        Until(() =>
        {
            SteerToward(x);
            return Mathf.Abs(ship.position.x - x) < 0.05f;
        }, 3);
        Input.SetAxis("mouse x", 0);
        Frames(10);
    }

    /// <summary>Mouse input that steers the ship under the object and up, until the ship has flown into it.</summary>
    public static void FlyInto(Component target, float seconds)
    {
        Until(() =>
        {
            if (target == null) return true;
            SteerToward(target.transform.position.x);
            Input.SetAxis("mouse y", 5);
            return false;
        }, seconds);
        Input.SetAxis("mouse x", 0);
        Input.SetAxis("mouse y", 0);
    }

    public static void MouseAt(Vector3 world) => Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));

    public static void Click(GameObject target)
    {
        MouseAt(target.transform.position);
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    public static void DoubleClick(GameObject target)
    {
        Click(target);
        Click(target);
    }

    /// <summary>Presses on the object, drags to the world point over a few frames, and releases there.</summary>
    public static void Drag(GameObject target, Vector3 to)
    {
        Vector3 from = target.transform.position;
        MouseAt(from);
        Input.SetMouseButton(0, true);
        Frames(1);
        for (int i = 1; i <= 5; i++)
        {
            MouseAt(Vector3.Lerp(from, to, i / 5f));
            Frames(1);
        }
        Input.SetMouseButton(0, false);
        Frames(2);
    }

    /// <summary>The first active component of that type that matches.</summary>
    public static T Find<T>(Func<T, bool> match = null) where T : Object
        => Object.FindObjectsOfType<T>().First(x => match == null || match(x));
}
