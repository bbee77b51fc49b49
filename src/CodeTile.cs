/*
 * Runs one tile of a grid that starts as invisible, physics-driven code and may turn into a red or
 * white block. When the tile enters the gameArea trigger, it records adjacent tiles found by point
 * overlap on layer 10 and may randomly convert itself and a chain of neighbours. Entering
 * screenArea records its white neighbours and fades the tile in. A hit on a code tile plays a
 * flicker, adds 1 to the score and destroys it. A hit on a white block spreads through the
 * recorded white neighbours with a growing delay, subtracting damage from each block and deleting
 * those that reach zero HP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CodeTile : MonoBehaviour
{
    private GameConfig gameConfig;

    [Header("Health")]
    public bool instantDestroy = true;
    public float hp = 1;
    public bool active;
    public bool isUnderBlock;
    private Tween thisTween;
    private bool isBeingHit;
    private float maxHP = 1;
    /// <summary>
    /// Hit ids this block has already taken, so one spreading hit visits each block at most once.
    /// </summary>
    private List<int> ids = new List<int>();

    [Header("Color")]
    public bool isCode = true;
    public ColorType colorType;
    public SpriteRenderer spriteRenderer;
    public GameObject trail;
    public Rigidbody2D rb;

    [Header("Neighbors")]
    public List<CodeTile> neighborCodes = new List<CodeTile>();
    public List<CodeTile> neighborBlocks = new List<CodeTile>();

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        gameConfig = GameConfig.instance;
        // Layer 10 is the layer that GetNeighborAtPos masks for, so every tile can be found by its
        // neighbours.
        gameObject.layer = 10;
        spriteRenderer = GetComponent<SpriteRenderer>();
        // A zero-length fade hides the sprite at once; it becomes visible only when Activate fades
        // it in.
        spriteRenderer.DOFade(0, 0);
        spriteRenderer.sortingLayerName = "Game";

        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.drag = 1;
        rb.mass = 0.45f;
        colorType = ColorType.White;
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.tag == "gameArea")
        {
            GetNeighbors();

            // r runs from 0 to 9. A value of 3 starts a red chain (1 in 10), 0 to 2 start a white
            // chain (3 in 10), and 4 to 9 leave the tile as code.
            int r = UnityEngine.Random.Range(0, 10);

            if (isCode)
            {
                if(r == 3)
                {
                    // The int overload excludes its max, so this depth is always 3; the white
                    // chain below gets 2 or 3.
                    CheckTurnToRed(UnityEngine.Random.Range(3, 4));
                }
                else if(r <= 2)
                {
                    CheckTurnToWhite(UnityEngine.Random.Range(2, 4));
                }
            }
        }
        else if (hit.gameObject.tag == "screenArea")
        {
            GetBlockNeighbors();
            Activate();
        }
    }

    private void GetNeighbors()
    {
        // Probes the four tiles one unit left, right, below and above; AddCodeToList skips empty
        // spots and duplicates.
        Vector2 offset = new Vector2(-1, 0);
        AddCodeToList(GetNeighborAtPos(offset));
        offset = new Vector2(1, 0);
        AddCodeToList(GetNeighborAtPos(offset));
        offset = new Vector2(0, -1);
        AddCodeToList(GetNeighborAtPos(offset));
        offset = new Vector2(0, 1);
        AddCodeToList(GetNeighborAtPos(offset));
    }

    private void GetBlockNeighbors()
    {
        Vector2 offset = new Vector2(-1, 0);
        AddBlockToList(GetNeighborAtPos(offset));
        offset = new Vector2(1, 0);
        AddBlockToList(GetNeighborAtPos(offset));
        offset = new Vector2(0, -1);
        AddBlockToList(GetNeighborAtPos(offset));
        offset = new Vector2(0, 1);
        AddBlockToList(GetNeighborAtPos(offset));
    }

    void AddCodeToList(CodeTile newTile)
    {
        if (newTile == null)
            return;

        if (neighborCodes.Contains(newTile))
            return;

        neighborCodes.Add(newTile);
    }

    void AddBlockToList(CodeTile newTile)
    {
        if (newTile == null)
            return;

        if (neighborBlocks.Contains(newTile))
            return;

        // Only tiles that are white when this runs are kept, so red blocks and tiles still holding
        // code never receive spread hits.
        if (newTile.colorType == ColorType.White)
            neighborBlocks.Add(newTile);
    }

    CodeTile GetNeighborAtPos(Vector2 dir)
    {
        // Matches layer 10, which Awake gives every tile, so the point test ignores other
        // colliders.
        int mask = 1 << 10;
        Collider2D t = Physics2D.OverlapPoint(new Vector2(transform.position.x, transform.position.y) + dir, mask);

        if (t && t.transform.gameObject.GetComponent<CodeTile>())
        {
            return t.transform.gameObject.GetComponent<CodeTile>();
        }

        return null;
    }

    public void CheckTurnToRed(int i)
    {
        if (!isCode)
            return;

        if (i <= 0)
            return;

        TurnToRed();

        // i drops once per neighbour before recursing. With i = 3, the first neighbour gets 2, the
        // second gets 1 and the third gets 0, which returns at once. A neighbour that is no longer
        // code ends the loop for the rest of the list.
        foreach (CodeTile n in neighborCodes)
        {
            if (!n.isCode)
                return;

            i--;
            n.CheckTurnToRed(i);
        }
    }

    public void CheckTurnToWhite(int i)
    {
        if (i <= 0)
            return;

        if (!isCode)
            return;

        TurnToWhite();

        foreach (CodeTile n in neighborCodes)
        {
            if (!n.isCode)
                return;

            i--;
            n.CheckTurnToWhite(i);
        }
    }

    public void TurnToRed()
    {
        if (spriteRenderer == null)
            return;

        // Clearing isCode makes later hits treat the tile as a block and stops chain recursion
        // that comes back through it.
        isCode = false;
        spriteRenderer.sprite = gameConfig.blockSprites[0];
        spriteRenderer.color = ColorManager.instance.enemyColor;
        colorType = ColorType.Red;
        // Kinematic, so physics no longer moves the block.
        GetComponent<Rigidbody2D>().isKinematic = true;
        hp = 3;
        maxHP = 3;
        instantDestroy = false;
    }

    public void TurnToWhite()
    {
        if (spriteRenderer == null)
            return;

        isCode = false;
        spriteRenderer.sprite = SpawnManager.instance.blockTiles[UnityEngine.Random.Range(0, SpawnManager.instance.blockTiles.Length)];
        spriteRenderer.color = ColorManager.instance.playerColor;
        colorType = ColorType.White;
        GetComponent<Rigidbody2D>().isKinematic = true;
        hp = 99;
        maxHP = 99;
        instantDestroy = false;
    }

    public void Activate()
    {
        active = true;
        gameObject.SetActive(true);
        // With int arguments, Random.Range(0, 1) returns 0, so the fade starts without delay.
        Fade(1, UnityEngine.Random.Range(0, 1));
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
        GetComponent<BoxCollider2D>().enabled = false;
    }

    void Fade(float opacity, float delay)
    {
        spriteRenderer.DOFade(opacity, 0.5f).SetDelay(delay);
    }

    public void GetHit(float damage, int id, float delay, bool hitFirst)
    {
        if (!active)
            return;

        // Only code tiles and white blocks react, so a red block ignores hits.
        if (isCode)
        {
            StartCoroutine(DeleteAsCode());
        }
        else if (colorType == ColorType.White)
        {
            HitAsBlock(damage, id, delay, hitFirst);
        }
    }

    public IEnumerator DeleteAsCode()
    {
        Debug.Log(active);

        // active is cleared before the first wait, so further GetHit calls return early while the
        // flicker plays.
        if (active)
        {
            active = false;
            yield return new WaitForSeconds(0.2f);
            spriteRenderer.DOFade(0, 0);
            yield return new WaitForSeconds(0.1f);
            spriteRenderer.DOFade(0.75f, 0);
            yield return new WaitForSeconds(0.2f);
            spriteRenderer.DOFade(0, 0);
            yield return new WaitForSeconds(0.1f);
            spriteRenderer.DOFade(0.5f, 0);
            yield return new WaitForSeconds(0.1f);
            spriteRenderer.DOFade(0, 0);
            // The collider is switched off partway through the flicker, before the score is added
            // and the object is destroyed.
            GetComponent<BoxCollider2D>().enabled = false;
            yield return new WaitForSeconds(0.1f);
            spriteRenderer.DOFade(0.5f, 0);
            yield return new WaitForSeconds(0.05f);
            spriteRenderer.DOFade(0, 0.1f);
            gameConfig.SetScore(1);
            Delete();
        }

        yield return new WaitForSeconds(0.1f);
    }

    void HitAsBlock(float damage, int id, float delay, bool hitFirst)
    {
        if (ids.Contains(id))
            return;

        isBeingHit = true;

        // The id is recorded before spreading, so a path through neighborBlocks that leads back
        // here stops at the check above.
        ids.Add(id);

        BlockHitAnimation();

        // Only the block hit directly plays the sound; spread hits pass false.
        if (hitFirst)
        {
            SoundScript.instance.PlayBlockHitSound();
        }

        foreach (CodeTile c in neighborBlocks)
        {
            // A destroyed neighbour is skipped.
            if (c == null)
                continue;

            // Each step adds 0.1 s, so a block three steps from the origin shrinks 0.3 s after it,
            // giving an outward ripple.
            c.HitAsBlock(damage, id, delay + 0.1f, false);
        }

        // Damage is applied after spreading, so the neighbours are hit even when this block is
        // destroyed.
        hp -= damage;

        if (hp <= 0)
        {
            Screenshakes.instance.BlockDestroyed();
            DeleteAsBlock(hitFirst, delay);
        }
    }

    void BlockHitAnimation()
    {
        SpawnManager.instance.DoCodeExplosion(transform, ColorManager.instance.enemyColor);
        spriteRenderer.sprite = gameConfig.blockSprites[Random.Range(1, gameConfig.blockSprites.Length)];
    }

    void returnScaleAfterHit()
    {
        if (hp > 0)
        {
            if (thisTween.IsPlaying())
                return;

            thisTween = transform.DOScale(1f, 0.5f);
            isBeingHit = false;
            GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        }
    }

    void DeleteAsBlock(bool spawnEffect, float delay)
    {
        active = false;
        Shrink(delay);

        // The origin block gets the full explosion, 2 score points and a sound. Blocks destroyed
        // by the spread only have a 1 in 3 chance, from Range(0, 3) == 1, of spawning a 1-point
        // score.
        if (spawnEffect)
        {
            SpawnManager.instance.DoSquareExplosion(transform.position);
            SpawnManager.instance.DoScorePointSpawn(transform.position, 2);
            SoundScript.instance.PlayBlockExplodeSound();
            SpawnManager.instance.DoGlitchError(transform.position + new Vector3(UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-5,5), UnityEngine.Random.Range(-5, 5)));
            spriteRenderer.DOFade(0, 0.3f).OnComplete(Delete);
        }
        else
        {
            if (UnityEngine.Random.Range(0, 3) == 1)
            {
                SpawnManager.instance.DoScorePointSpawn(transform.position, 1);
            }

            spriteRenderer.DOFade(0, 0.3f).OnComplete(Delete);
        }
    }

    void Shrink(float delay)
    {
        // The shrink waits for the spread delay, but the fade and Delete in DeleteAsBlock start
        // right away.
        transform.DOScale(0, 0.1f).SetDelay(delay);
    }
    
    public void Delete()
    {
        Destroy(gameObject);
    }
}
