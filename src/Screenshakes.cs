using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the game camera around its rest position, with one strength per cause.
/// </summary>
public class Screenshakes : MonoBehaviour
{
    public static Screenshakes instance;

    public Transform cam;

    [Header("Strength")]
    public float enemyStrength;
    public float blockStrength;
    public float playerStrength;

    [Header("Time")]
    public float duration;

    Vector3 restPosition;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Taken once, so overlapping shakes all end at the same place.
        restPosition = cam.localPosition;
    }

    public void EnemyDestroyed()
    {
        StartCoroutine(Shake(enemyStrength));
    }

    public void BlockDestroyed()
    {
        StartCoroutine(Shake(blockStrength));
    }

    public void PlayerHit()
    {
        StartCoroutine(Shake(playerStrength));
    }

    IEnumerator Shake(float strength)
    {
        float t = 0;
        while (t < duration)
        {
            cam.localPosition = restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
            t += Time.deltaTime;
            yield return null;
        }

        cam.localPosition = restPosition;
    }
}
