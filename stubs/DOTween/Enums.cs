// Working replacement for the DOTween tweening library: the enums and the callback type this project uses.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Easing curves; a tween without SetEase uses OutQuad.</summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutCubic, InOutCubic, InOutExpo, InCirc, OutBack, OutBounce }

    /// <summary>Restart jumps back to the start, Yoyo plays every second loop backwards, Incremental adds the change each loop.</summary>
    public enum LoopType { Restart, Yoyo, Incremental }

    public enum PathType { Linear, CatmullRom }

    /// <summary>How SetLookAt turns the target: TopDown2D points its y axis along the path, the others its x axis (z rotation only).</summary>
    public enum PathMode { Ignore, TopDown2D, Sidescroller2D }

    /// <summary>Fast: to the given angles the short way round; LocalAxisAdd: by the given angles around the local axes.</summary>
    public enum RotateMode { Fast, LocalAxisAdd }
}

// IngameGUI imports these namespaces; one internal type each is enough for `using` to compile.
namespace DG.Tweening.Plugins { internal static class PluginsNamespace { } }
namespace DG.Tweening.Plugins.Options { internal static class OptionsNamespace { } }
