using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Rules of the level's pieces (red tiles on the ship, objects kept across a scene load, the death wall, the lists and
/// the powerup order, block sprites, living dots), each through the scene's own objects and the scripts' public members.
/// </summary>
public class RuleTests
{
    static Player PlayerOf() => GameConfig.instance.player;

    /// <summary>The code tiles laid out by the level chunk itself (not those of a code segment).</summary>
    static CodeTile[] LayoutTiles() => Object.FindObjectsOfType<CodeTile>()
        .Where(t => t.transform.parent.GetComponent<NormalLayout>() != null).ToArray();

    static CodeTile TileAt(float x, float y) => LayoutTiles()
        .First(t => t.transform.parent.name.StartsWith("Intro") && t.transform.localPosition == new Vector3(x, y, 0));

    [Fact]
    public void RedTileTouchingPlayerIsDeletedAsCode()
    {
        Play.Game();
        Player player = PlayerOf();
        CodeTile first = TileAt(0, 4), second = TileAt(2, 5);
        Play.Until(() => first.active && second.active, 5);

        // Through the player's hit collider: GetHitByCode starts the tile's deletion (the hit's own
        // explosion then removes the tile at once).
        first.TurnToRed();
        first.transform.position = player.transform.position;
        Play.Frames(2);
        Assert.False(first.active);

        // While the player is invincible only the body collision acts: it deletes the red tile as code,
        // which scores 1.
        Play.Seconds(1);
        float score = GameConfig.instance.score;
        second.TurnToRed();
        second.transform.position = player.transform.position;
        Play.Until(() => second == null, 3);
        Assert.Equal(score + 1, GameConfig.instance.score);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsItsObjectAcrossSceneLoad()
    {
        Play.Desktop();
        var keeper = new GameObject("Keeper");
        keeper.AddComponent<DontDestroyOnLoad>();
        GlobalConfig before = GlobalConfig.instance;
        SceneManager.LoadScene(0);
        Play.Frames(1);
        Assert.False(before); // the scene was really rebuilt
        Assert.True(keeper);
        Assert.Contains(keeper.GetComponent<DontDestroyOnLoad>(), Object.FindObjectsOfType<DontDestroyOnLoad>());
    }

    [Fact]
    public void DeathWallFollowsItsCurveInScaledTime()
    {
        Play.Game();
        GlobalConfig.instance.cheat = true; // a hit would end the slow motion
        LevelManager lm = LevelManager.instance;
        float y0 = lm.playerDeathwall.localPosition.y;
        GameConfig.instance.SetTimeScale(0.5f, 0.5f);
        Play.Seconds(2); // 1 s of scaled time
        // The scene's curve is linear, so 1 s more on it adds curve(1) - curve(0).
        float expected = y0 + lm.deathwallCurve.Evaluate(1) - lm.deathwallCurve.Evaluate(0);
        Assert.Equal(expected, lm.playerDeathwall.localPosition.y, 3);
    }

    [Fact]
    public void EndlessListsWrapInOrderAndEveryPowerupComesOnceARound()
    {
        Play.Game(endless: true);
        LevelManager lm = LevelManager.instance;

        // The intro's weapon spawner took the first pickup; a round hands out the shuffled order, each
        // entry once, and the next round all of them again.
        int Nr(PowerupClass p) => ((WeaponPowerup)p).weaponNr;
        List<int> order = lm.weaponsPowerupOrder.Select(Nr).ToList();
        var handed = new List<int> { Object.FindObjectsOfType<WeaponPowerup>().Single().weaponNr };
        for (int i = 1; i < 2 * order.Count; i++) handed.Add(Nr(lm.GetWeaponPowerup()));
        Assert.Equal(order, handed.Take(order.Count));
        Assert.Equal(order.OrderBy(n => n), handed.Skip(order.Count).OrderBy(n => n));

        // List 0 is playing; the next lists are 1, 0, 1, 0, 1.
        int ListNr() => lm.listOfLists.FindIndex(l => l.Loop == lm.curList.Loop);
        Assert.Equal(0, ListNr());
        var lists = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            lm.GetNextList();
            lists.Add(ListNr());
        }
        Assert.Equal(new[] { 1, 0, 1, 0, 1 }, lists);
        Assert.False(GameConfig.instance.gamePaused);
    }

    [Fact]
    public void ListHandsOutFirstBodyFromEntry0LastThenNull()
    {
        Play.Game();
        LevelManager lm = LevelManager.instance;
        LayoutListClass prefab = lm.listOfLists[0];
        LayoutListClass list = Object.Instantiate(prefab);
        // numberOfLayoutsToSpawn counts the first chunk; the last comes on top of it.
        var got = new List<LayoutClass>();
        for (int i = 0; i < prefab.numberOfLayoutsToSpawn + 2; i++) got.Add(list.GetLayout());
        var expected = new List<LayoutClass> { prefab.first };
        expected.AddRange(prefab.ListOfLayouts.Take(prefab.numberOfLayoutsToSpawn - 1));
        expected.Add(prefab.last);
        expected.Add(null);
        Assert.Equal(expected, got);
    }

    [Fact]
    public void BlockTilesAndWhiteTilesUseEveryBlockSprite()
    {
        Play.Game();
        Sprite lastSprite = SpawnManager.instance.blockTiles.Last();
        BlockTile block = Object.FindObjectsOfType<BlockTile>().First();
        for (int i = 0; i < 30; i++) Object.Instantiate(block.gameObject);
        Play.Frames(1);
        Assert.Contains(lastSprite, Object.FindObjectsOfType<BlockTile>().Select(b => b.GetComponent<SpriteRenderer>().sprite));

        CodeTile tile = LayoutTiles().First();
        var seen = new HashSet<Sprite>();
        for (int i = 0; i < 30; i++)
        {
            tile.TurnToWhite();
            seen.Add(tile.spriteRenderer.sprite);
        }
        Assert.Contains(lastSprite, seen);
    }

    [Fact]
    public void LivingDotsStepEitherWay()
    {
        Play.Game();
        LivingDot dot = Object.FindObjectsOfType<LivingDot>().First();
        var dots = new List<(Transform t, Vector3 start)>();
        for (int i = 0; i < 20; i++)
        {
            Transform t = Object.Instantiate(dot.gameObject).transform;
            dots.Add((t, t.position));
        }
        Play.Until(() => dots.Any(d => d.t.position.x > d.start.x + 0.5f || d.t.position.y > d.start.y + 0.5f), 15);
    }
}
