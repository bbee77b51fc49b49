/*
 * Toggles music between full volume and muted, storing the choice under the "music" PlayerPrefs
 * key as 1 or 0. The label names the action a press will take, so it reads "MUSIC OFF" while music
 * plays.
 */
using UnityEngine;
using System.Collections;

public class MusicButton : ButtonClass
{
    public TextMesh thisText;

    public override void DoButton()
    {
        // Only exactly 1 counts as playing; any other volume switches the music on.
        if (GameConfig.instance.maxVol == 1)
        {
            GameConfig.instance.maxVol = 0f;
            PlayerPrefs.SetInt("music", 0);
            thisText.text = "MUSIC ON";
            GameConfig.instance.MuteAudio(1f);
        }
        else
        {
            GameConfig.instance.maxVol = 1f;
            PlayerPrefs.SetInt("music", 1);
            thisText.text = "MUSIC OFF";
            GameConfig.instance.UnmuteAudio(1f);
        }
    }
    
    public void OnEnable()
    {
        StartCoroutine(Do());
    }

    IEnumerator Do()
    {
        // Waits until the frame ends before reading maxVol to set the label.
        yield return new WaitForEndOfFrame();
        Debug.Log("asdasdasdasdasdas");
        if (GameConfig.instance.maxVol == 1)
        {
            thisText.text = "MUSIC OFF";
        }
        else
        {
            thisText.text = "MUSIC ON";
        }
    }
}
