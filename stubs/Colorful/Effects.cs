// Stand-in for the Colorful image-effects library: camera effects that hold their settings and render nothing.
using System;
using UnityEngine;

namespace Colorful
{
    public class OLDTVScreen : MonoBehaviour { }

    public class AnalogTV : MonoBehaviour
    {
        public float Distortion;
        public float CubicDistortion;
        public float Scale = 1f;
    }

    public class Glitch : MonoBehaviour
    {
        [Serializable]
        public class TearingSettings
        {
            public float Intensity;
            public float MaxDisplacement;
        }

        public TearingSettings SettingsTearing = new TearingSettings();
    }

    public class LookupFilter3D : MonoBehaviour
    {
        public Texture2D LookupTexture;
    }
}
