using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class ScorePointSpawn : ExplosionClass
{
    private SpriteRenderer spriteRenderer;
    public TrailRenderer trail;
    /// <summary>
    /// Amount passed to GameConfig.SetScore when the point reaches the box.
    /// </summary>
    public float value = 0.1f;

    void Awake()
    {
        // get spriterenderer
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Set sorting layer of trail and spriteRenderer
        trail.sortingLayerName = "Points";
        // The trail and sprite share the Points layer so they draw together.
        spriteRenderer.sortingLayerName = "Points";
    }

    /// <summary>
    /// Clearing removes the trail left over from this pooled object's last flight.
    /// </summary>
    void OnSpawned()
    {
        // Clear the point trail
        trail.Clear();

        StartCoroutine(Do());
    }

    IEnumerator Do()
    {
        // Yields once so MoveToScore runs after the spawn call has finished.
        yield return new WaitForSeconds(0.0f);
        MoveToScore();
    }

    /// <summary>
    /// Reparented to the score panel so the flight moves along with its scrolling.
    /// </summary>
    void MoveToScore()
    {
        // Gets the Sroll Panel for the Scores in ScoreBoxes
        Transform ScrollView = GameConfig.instance.curGUI.scoreParent.transform;

        // set parent to let it move with the scroll
        transform.SetParent(ScrollView);

        // clear Trail
        trail.Clear();

        // do path 
        PathToBox();

    }

    /// <summary>
    /// Create path to box an move point on it 
    /// </summary>
    void PathToBox()
    {
        Vector3 targetPos = GameConfig.instance.curGUI.scoreBox.localPosition;
        Vector3 dif = targetPos - transform.localPosition;

        // The int overload gives -1 or 0, so x either stays the same or moves away from the box by
        // dif.x. It is then kept 1 unit inside the borders.
        float x = transform.localPosition.x + dif.x * UnityEngine.Random.Range(-1, 1);
        if (x < transform.parent.InverseTransformPoint(GameConfig.instance.borders[0].position).x)
        {
            x = transform.parent.InverseTransformPoint(GameConfig.instance.borders[0].position).x + 1;
        }
        else if (x > transform.parent.InverseTransformPoint(GameConfig.instance.borders[1].position).x)
        {
            x = transform.parent.InverseTransformPoint(GameConfig.instance.borders[1].position).x - 1;
        }

        // The y control point lands between half the gap below and 0.7 of the gap toward the box.
        float y = transform.localPosition.y + dif.y * UnityEngine.Random.Range(-0.5f, 0.7f);

        Vector3[] path = new Vector3[2];
        path[0] = new Vector3(x, y, 0);
        path[1] = new Vector3(targetPos.x, targetPos.y, 0); 

        // Curves through the control point to the box in 0.75 to 1.5 s, slows at the end and faces
        // along the path.
        transform.DOLocalPath(path, UnityEngine.Random.Range(0.75f, 1.5f), PathType.CatmullRom, PathMode.Sidescroller2D).SetLookAt(0.01f).SetEase(Ease.OutCubic).OnComplete(SetPoint).Play();
    }

    /// <summary>
    /// Score is added only on arrival, before the point is despawned.
    /// </summary>
    void SetPoint()
    {
        // let Gameconfig know about this
        GameConfig.instance.SetScore(value);

        Despawn(); // despawn
    }
}
