/*
 * Pooled explosion sprite on the "Game" sorting layer that fades in from transparent over a random
 * 0.3–0.6 seconds, then destroys its object.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class CodeExplosion : ExplosionClass {
    SpriteRenderer spriteRenderer;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingLayerName = "Game";
        spriteRenderer.sortingOrder = 5;
    }

    void OnSpawned() {
        // A zero-length fade sets alpha to 0 at once.
        spriteRenderer.DOFade(0f, 0);
        spriteRenderer.DOFade(1f, Random.Range(0.3f, 0.6f)).SetEase(Ease.InQuad).OnComplete(Delete);
    }

    void Delete() {
        
        Destroy(gameObject);
        
    }
}
