/*
 * Plays a one-shot crash sequence when the icon is double-clicked. A coroutine spawns bursts of
 * glitch errors at random offsets around the icon, with the bursts growing much larger over about
 * six seconds. It then shows a blue-screen object, plays the error sound and calls GlobalConfig to
 * reboot. The activated flag lets each instance start the sequence at most once, and a release
 * either discards the dragged object or moves org to where it was dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OnDoubleClick starts the crash coroutine, and OnRelease handles the end of a drag by
/// repositioning org, the icon passed in by the caller, before destroying this object.
/// </summary>
public class CrashAusloeserIcon : IconClass
{
    /// <summary>
    /// Switched on near the end of the sequence, about 6.6 seconds after the double-click. If it is
    /// left unassigned, the SetActive call throws, and the error sound and reboot never run.
    /// </summary>
    public GameObject blueScreen;

    /// <summary>
    /// Set true on the first double-click and never cleared in this file, so later double-clicks
    /// return early. Because it is public, it can also be preset in the inspector, which makes the
    /// icon do nothing when double-clicked.
    /// </summary>
    public bool activated = false;
    

    /// <summary>
    /// Each WaitForSeconds resumes on the first frame after the delay has passed, so the timings
    /// below are approximate, and every DoGlitchError call between two waits runs in the same
    /// frame. Random.Range with int arguments returns whole numbers from -30 to 29, because the
    /// upper bound is excluded. The z offset is 0, so every glitch keeps the icon's own depth.
    /// </summary>
    IEnumerator Do()
    {
        // Three-second lead-in, then the first burst of three glitches.
        yield return new WaitForSeconds(3);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        // Second burst of five glitches half a second later, at about 3.5 seconds.
        yield return new WaitForSeconds(0.5f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        // From here the gap shrinks to 0.35 seconds. Single glitches alternate with bursts of four
        // and two, at about 3.85, 4.2, 4.55 and 4.9 seconds.
        yield return new WaitForSeconds(0.35f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        yield return new WaitForSeconds(0.35f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        yield return new WaitForSeconds(0.35f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        yield return new WaitForSeconds(0.35f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        // Largest flood so far: twenty-six glitches in one frame, about 5.25 seconds in.
        yield return new WaitForSeconds(0.35f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        // One-second pause, then thirty-seven more glitches at about 6.25 seconds.
        yield return new WaitForSeconds(1);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));

        // Final single glitch at about 6.6 seconds, followed in the same frame by the blue screen
        // and the error sound.
        yield return new WaitForSeconds(0.35f);
        GlitchManager.instance.DoGlitchError(transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), 0));
        blueScreen.SetActive(true);
        SoundScript.instance.PlayErrorSound();
        // The blue screen stays up one second before the reboot call, about 7.6 seconds after the
        // double-click. If this object is destroyed or deactivated before then, Unity stops the
        // coroutine and Reboot is never called.
        yield return new WaitForSeconds(1);
        GlobalConfig.instance.Reboot();

    }

    /// <summary>
    /// The only gate is activated, and there is no isCopy test here, so any instance that receives
    /// a double-click starts its own sequence.
    /// </summary>
    public override void OnDoubleClick()
    {
        if (activated)
            return;

        // Set before StartCoroutine so that a double-click arriving while the sequence runs is
        // rejected; the coroutine itself never resets it.
        activated = true;
        StartCoroutine(Do());
    }

    public override void OnDrag()
    {
    }

    /// <summary>
    /// The dragged object is destroyed in both branches; the only difference is whether org moves.
    /// isOverWindow is not consulted, so a drop over a window and a drop on empty space both move
    /// org.
    /// </summary>
    public override void OnRelease(IconClass org)
    {
        // Dropped onto another icon: org keeps its place and only this object is removed.
        if (isOverIcon)
        {
            Destroy(gameObject);
        }
        else
        {
            // Copies this object's full position, including z, onto org. The SetLocalPositionZ
            // call with 0 then overrides the copied depth, so org ends at the drop point's x and
            // y.
            org.gameObject.transform.position = transform.position;
            org.gameObject.transform.SetLocalPositionZ(0);
            Destroy(gameObject);
        }
    }
}
