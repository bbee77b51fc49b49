/*
 * Pooled floating score label: Do shows the text at half alpha and moves it up 2 units over 0.5
 * seconds, then Flicker blinks the alpha for about 0.22 seconds and despawns it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ScoreDisplay : ExplosionClass
{
    public TextMesh text;

    public void Do(string score)
    {
        text.color = new Color(1, 1, 1, 0.5f);
        text.text = score;

        transform.DOMoveY(2f, 0.5f).SetRelative(true)
            .OnComplete(DoDespawn);
    }

    void DoDespawn()
    {
        StartCoroutine(Flicker());
    }

    IEnumerator Flicker()
    {

        // Alpha goes 0, 0.75, 0, 0.5, 0 with short waits, giving a blink before despawning.
        text.color = new Color(1, 1, 1, 0f);
        yield return new WaitForSeconds(0.05f);
        text.color = new Color(1, 1, 1, 0.75f);
        yield return new WaitForSeconds(0.05f);
        text.color = new Color(1, 1, 1, 0f);
        yield return new WaitForSeconds(0.05f);
        text.color = new Color(1, 1, 1, 0.5f);
        yield return new WaitForSeconds(0.02f);
        text.color = new Color(1, 1, 1, 0f);
        yield return new WaitForSeconds(0.05f);
        Despawn();

    }

}
