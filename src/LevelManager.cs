/*
 * Singleton that builds the level. It chains layouts taken from a sequence of layout lists, spawns
 * random backgrounds, hands out weapon powerups in shuffled rounds, and moves the death wall along
 * a curve. Start shuffles the powerups and spawns the first layout at GameConfig's spawn point,
 * along with the first background. Each later layout is requested by the previous one and placed
 * at its endPosition. When a list runs out, the next list prefab is instantiated. Past the last
 * list, endless mode wraps and other runs end through PlayerDied.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameConfig gameConfig;
    public static LevelManager instance;
    public bool endless = false;

    [Header("Player")]
    public Player Player;

    public List<LayoutListClass> listOfLists = new List<LayoutListClass>();
    [Header("Lists of Layouts")]
    public int curFirewall = 0;
    public LayoutListClass curList;
    public int curListNr = 0;
    public int curLayoutNr = 0; // What's spawned in this List

    [Header("Current Layout")]
    public LayoutClass curLayout;
    LayoutClass nextLayout;
    public GameObject checker;

    public GameObject layoutGroup;
    public Transform listGroup;
	
	/// <summary>
	/// While true, SpawnLayout spawns nothing.
	/// </summary>
	public bool hasBoss = false;

    [Header("Backgrounds")]
    GameObject curBackground;
    public GameObject[] listOfBackgrounds;

    // Powerup Stuff
    [Header("Powerups")]
    public List<PowerupClass> weaponsPowerupOrder = new List<PowerupClass>();

    int curWeaponPowerup = 0;

    public PowerupClass filePowerup;

    // End of List Animation
    [Header("PlayerDeathMove")]
    public Transform playerDeathwall;
    public AnimationCurve deathwallCurve;
    /// <summary>
    /// Unpaused seconds since start, used as the input of deathwallCurve.
    /// </summary>
    float t = 0;

    void MovePlayerDeathwall()
    {
        if (playerDeathwall == null)
        {
            // Looked up by tag on first use; the wall moves from the next frame on.
            playerDeathwall = GameObject.FindWithTag("playerDeath").transform;
            return;
        }

        // Local Y is the curve value offset by -35; e.g. a curve value of 5 puts the wall at -30.
        playerDeathwall.SetLocalPositionY(-35 + deathwallCurve.Evaluate(t));
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Pausing freezes t, so the wall resumes where it stopped.
        if (gameConfig.gamePaused) return;

        t += Time.deltaTime;
        MovePlayerDeathwall();
    }

    void Start()
    {
        ShufflePowerups();
        SpawnLayout(true);
        SpawnBackground(GameConfig.instance.backgroundPos);
    }

    public void SpawnLayout(bool onSpawnPos)
    {
        // A boss layout halts the chain until hasBoss is cleared.
        if (hasBoss) return;

        if (curList == null)
            GetNextList();

        // Null means this list has handed out its last layout.
        nextLayout = curList.GetLayout();

        if (nextLayout == null || curList.ListOfLayouts.Count == 0)
        {
            // Move to the next list and try once more; a null layout there spawns nothing.
            GetNextList();
            nextLayout = curList.GetLayout();
            if (nextLayout == null) return;
        }

        if (onSpawnPos)
        {
            // The first layout of the run goes to GameConfig's layout spawn position.
            curLayout = Instantiate(nextLayout, gameConfig.layoutSpawnPos.position, Quaternion.identity);
            curLayout.OnSpawn();
            curLayout.transform.SetParent(layoutGroup.transform);
        }
        else if (!onSpawnPos)
        {
            // Later layouts attach at the end of the previously spawned layout, so curLayout must
            // already be set.
            curLayout = Instantiate(nextLayout, curLayout.endPosition.position, Quaternion.identity);
            curLayout.OnSpawn();
            curLayout.transform.SetParent(layoutGroup.transform);
        }
        else
        {
            Debug.Log("what?");
            GetNextList();
            SpawnLayout(true);
        }

        Debug.Log(curLayout.name);
    }

    public void SpawnBackground(Transform spawnPos)
    {
        // int Random.Range excludes its maximum, so any of the backgrounds can be picked.
        GameObject go = listOfBackgrounds[Random.Range(0, listOfBackgrounds.Length)];
        curBackground = Instantiate(go, spawnPos.position, Quaternion.identity);
        curBackground.transform.SetParent(layoutGroup.transform);
        // Put on the BG layer regardless of the prefab's own layer.
        curBackground.layer = LayerMask.NameToLayer("BG");
    }

    public void GetNextList()
    {
        if (curListNr < listOfLists.Count)
        {
            // Only one list instance exists at a time; the previous one is destroyed.
            if (curList)
                Destroy(curList.gameObject);
            // The new instance's Start begins its music loop.
            curList = Instantiate(listOfLists[curListNr], transform.position, Quaternion.identity);
            curList.transform.SetParent(listGroup);
            curListNr++;
        }
        else
        {
            if (endless)
            {
                // Endless mode wraps back to the first list, so the next call loads list 1.
                curListNr = 0;
                Destroy(curList.gameObject);
                curList = Instantiate(listOfLists[curListNr], transform.position, Quaternion.identity);
                curList.transform.SetParent(listGroup);
                curListNr++;
                return;
            }

            // Non-endless runs end once every list has been used.
            gameConfig.PlayerDied();
        }
    }

    public PowerupClass GetWeaponPowerup()
    {
        // Every entry is handed out once, then the order is shuffled for the next round.
        if (curWeaponPowerup >= weaponsPowerupOrder.Count)
        {
            ShufflePowerups();
            curWeaponPowerup = 0;

        }

        // E.g. with 3 entries, the calls return indices 0, 1 and 2 of this order; the fourth call
        // reshuffles and returns the new index 0.
        return weaponsPowerupOrder[curWeaponPowerup++];
    }

    void ShufflePowerups()
    {
        for (var i = 0; i < weaponsPowerupOrder.Count; i++)
        {
            PowerupClass tmp = weaponsPowerupOrder[i];
            // Same Fisher–Yates pass as in the layout lists; r ranges over [i, Count-1].
            int r = Random.Range(i, weaponsPowerupOrder.Count);
            weaponsPowerupOrder[i] = weaponsPowerupOrder[r];
            weaponsPowerupOrder[r] = tmp;
        }
    }

    public int GetFirewall()
    {
        if(endless){
            return curFirewall;
        }

        // Outside endless mode this returns -1, whatever curFirewall holds.
        return -1;
    }

    public void BreachFirewall()
    {
        curFirewall++;
    }
}
