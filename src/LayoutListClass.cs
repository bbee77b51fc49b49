/*
 * Supplies the layouts of one section in order. An optional first layout comes out first, then
 * ListOfLayouts in sequence, optionally reshuffled each time it wraps, until
 * numberOfLayoutsToSpawn is reached. After that an optional last layout comes out once, and then
 * null. LevelManager calls GetLayout for each spawn and moves to the next list on null. Start
 * resets the counters and starts this list's music loop through GameConfig.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayoutListClass : MonoBehaviour
{
    [Header("Music")]
    public AudioClip Loop;
    public float delay;
    public float fadetime;

    [Header("Options")]
    public bool shuffle;
    /// <summary>
    /// Total number of slots handed out before the last layout, counting the first layout and the
    /// body layouts.
    /// </summary>
    public int numberOfLayoutsToSpawn;
    public int layoutsSpawned;
    public int curLayout;

    [Header("First and last Layout")]
    public NormalLayout first;
    bool doneFirst;
    public NormalLayout last;
    bool doneLast;

    [Header("Other")]
    public List<LayoutClass> ListOfLayouts = new List<LayoutClass>(); // Layouts in the List

	void Start () 
    {
        Reset();
        StartCoroutine(GameConfig.instance.StartListMusic(Loop, delay, fadetime));
	}

    public LayoutClass GetLayout()
    {
        //Shuffle Layouts
        if (curLayout >= ListOfLayouts.Count)
        {
            // Wraps to the start, so the body repeats until the count is reached.
            StartOver();
        }

        LayoutClass nextLayout;

        // The first slot counts as spawned too; curLayout stays at 0, so the body starts with
        // ListOfLayouts[0].
        if (curLayout == 0 && first != null && !doneFirst)
        {
            doneFirst = true;
            layoutsSpawned++;
            return first;
        }
        else if (layoutsSpawned >= numberOfLayoutsToSpawn && last != null && !doneLast)
        {
            // Trace with 3 to spawn, first F, list [A, B] and last L: the calls return F, A and B,
            // then L on the fourth call, then null.
            nextLayout = last;
            doneLast = true;
        }
        else if (layoutsSpawned >= numberOfLayoutsToSpawn)
        {
            // Once the last layout is out, or none is set, the list is exhausted.
            return null;
        }
        else
        {
            nextLayout = ListOfLayouts[curLayout];
        }

        curLayout++;

        layoutsSpawned++;

        return nextLayout;
    }

    void StartOver()
    {
        curLayout = 0;
        if (shuffle)
            Shuffle();
    }

    void Reset()
    {
        StartOver();
        // Start calls this once; later wraps go through StartOver and keep layoutsSpawned.
        layoutsSpawned = 0;
    }

    void Shuffle()
    {
        for (var i = 0; i < ListOfLayouts.Count; i++)
        {
            LayoutClass tmp = ListOfLayouts[i];
            // Fisher–Yates pass: int Random.Range excludes its maximum, so r lies in [i, Count-1]
            // and every order is equally likely.
            int r = Random.Range(i, ListOfLayouts.Count);
            ListOfLayouts[i] = ListOfLayouts[r];
            ListOfLayouts[r] = tmp;
        }
    }
}
