/*
 * Pooled hit effect for the player: on spawn it flashes its first child, steps through sprite
 * frames while swapping between the player and enemy colours, then despawns itself. While active,
 * its trigger deletes CodeTile objects and enemy bullets it touches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class PlayerHitExplosion : ExplosionClass
{
    public Sprite[] sprites;
    public GameObject screen;
    private SpriteRenderer spriteRenderer;
    private ColorManager colorManager;

    public float waitBetweenSprites;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        colorManager = ColorManager.instance;
        // Overwrites the inspector value with the first child.
        screen = transform.GetChild(0).gameObject;
    }

    void OnSpawned()
    {

        spriteRenderer.sprite = sprites[0];
        screen.SetActive(false);


        StartCoroutine(Do());
    }

    /// <summary>
    /// Needs at least seven sprites (indices 0 to 6); the whole sequence lasts about 0.25 seconds:
    /// waits of 0.06, 0.06, 0.08 and five of 0.01.
    /// </summary>
    IEnumerator Do()
    {
        screen.SetActive(true);
        spriteRenderer.sprite = sprites[0];
        spriteRenderer.color = colorManager.playerColor;

        yield return new WaitForSeconds(0.06f);
        screen.SetActive(false);
        spriteRenderer.sprite = sprites[1];

        yield return new WaitForSeconds(0.06f);
        spriteRenderer.color = colorManager.enemyColor;

        yield return new WaitForSeconds(0.08f);
        spriteRenderer.color = colorManager.playerColor;
        spriteRenderer.sprite = sprites[2];

        yield return new WaitForSeconds(0.01f);
        spriteRenderer.sprite = sprites[3];

        yield return new WaitForSeconds(0.01f);
        spriteRenderer.sprite = sprites[4];

        yield return new WaitForSeconds(0.01f);
        spriteRenderer.sprite = sprites[5];

        yield return new WaitForSeconds(0.01f);
        spriteRenderer.sprite = sprites[6];

        yield return new WaitForSeconds(0.01f);
        Despawn();

    }

    void OnTriggerEnter2D(Collider2D hit)
    {

        if (hit.gameObject.GetComponent<CodeTile>())
        {
            hit.gameObject.GetComponent<CodeTile>().Delete();
            // The tile's Rigidbody2D is made kinematic after Delete, so it no longer responds to
            // forces.
            hit.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        else if(hit.gameObject.GetComponent<EnemyBullet>())
        {
            hit.gameObject.GetComponent<EnemyBullet>().Delete();
        }

    }
}
