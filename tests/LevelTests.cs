/*
 * Plays the game scene through the Play helper and checks bosses, code tiles, score, pause and
 * restart, file pickups, hit effects and enemy movement. Results are read from the singletons
 * GameConfig, LevelManager, SoundScript and EffectsCamera, and from the Explosions pool, where
 * spawned effects are found by name prefix. Several tests first stream layouts forward with
 * StreamTo, then trigger a spawner directly with Activate instead of waiting for its zone. Waits
 * use Play.Until with a time limit, and fixed Play.Seconds steps land inside an animation at known
 * points. Hits are either fired from the ship or called directly through GetHit.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Bosses, code tiles, score, pause, file pickups, effects and movement behaviours, and the rules they rest on, played on the example's scene.</summary>
public class LevelTests
{
    static GameConfig Gc => GameConfig.instance;
    static LevelManager Lm => LevelManager.instance;
    static Transform PlayerT => GameConfig.instance.player.transform;
    static AudioClip LastSound => SoundScript.instance.source.lastPlayed;
    /// <summary>
    /// The Explosions pool's children are where Spawned looks for effects by the start of their
    /// names. The root itself is included in GetComponentsInChildren.
    /// </summary>
    static Transform Effects => PoolManager.Pools["Explosions"].transform;
    static bool Spawned(string effect) => Effects.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith(effect));
    /// <summary>
    /// The default tolerance of 0.05 covers animated values that are sampled mid-frame.
    /// </summary>
    static void Near(float expected, float actual, float tolerance = 0.05f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    /// <summary>Asks the LevelManager for layouts (at the spawn point) until the named one is there.</summary>
    static NormalLayout StreamTo(string layout)
    {
        while (!Lm.curLayout.name.StartsWith(layout)) Lm.SpawnLayout(true);
        // The named layout must come up in the stream, because the loop has no other exit.
        return (NormalLayout)Lm.curLayout;
    }

    /// <summary>What a spawner's trigger zone does; returns the spawner's first enemy.</summary>
    static EnemyClass Activate(EnemyType type)
    {
        // The scene needs a spawner of that type. Only the first enemy it spawned is returned, and
        // callers that need more read EnemySpawned themselves.
        EnemySpawner spawner = Play.Find<EnemySpawner>(s => s.enemyToSpawn == type);
        spawner.Activate();
        return spawner.EnemySpawned[0];
    }

    /// <summary>The grid tiles of the first layout (not the code segment's characters).</summary>
    static CodeTile[] IntroTiles() => Play.Find<NormalLayout>(l => l.name.StartsWith("Intro"))
        .GetComponentsInChildren<CodeTile>().Where(t => t.gameObject.tag == "codeObject").ToArray();

    /// <summary>Whether no other tile lies below this one in its column.</summary>
    static bool Lowest(CodeTile t, CodeTile[] all) => t && !all.Any(o => o && o != t
        && Mathf.Abs(o.transform.position.x - t.transform.position.x) < 0.5f && o.transform.position.y < t.transform.position.y);

    /// <summary>
    /// The button is held for one frame and released for one, which gives a single press.
    /// </summary>
    static void FireOnce()
    {
        Input.SetMouseButton(0, true);
        Play.Frames(1);
        Input.SetMouseButton(0, false);
        Play.Frames(1);
    }

    /// <summary>The level streamed on to the arrow boss, its spawner triggered, the boss ready to take hits.</summary>
    static BossArrow ArrowBoss()
    {
        // The boss is returned only once it is active, within two seconds, so hits on it count.
        Play.Game();
        StreamTo("Arrow boss");
        var boss = (BossArrow)Activate(EnemyType.ArrowBoss);
        Play.Until(() => boss.active, 2);
        return boss;
    }

    /// <summary>
    /// The hits add up to the boss's HP of 20, and the bar is 24 wide at full health. After 10
    /// damage, 24 × 10/20 = 12. After 6 more, 24 × 4/20 = 4.8, which is below 30%, so the bar
    /// blinks. The last 4 kill the boss. Its value is read before that hit because the object is
    /// gone afterwards.
    /// </summary>
    [Fact]
    public void BossesFightAndDie()
    {
        BossArrow boss = ArrowBoss();
        Transform bar = Gc.curGUI.bossCounter;
        SpriteRenderer barSprite = bar.GetComponent<SpriteRenderer>();
        Play.Seconds(0.6f);
        Assert.True(bar.gameObject.activeSelf);
        Near(24, bar.localScale.x);
        Assert.Same(Gc.BossMusic[0], Gc.music.clip);

        boss.GetHit(10);
        Play.Seconds(0.7f);
        Near(12, bar.localScale.x);
        Near(1, barSprite.color.a);
        boss.GetHit(6);
        Play.Seconds(0.3f);
        Near(4.8f, bar.localScale.x);
        Assert.True(barSprite.color.a < 0.9f, "the bar blinks under 30%");
        Assert.NotEmpty(Object.FindObjectsOfType<EnemyArrowBullet>());

        int value = boss.value;
        boss.GetHit(4);
        Play.Frames(1);
        Assert.True(boss == null);
        Assert.Empty(Object.FindObjectsOfType<EnemyArrowBullet>());
        Assert.False(bar.gameObject.activeSelf);
        Assert.StartsWith("Outpost", Lm.curLayout.name);
        Assert.True(Spawned("Explosion big"));
        Assert.Contains(Object.FindObjectsOfType<ScorePointSpawn>(), p => p.value == value);
        Assert.True(EffectsCamera.instance.glitchEffect.enabled);
        Near(0.7f, EffectsCamera.instance.glitchEffect.SettingsTearing.Intensity);
        Assert.Same(Gc.BossSFX[0], LastSound);
    }

    /// <summary>
    /// The first boss dies from its own HP, which brings in the end boss. Its spawner lists the
    /// boss first, then the circle and the reversed circle. After 1 s the circles must have turned
    /// in opposite directions. The boss's death must deactivate every pooled bullet and ghost,
    /// pause the game and show the finished text without a restart button.
    /// </summary>
    [Fact]
    public void EndBoss_CirclesSpinAndDie_RingFollowsIt_DeathClearsBulletsAndShowsTheEnding()
    {
        BossArrow first = ArrowBoss();
        first.GetHit(first.HP);
        Play.Until(() => Lm.curLayout.name.StartsWith("End boss"), 2); // streamed in after the next list's first layout
        EnemySpawner spawner = Lm.curLayout.GetComponentInChildren<EnemySpawner>();
        spawner.Activate();
        var boss = (BossEnd)spawner.EnemySpawned[0];
        EnemyClass circle = spawner.EnemySpawned[1], reversed = spawner.EnemySpawned[2];
        Transform ring = boss.GetComponentInChildren<BossEndCircle>().transform;
        Play.Seconds(1);
        Assert.InRange(circle.transform.localEulerAngles.z, 30, 60);
        Assert.InRange(reversed.transform.localEulerAngles.z, 300, 335);
        Assert.True(Vector3.Distance(ring.position, boss.transform.position) < 0.2f, "the ring follows the boss");
        Assert.True(Gc.curGUI.bossCounter.gameObject.activeSelf);
        Assert.Same(Gc.BossMusic[1], Gc.music.clip);

        circle.GetHit(8);
        Play.Frames(1);
        Assert.True(circle == null);
        Assert.True(Spawned("Explosion big"));

        EnemyBullet[] bullets = null;
        // The bullets are taken at the moment they first exist, so the check after the boss's
        // death covers exactly those.
        Play.Until(() => (bullets = UbhObjectPool.Instance.GetComponentsInChildren<EnemyBullet>()).Any(), 3);
        EnemyGhostBullet[] ghosts = Object.FindObjectsOfType<EnemyGhostBullet>();
        Assert.NotEmpty(ghosts);
        boss.GetHit(30);
        Assert.All(bullets, b => Assert.False(b.gameObject.activeSelf));
        Assert.All(ghosts, g => Assert.False(g.active));
        Assert.True(Gc.gamePaused);
        Assert.False(Gc.curGUI.bossCounter.gameObject.activeSelf);
        Play.Seconds(1);
        ScoreMenu menu = Gc.curGUI.scoreMenu;
        Assert.True(menu.gameObject.activeSelf && menu.FinishedText.activeSelf);
        Assert.False(menu.RestartButton.activeSelf);
    }

    /// <summary>
    /// The bar's width follows the fraction: 0.3 × 24 = 7.2. At exactly 30% the alpha stays at 1.
    /// At 0.29 it blinks. Dropping to 0.2 halfway through must not start a second loop, so the
    /// alpha keeps rising. ShowBossCounter must stop the blinking, leaving the alpha at 1 in both
    /// later samples.
    /// </summary>
    [Fact]
    public void BossCounter_BlinksOnlyBelow30Percent_InOneLoop_UntilTheNextBoss()
    {
        Play.Game();
        IngameGUI gui = Gc.curGUI;
        SpriteRenderer bar = gui.bossCounter.GetComponent<SpriteRenderer>();
        gui.ShowBossCounter();
        Play.Seconds(1.6f);
        gui.AdjustBossCounter(0.3f);
        Play.Seconds(1);
        Near(7.2f, gui.bossCounter.localScale.x);
        Near(1, bar.color.a);

        gui.AdjustBossCounter(0.29f);
        Play.Seconds(0.9f); // faded out, now fading back in
        float alpha = bar.color.a;
        Assert.True(alpha < 0.9f);
        gui.AdjustBossCounter(0.2f); // a second loop would fade out again from here
        Play.Seconds(0.15f);
        Assert.True(bar.color.a > alpha, "only one blink loop");

        gui.ShowBossCounter();
        Play.Seconds(1);
        Near(1, bar.color.a);
        Play.Seconds(0.3f);
        Near(1, bar.color.a);
    }

    /// <summary>
    /// Code tiles start invisible and must be fully shown 0.6 s after every tile is active. The
    /// targets are the lowest tiles of their columns. One shot removes a code tile for 1 point. A
    /// shot at a white block lowers its hp and gives its white neighbours the same hp. Flying into
    /// a red tile must give the player-hit sound and deactivate the tile.
    /// </summary>
    [Fact]
    public void CodeTilesSpreadFadeInBreakAndHurt()
    {
        Play.Game();
        CodeTile[] tiles = IntroTiles();
        CodeTile[] red = tiles.Where(t => t.colorType == ColorType.Red).ToArray();
        CodeTile[] white = tiles.Where(t => !t.isCode && t.colorType == ColorType.White).ToArray();
        Assert.True(red.Length >= 2 && white.Length >= 2, "the game area turned tiles red and white");
        Assert.All(red, t => Assert.Equal(ColorManager.instance.enemyColor, t.spriteRenderer.color));
        Assert.All(white, t => Assert.Equal(ColorManager.instance.playerColor, t.spriteRenderer.color));
        CodeTile[] code = tiles.Where(t => t.isCode).ToArray();
        Assert.NotEmpty(code);
        Assert.All(code, t => Near(0, t.spriteRenderer.color.a));
        Play.Until(() => tiles.All(t => t.active), 3);
        Play.Seconds(0.6f);
        Assert.All(code, t => Near(1, t.spriteRenderer.color.a));

        // One bullet at a code tile with nothing below it: deleted, +1.
        CodeTile target = code.First(t => Lowest(t, tiles));
        Play.SteerTo(target.transform.position.x);
        FireOnce();
        Play.Until(() => target == null, 2);
        Assert.Equal(1, Gc.score);

        // One bullet at a white block: the hit reaches its white neighbours; the block stays where it is.
        CodeTile block = white.First(t => Lowest(t, tiles));
        Vector3 at = block.transform.position;
        Play.SteerTo(at.x);
        FireOnce();
        Play.Seconds(1);
        Assert.True(block.hp < 99);
        Assert.All(block.neighborBlocks.Where(n => n && !n.isCode), n => Assert.Equal(block.hp, n.hp));
        Vector3 blockNow = block.transform.position;

        // Flying into a red tile hurts the ship; the tile goes. The ship first waits aside until the intro's arrows,
        // whose path crosses its way, are through.
        CodeTile hurts = red.First(t => Lowest(t, tiles));
        // The arrows are taken from the spawner before the ship moves, so the wait can check that
        // each one was returned to the Enemies pool.
        EnemyClass[] arrows = Play.Find<EnemySpawner>(s => s.enemyToSpawn == EnemyType.Arrow1).EnemySpawned.ToArray();
        Play.SteerTo(4);
        Play.Until(() => arrows.All(a => !PoolManager.Pools["Enemies"].IsSpawned(a.transform)), 5);
        Play.SteerTo(hurts.transform.position.x);
        // A held vertical mouse axis keeps the ship moving up. The game's time scale dropping
        // below 1 is taken as the sign that the ship was hit.
        Input.SetAxis("mouse y", 5);
        Play.Until(() => Time.timeScale < 1, 8);
        Assert.Same(SoundScript.instance.playerHit, LastSound);
        Assert.False(hurts.active);

        // The code segment's text became one tile per character.
        BuildCodeSegment segment = Play.Find<BuildCodeSegment>();
        // Each tile's name past its first six characters is its character. Joined in child order,
        // including inactive tiles, they must equal the segment text with slashes and spaces
        // removed.
        string chars = string.Concat(segment.GetComponentsInChildren<CodeTile>(true).Select(t => t.name.Substring(6)));
        Assert.Equal(segment.GetComponent<TextMesh>().text.Replace("/", "").Replace(" ", ""), chars);
        Assert.Equal(at, blockNow); // the white block hit above stayed where it was
    }

    /// <summary>
    /// The tiles are sorted by y and then x, so each row of five runs left to right. With a budget
    /// of 3, t0 turns red and so do three more: t1, t2 and t5. t3 and t6 stay code, so the budget
    /// is counted across both branches. If each branch had its own budget of 3, t3 and t6 would
    /// have turned red as well.
    /// </summary>
    [Fact]
    public void CodeTile_RedSpreadSharesItsBudget_AndANonCodeNeighbourEndsIt()
    {
        Play.Game();
        Play.Until(() => Lm.curLayout.name.StartsWith("Torrets"), 1); // its tiles are plain code until the game area reaches them
        CodeTile[] t = Lm.curLayout.GetComponentsInChildren<CodeTile>()
            .OrderBy(c => c.transform.position.y).ThenBy(c => c.transform.position.x).ToArray();
        Assert.Equal(10, t.Length);
        Assert.All(t, c => Assert.True(c.isCode));
        // Rows a = t[0..4], b = t[5..9]; a0's neighbours: a1 then b0; a chain a1 - a2 - a3; b0 - b1.
        t[0].neighborCodes.AddRange(new[] { t[1], t[5] });
        t[1].neighborCodes.Add(t[2]);
        t[2].neighborCodes.Add(t[3]);
        t[5].neighborCodes.Add(t[6]);
        t[0].CheckTurnToRed(3);
        bool[] isRed = t.Select(c => c.colorType == ColorType.Red).ToArray();
        Assert.Equal(new[] { true, true, true, false, false, true, false, false, false, false }, isRed);

        // t9's first neighbour, t8, has been made white. t9 still turns red, but t4 stays code
        // although budget remains, because the non-code neighbour ended the spread.
        t[9].neighborCodes.AddRange(new[] { t[8], t[4] });
        t[8].TurnToWhite();
        t[9].CheckTurnToRed(3);
        Assert.Equal(ColorType.Red, t[9].colorType);
        Assert.True(t[4].isCode);
    }

    /// <summary>
    /// The third argument to GetHit is the hit's number. Two calls with 7 and then 8 take hp from
    /// 99 to 98, to 98 again, then to 97, and the white neighbour shows the same hp. Once that
    /// neighbour is deleted, a hit of 97 breaks the block. That gives the square explosion, a point
    /// worth 2 and the explode sound, and the object is gone half a second later.
    /// </summary>
    [Fact]
    public void CodeTile_WhiteBlockTakesEachHitOnce_AndBreaksNextToADestroyedNeighbour()
    {
        Play.Game();
        CodeTile[] tiles = IntroTiles();
        Play.Until(() => tiles.All(t => t.active), 3);
        CodeTile w = tiles.First(t => !t.isCode && t.colorType == ColorType.White && t.neighborBlocks.Any(n => !n.isCode));
        CodeTile v = w.neighborBlocks.First(n => !n.isCode);
        w.GetHit(1, 7, 0, true);
        w.GetHit(1, 7, 0, true);
        Near(98, w.hp); // its neighbour passed the same hit back: still counted once
        Near(98, v.hp);
        Assert.Same(SoundScript.instance.blockHit, LastSound);
        Assert.True(Spawned("Code explosion"));
        w.GetHit(1, 8, 0, true);
        Near(97, w.hp);

        v.Delete(); // as the player's hit explosion deletes a tile
        Play.Frames(1);
        w.GetHit(97, 9, 0, true);
        Assert.False(w.active);
        Assert.True(Spawned("Square explosion"));
        Assert.Contains(Effects.GetComponentsInChildren<ScorePointSpawn>(), p => p.value == 2);
        Assert.Same(SoundScript.instance.blockExplode, LastSound);
        Play.Seconds(0.5f);
        Assert.True(w == null);
    }

    /// <summary>
    /// The score point and its number start at x -5. After 0.5 s the number has risen 2 units to y
    /// 3. The point must add exactly its value of 20. The score box must grow past 1.1 and settle
    /// back to 1 by 0.4 s. The drop point near the ship adds 1, giving 21, which the menu shows as
    /// both score and highscore.
    /// </summary>
    [Fact]
    public void PointsAddToTheScore_AndTheScoreMenuShowsIt()
    {
        Play.Game();
        Transform box = Gc.curGUI.scoreBox;
        SpawnManager.instance.DoScorePointSpawn(new Vector3(-5, 0, 0), 20);
        SpawnManager.instance.DoScoreDisplay(new Vector3(-5, 1, 0), 20);
        ScoreDisplay text = Effects.GetComponentInChildren<ScoreDisplay>();
        Assert.Equal("20", text.text.text);
        Play.Seconds(0.5f);
        Near(3, text.transform.position.y);
        Play.Until(() => Gc.score > 0, 2);
        Assert.Equal(20, Gc.score);
        Assert.Equal("20", Gc.curGUI.scoreText.text);
        Play.Seconds(0.1f);
        Assert.True(box.localScale.x > 1.1f, "the score box punches");
        Play.Seconds(0.3f);
        Near(1, box.localScale.x);

        // A glitch point dropped near the ship homes in and counts once.
        SpawnManager.instance.DoDropPoint(PlayerT.position + new Vector3(2, 0.5f, 0));
        Play.Seconds(1);
        Assert.Equal(21, Gc.score);
        Assert.Same(SoundScript.instance.glitchpointPickup, LastSound);

        Gc.player.GetHitByProjectile(); // no weapon left: the run ends
        Play.Seconds(1);
        ScoreMenu menu = Gc.curGUI.scoreMenu;
        Assert.True(menu.gameObject.activeSelf && menu.RestartButton.activeSelf);
        Assert.Equal("21", menu.scoreText.text);
        Assert.Equal("21", menu.highscoreText.text);
        Assert.Equal(21, PlayerPrefs.GetInt("highscore"));
    }

    /// <summary>
    /// The endless score of 10 is shown as 20, but the stored highscore of 15 stays. It is compared
    /// with the raw 10, not the doubled 20 on screen. The score text is trimmed before the check,
    /// and the menu offers a restart without the finished text.
    /// </summary>
    [Fact]
    public void ScoreMenu_EndlessShowsTheScoreDoubled_ButKeepsTheHighscoreOfTheRawScore()
    {
        Play.Game(endless: true);
        PlayerPrefs.SetInt("highscore", 15); // stored by an earlier run
        Gc.SetScore(10);
        Gc.player.GetHitByProjectile();
        Play.Seconds(1);
        ScoreMenu menu = Gc.curGUI.scoreMenu;
        Assert.Equal("Score(x2)", menu.scoreDescrText.text);
        Assert.Equal("20", menu.scoreText.text.Trim());
        Assert.Equal("15", menu.highscoreText.text);
        Assert.Equal(15, PlayerPrefs.GetInt("highscore"));
        Assert.True(menu.RestartButton.activeSelf);
        Assert.False(menu.FinishedText.activeSelf);
    }

    /// <summary>
    /// The wait until the blocker has left its spawn point makes sure it is moving before the
    /// pause. The steering input held during the pause must not move the ship. The restart comes
    /// only after the mover passed y 30. It must destroy the old GameConfig, keep endless mode,
    /// reset the score and leave one Intro layout at the spawn point with no active enemies.
    /// </summary>
    [Fact]
    public void PauseStopsTheRun_ResumeContinues_RestartGivesAFreshRunInTheSameMode()
    {
        Play.Game(endless: true);
        Play.Seconds(0.5f);
        EnemyClass blocker = Play.Find<EnemyBlocker>();
        Vector3 spawned = blocker.transform.position;
        Play.Until(() => blocker.transform.position != spawned, 4);

        Input.SetAxis("mouse x", 5); // steering when the pause comes
        Play.Click(Play.Find<PauseButton>().gameObject);
        Assert.True(Gc.gamePaused && Gc.curGUI.pauseMenu.activeSelf);
        float mover = Gc.Mover.transform.position.y;
        Vector3 enemy = blocker.transform.position;
        Vector3 ship = PlayerT.position;
        Play.Seconds(1);
        Input.SetAxis("mouse x", 0);
        Assert.Equal(mover, Gc.Mover.transform.position.y);
        Assert.Equal(enemy, blocker.transform.position);
        Assert.Equal(ship, PlayerT.position); // the ship stops and ignores the mouse

        Play.Click(Play.Find<ResumeButton>().gameObject);
        Assert.False(Gc.gamePaused || Gc.curGUI.pauseMenu.activeSelf);
        Play.Seconds(0.5f);
        Assert.True(Gc.Mover.transform.position.y > mover);
        Assert.NotEqual(enemy, blocker.transform.position);
        Assert.NotEqual(ship, PlayerT.position);

        // Restart once the level has moved on: the old module's zones must not reach the new one.
        GlobalConfig.instance.cheat = true;
        Play.Until(() => Gc.Mover.transform.position.y > 30, 12);
        GameConfig old = Gc;
        Gc.SetScore(5);
        Play.Click(Play.Find<PauseButton>().gameObject);
        Play.Click(Play.Find<RestartGameButton>().gameObject);
        Assert.True(old == null);
        Assert.True(Lm.endless);
        Assert.Equal(0, Gc.score);
        Assert.True(Gc.gamePaused && Play.Find<Tutorial>().gameObject.activeSelf);
        Play.Frames(5);
        // Assert.Single fails if a layout from before the restart is still in the scene, besides
        // checking the position.
        Assert.Equal(Gc.layoutSpawnPos.position, Assert.Single(Object.FindObjectsOfType<LayoutClass>()).transform.position);
        Assert.StartsWith("Intro", Lm.curLayout.name);
        Assert.DoesNotContain(EnemyManager.instance.curEnemiesInGame, e => e.active);
    }

    /// <summary>
    /// Whichever file appears first is used, and its number picks the state entry, the PlayerPrefs
    /// key and the desktop object to check. The rescued window must still be up at 1.4 s and gone
    /// by 1.6 s.
    /// </summary>
    [Fact]
    public void FilePowerupRescuesItsFile()
    {
        Play.Game();
        GlobalConfig.instance.cheat = true; // nothing on the way ends the run
        FilePowerup file = null;
        Play.Until(() => (file = Object.FindObjectOfType<FilePowerup>()) != null, 2);
        int nr = file.fileNr;
        Play.FlyInto(file, 15);
        Assert.Equal(1, DesktopConfig.instance.fileState[nr]);
        Assert.Equal(1, PlayerPrefs.GetInt("file" + nr));
        Assert.True(DesktopConfig.instance.rescuedFiles[nr].activeSelf);
        Assert.Same(SoundScript.instance.filePickup, LastSound);
        Assert.True(Spawned("File effect"));
        GameObject window = Gc.curGUI.rescuedWindow;
        Play.Seconds(1.4f);
        Assert.True(window.activeSelf);
        Play.Seconds(0.2f);
        Assert.False(window.activeSelf);
    }

    /// <summary>
    /// The camera's local position before the hit is the rest position. The hit must move the
    /// camera away from it, set the glitch tearing to 0.25 and play the hit sound. A second later
    /// the camera is back at rest and the glitch is off.
    /// </summary>
    [Fact]
    public void PlayerHitGlitchesShakesSoundsAndExplodes()
    {
        Play.Game();
        Transform cam = Gc.gameCamera.transform;
        Vector3 rest = cam.localPosition;
        Play.Until(() => Time.timeScale < 1, 12); // played on until something hits the ship
        Assert.True(EffectsCamera.instance.glitchEffect.enabled);
        Near(0.25f, EffectsCamera.instance.glitchEffect.SettingsTearing.Intensity);
        Assert.NotEqual(rest, cam.localPosition);
        Assert.Same(SoundScript.instance.playerHit, LastSound);
        Assert.True(Spawned("Player hit explosion"));
        Play.Seconds(1);
        Assert.Equal(rest, cam.localPosition);
        Assert.False(EffectsCamera.instance.glitchEffect.enabled);
    }

    /// <summary>
    /// The explosion is centred at x 3 and the tiles' mean height. Tiles at x 0 or more must be
    /// deleted and those at x -2 or less must remain. Tiles between the two are not checked. Two
    /// bullets 2 units below the centre, at x 5 and x -6, check the same reach for enemy bullets.
    /// </summary>
    [Fact]
    public void PlayerHitExplosion_DeletesCodeTilesAndEnemyBulletsInsideIt()
    {
        Play.Game();
        CodeTile[] tiles = IntroTiles();
        CodeTile[] outside = tiles.Where(t => t.transform.position.x <= -2).ToArray();
        CodeTile[] inside = tiles.Where(t => t.transform.position.x >= 0).ToArray();
        GameObject prefab = Play.Find<BasicEnemy>().shotControl[0]._ShotList[0]._BulletPrefab;
        float y = tiles.Average(t => t.transform.position.y);
        GameObject hit = UbhObjectPool.Instance.GetBullet(prefab, new Vector3(5, y - 2, 0));
        GameObject missed = UbhObjectPool.Instance.GetBullet(prefab, new Vector3(-6, y - 2, 0));
        SpawnManager.instance.DoPlayerHitExplosion(new Vector3(3, y, -5));
        Play.Frames(2);
        Assert.All(outside, t => Assert.True(t != null));
        Assert.All(inside, t => Assert.True(t == null));
        Assert.False(hit.activeSelf);
        Assert.True(missed.activeSelf);
    }

    /// <summary>
    /// The follower starts right of x 5 and must end within 0.3 of the ship's x. The wanderer has
    /// no path, so it must keep its spawn position while it turns. Half a second at 90 degrees a
    /// second clockwise gives 360 − 45 = 315.
    /// </summary>
    [Fact]
    public void EnemiesFollowThePlayerAndRotate_WithoutAPathTheyStay()
    {
        Play.Game();
        StreamTo("Ghosts and rotators");
        EnemyClass follower = Activate(EnemyType.Arrow2);
        EnemyClass wanderer = Activate(EnemyType.Arrow3);
        Vector3 spawned = wanderer.transform.position;
        Assert.True(follower.transform.position.x > 5);
        Play.Seconds(0.5f);
        Near(315, wanderer.transform.eulerAngles.z, 2); // 90 degrees a second, clockwise
        Play.Seconds(3);
        Near(PlayerT.position.x, follower.transform.position.x, 0.3f);
        Assert.Equal(spawned, wanderer.transform.position);
    }

    /// <summary>
    /// The wander target is first moved 3 units off the enemy's centre. The move's end point must
    /// keep 2 units from each side border, with y 25 above the lower border. The wait counts from
    /// when the enemy became active.
    /// </summary>
    [Fact]
    public void RandomMovement_KeepsTheWanderTargetInsideTheBorders()
    {
        Play.Game();
        StreamTo("Ghosts and rotators");
        EnemyClass wanderer = Play.Find<EnemySpawner>(s => s.enemyToSpawn == EnemyType.Arrow3).EnemySpawned[0];
        Transform wander = wanderer.GetComponentInChildren<RandomMovement>().transform;
        wander.localPosition = new Vector3(0, 3, 0); // off the enemy's centre
        Play.Until(() => wanderer.active, 8); // its spawner reached the screen: the first move starts
        Vector3 low = Gc.borders[0].position, high = Gc.borders[1].position;
        float start = Time.time;
        Play.Until(() => Time.time - start > 5.02f, 15); // the 5 s move (scaled time) has ended
        // The move's end, in the enemy's frame as it was when the move began (not yet rotated).
        Vector3 target = wanderer.transform.position + wander.localPosition;
        Assert.InRange(target.x, low.x + 2, high.x - 2);
        Near(low.y + 25, target.y, 0.5f); // 25 above the lower border, 5 below the upper
    }

    /// <summary>
    /// After half a second of steering right and a 0.3 s wait, the ship must be more than 1 unit
    /// right. The weapon place must match its local x and y within 0.05.
    /// </summary>
    [Fact]
    public void WeaponPlaceFollowsTheShip()
    {
        Play.Game();
        Transform place = Gc.player.weaponPlace;
        Play.Seconds(0.5f); // the ship takes input half a second after the module starts
        Input.SetAxis("mouse x", 5);
        Play.Seconds(0.5f);
        Input.SetAxis("mouse x", 0);
        Play.Seconds(0.3f);
        Assert.True(PlayerT.localPosition.x > 1);
        Near(PlayerT.localPosition.x, place.localPosition.x);
        Near(PlayerT.localPosition.y, place.localPosition.y);
    }

    /// <summary>
    /// The path is shifted so its first point lies on the enemy. The second point keeps its offset
    /// of (2, 0, 0) from the first. The returned array must equal the list passed in, which shows
    /// the list itself was rewritten.
    /// </summary>
    [Fact]
    public void GetWaypoints_ShiftsThePathInPlaceToStartAtTheEnemy()
    {
        Play.Game();
        EnemyClass arrow = Play.Find<BasicEnemy>();
        Vector3 at = arrow.transform.position;
        var wps = new List<Vector3> { new Vector3(1, 1, 0), new Vector3(3, 1, 0) };
        Vector3[] path = arrow.GetWaypoints(wps);
        Assert.Equal(new[] { at, at + new Vector3(2, 0, 0) }, path);
        Assert.Equal(path, wps);
    }
}
