/*
 * Toggle button for a static or distortion camera effect whose on/off state is saved in
 * PlayerPrefs under the key held in name. Awake restores the saved state and applies it to
 * EffectsCamera, and DoButton flips it, saves it, then applies it. Only one effect is driven, and
 * staticEffect wins if both flags are set.
 */
using UnityEngine;

public class EffectsButton : ButtonClass
{
    public bool staticEffect;

    public bool distortionEffect;

    public bool active;

    public string name;

    private void Awake() {

        // With no saved key, active keeps its inspector value and no effect call is made.
        if (!PlayerPrefs.HasKey(name)) return;

        if (PlayerPrefs.GetInt(name) == 1) {
            active = true;

            if (staticEffect) {
                EffectsCamera.instance.Static(true);
            }
            else if (distortionEffect) {
                EffectsCamera.instance.Distortion(true);
            }
        }
        else if (PlayerPrefs.GetInt(name) == 0) {
            active = false;

            if (staticEffect) {
                EffectsCamera.instance.Static(false);
            }
            else if (distortionEffect) {
                EffectsCamera.instance.Distortion(false);
            }

        }
    }

    public override void DoButton() {
        if (active) {
            active = false;
            PlayerPrefs.SetInt(name, 0);
        }
        else {
            active = true;
            PlayerPrefs.SetInt(name, 1);
        }
        // Reads back the value just stored, which always matches the new active value.
        if (PlayerPrefs.GetInt(name) == 1) {
            if (staticEffect) {
                EffectsCamera.instance.Static(true);
            }
            else if (distortionEffect) {
                EffectsCamera.instance.Distortion(true);
            }
        }
        else if (PlayerPrefs.GetInt(name) == 0) {
            if (staticEffect) {
                EffectsCamera.instance.Static(false);

            }
            else if (distortionEffect) {
                EffectsCamera.instance.Distortion(false);
            }
        }
    }
}
