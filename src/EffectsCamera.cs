/*
 * Holds a static instance and switches three camera image effects: old-TV static, analog-TV
 * distortion and glitch tearing. Start applies saved PlayerPrefs choices. A stored 0 turns an
 * effect off, any other stored value turns it on, and a missing key leaves the effect as it is.
 * Start then tightens distortion and tearing for devices flagged is916. glitch enables tearing at
 * the given intensity for a set time, then zeros the intensity and disables the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Colorful;

public class EffectsCamera : MonoBehaviour
{
    public static EffectsCamera instance;
    
    public OLDTVScreen oldTvEffect;
    public AnalogTV analogEffect;
    public Glitch glitchEffect;

    public void Static(bool active)
    {
        oldTvEffect.enabled = active;
    }

    public void Distortion(bool active)
    {
        analogEffect.enabled = active;
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (PlayerPrefs.HasKey("static"))
        {
            if (PlayerPrefs.GetInt("static") == 0)
            {
                Static(false);
            }
            else
            {
                Static(true);
            }
        }

        if (PlayerPrefs.HasKey("distortion"))
        {
            if (PlayerPrefs.GetInt("distortion") == 0)
            {
                Distortion(false);
            }
            else
            {
                Distortion(true);
            }
        }

        if (DeviceManager.instance.is916)
        {
            analogEffect.Distortion = 0.27f;
            analogEffect.CubicDistortion = -0.1f;
            analogEffect.Scale = 0.94f;
            glitchEffect.SettingsTearing.MaxDisplacement = 0.4f;
        }
    }

    /// <summary>
    /// time is in seconds, because startGlitch waits with WaitForSeconds.
    /// </summary>
    public void glitch(float time, float intensity)
    {
        StartCoroutine(startGlitch(time, intensity));
    }

    IEnumerator startGlitch(float time, float intensity)
    {
        glitchEffect.enabled = true;
        glitchEffect.SettingsTearing.Intensity = intensity;

        yield return new WaitForSeconds(time);

        glitchEffect.SettingsTearing.Intensity = 0;
        glitchEffect.enabled = false;
    }
}
