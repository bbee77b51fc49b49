using System.Collections.Generic;
using System.Linq;
using InControl;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The game module from the tutorial to enemy combat, each started from scene 0 as a user starts it, then the rules it rests on.
/// </summary>
public class GameTests
{
    static GameConfig Gc => GameConfig.instance;
    static Player Ship => GameConfig.instance.player;
    static Vector3 ShipAt => GameConfig.instance.player.transform.position;
    static LevelManager Level => LevelManager.instance;
    static SpawnPool EnemyPool => PoolManager.Pools["Enemies"];
    static bool ScoreMenuShown => GameConfig.instance.curGUI.scoreMenu.gameObject.activeSelf;
    static AudioClip LastSound => SoundScript.instance.source.lastPlayed;
    static Bullet[] Shots => UbhObjectPool.Instance.GetComponentsInChildren<Bullet>();
    static EnemySpawner SpawnerOf(EnemyType type) => Play.Find<EnemySpawner>(s => s.enemyToSpawn == type);
    static bool InPool(EnemyClass e) => !EnemyPool.IsSpawned(e.transform);
    static void Cheat() => GlobalConfig.instance.cheat = true; // the scene's own option: hits cost nothing, the run goes on

    /// <summary>Scene 0 with the given input device set, the game started from its icon and the tutorial closed.</summary>
    static InputDevice StartWith(ControlDevice device)
    {
        Play.Desktop();
        var pad = new InputDevice();
        InputManager.Devices.Add(pad);
        DeviceManager.instance.controlDevice = device;
        Play.DoubleClick(Play.Find<GlitchskierIcon>(i => !i.endless).gameObject);
        Play.Frames(2);
        Play.Click(Play.Find<CloseTutorialButton>().gameObject);
        WaitUntilShipReady();
        return pad;
    }

    /// <summary>A run with the first three layouts out and every spawner woken: one enemy of each class.</summary>
    static List<EnemyClass> OneEnemyOfEachClass()
    {
        Play.Game();
        Cheat();
        Play.Until(() => Level.curLayout.name.StartsWith("Torrets"), 1);
        Level.SpawnLayout(false);
        foreach (EnemySpawner s in Object.FindObjectsOfType<EnemySpawner>()) s.Activate();
        return EnemyManager.instance.curEnemiesInGame.GroupBy(e => e.GetType()).Select(g => g.First()).ToList();
    }

    /// <summary>An enemy bullet from the pool, put in the ship's way for the next frame's physics step; returns it after that frame.</summary>
    static GameObject EnemyBulletAtShip()
    {
        GameObject bullet = UbhObjectPool.Instance.GetBullet(Play.Find<BasicEnemy>().shotControl[0]._ShotList[0]._BulletPrefab, ShipAt);
        Play.Frames(1);
        return bullet;
    }

    /// <summary>Puts the object onto the ship for the next frame's physics step, as if the ship had flown into it.</summary>
    static void IntoShip(Component c)
    {
        c.transform.position = ShipAt;
        Play.Frames(1);
    }

    static void WaitUntilShipReady() => Play.Until(() => Ship.GetComponent<PlayerControls>().ready, 1);
    static void ClickPause() => Play.Click(Play.Find<PauseButton>().gameObject);
    static void ClickResume() => Play.Click(Play.Find<ResumeButton>().gameObject);

    // ---- the jobs ----

    [Fact]
    public void TutorialStartsTheRun()
    {
        Play.Desktop();
        Play.DoubleClick(Play.Find<GlitchskierIcon>(i => !i.endless).gameObject);
        Play.Frames(2);
        Tutorial tutorial = Play.Find<Tutorial>();
        Assert.False(tutorial.previousButton.activeSelf);
        Play.Click(tutorial.nextButton);
        Play.Click(tutorial.nextButton);
        Assert.True(tutorial.slides[2].activeSelf && !tutorial.slides[1].activeSelf);
        Assert.False(tutorial.nextButton.activeSelf);
        Play.Click(tutorial.previousButton);
        Assert.True(tutorial.slides[1].activeSelf && !tutorial.slides[2].activeSelf);
        Assert.True(tutorial.nextButton.activeSelf && tutorial.previousButton.activeSelf);
        Play.Seconds(1);
        Assert.Equal(0f, Gc.Mover.transform.position.y); // the level waits for the tutorial

        Play.Click(Play.Find<CloseTutorialButton>().gameObject);
        Play.Seconds(1);
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.False(Gc.gamePaused);
        Assert.Same(Ship.normalSprite, Ship.GetComponent<SpriteRenderer>().sprite); // spawned
        Assert.InRange(Gc.Mover.transform.position.y, 2.5f, 3.5f); // 3 units a second
    }

    [Fact]
    public void LevelStreamsLayoutsListByList()
    {
        Play.Game();
        Cheat();
        float start = Time.time;
        var layouts = new List<LayoutClass> { Level.curLayout };
        Assert.Equal(Gc.layoutSpawnPos.localPosition, layouts[0].transform.position); // the Mover was still at 0
        Transform firstBackground = Object.FindObjectOfType<LayoutBackground>().transform.parent;
        Play.Until(() =>
        {
            if (Level.curLayout != layouts.Last())
            {
                Assert.Equal(layouts.Last().endPosition.position, Level.curLayout.transform.position);
                layouts.Add(Level.curLayout);
            }
            return layouts.Count == 4;
        }, 20);
        // List 1: its first, its two body layouts, its last.
        Assert.Equal(new[] { "Intro", "Torrets and ice", "Ghosts and rotators", "Arrow boss" },
            layouts.Select(l => l.name.Replace("(Clone)", "")));
        Assert.Equal("list 1 music", Gc.music.clip.name);
        Play.Until(() => layouts[0] == null, 20); // removed behind the screen
        Assert.True(firstBackground == null);
        Assert.NotEmpty(Object.FindObjectsOfType<LayoutBackground>());
        Assert.InRange(Level.playerDeathwall.localPosition.y, -35 + (Time.time - start) / 2 - 0.2f, -35 + (Time.time - start) / 2 + 0.2f);
    }

    [Fact]
    public void ShipFollowsTheMouseWithinTheBorders()
    {
        Play.Game();
        WaitUntilShipReady();
        var controls = Ship.GetComponent<PlayerControls>();
        Play.Seconds(3);
        float height = ShipAt.y - Gc.Mover.transform.position.y, y = ShipAt.y;
        Input.SetAxis("mouse x", 20);
        Play.Seconds(1.5f);
        Assert.Equal(Gc.borders[1].position.x, ShipAt.x, 2); // at the right border, not past it
        Assert.Equal(-45f, controls.angle); // tilted by the sideways speed
        Assert.InRange(ShipAt.y - Gc.Mover.transform.position.y, height - 0.2f, height + 0.2f); // carried along by the scroll
        Assert.True(ShipAt.y > y + 4);

        Input.SetAxis("mouse x", 0);
        Input.SetAxis("mouse y", 20);
        Play.Seconds(3);
        Assert.Equal(0f, controls.angle);
        Assert.InRange(ShipAt.y, Gc.borders[1].position.y - 1, Gc.borders[1].position.y);
        controls.onlyHorizontal = true;
        Play.Seconds(1);
        Assert.InRange(ShipAt.y, Gc.fixedYPosition.position.y - 1, Gc.fixedYPosition.position.y + 1);
    }

    [Fact]
    public void FireInputDrivesTheBaseAndTheSlotWeapons()
    {
        Play.Game();
        WaitUntilShipReady();
        Input.SetMouseButton(0, true);
        Play.Frames(1);
        Assert.Equal(2f, Assert.Single(Shots).Damage); // no slot weapon: the base fires its special bullet
        Input.SetMouseButton(0, false);
        Play.Seconds(1);
        Assert.Empty(Shots); // released: no more shots, the last ones left the screen

        Ship.EquipWeapon(Level.weaponsPowerupOrder.Cast<WeaponPowerup>().First(p => p.newWeapon.name == "Spread gun").newWeapon);
        Input.SetMouseButton(0, true);
        Play.Frames(1);
        Assert.Equal(4, Shots.Length); // the base's normal bullet and the spread gun's three
        Assert.All(Shots, b => Assert.Equal(1f, b.Damage));
    }

    [Fact]
    public void WeaponPowerupsComeInShuffledOrderAndFillTwoSlots()
    {
        Play.Game();
        Cheat(); // the ship flies through the intro's tiles to its first pickup
        int[] order = Level.weaponsPowerupOrder.Cast<WeaponPowerup>().Select(p => p.weaponNr).ToArray();
        Assert.Equal(new[] { 1, 2, 3 }, order.OrderBy(n => n));
        WeaponPowerup[] pickups = null;
        Play.Until(() => (pickups = Object.FindObjectsOfType<WeaponPowerup>().OrderBy(p => p.transform.position.y).ToArray()).Length == 3, 8);
        Assert.Equal(order, pickups.Select(p => p.weaponNr)); // handed out in that order, layout after layout

        Play.Until(() => Ship.curWeapons[0] != null, 8); // the ship reaches the first
        Assert.True(pickups[0] == null);
        Assert.Equal(order[0], Ship.curWeapons[0].weaponNr);
        Assert.Null(Ship.curWeapons[1]);
        Assert.Same(SoundScript.instance.weaponPickup[order[0]], LastSound);
        WeaponClass oldest = Ship.curWeapons[0];
        pickups[1].DoPowerup();
        pickups[2].DoPowerup(); // both slots full: the oldest goes
        Assert.Equal(new[] { order[1], order[2] }, Ship.curWeapons.Select(w => w.weaponNr));
        Play.Frames(1);
        Assert.True(oldest == null && pickups[1] == null && pickups[2] == null);
    }

    [Fact]
    public void PlayerHitCostsAWeaponInSlowMotionThenEndsTheRun()
    {
        Play.Game();
        Play.Find<WeaponPowerup>().DoPowerup();
        Vector3 rest = Screenshakes.instance.cam.localPosition;
        EnemyBulletAtShip();
        Assert.Null(Ship.curWeapons[0]);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(EffectsCamera.instance.glitchEffect.enabled);
        Assert.Same(SoundScript.instance.playerHit, LastSound);
        Assert.NotEqual(rest, Screenshakes.instance.cam.localPosition);
        Assert.NotEmpty(Object.FindObjectsOfType<PlayerHitExplosion>());
        Play.Seconds(0.6f); // the hit's explosion, which clears enemy bullets, is over
        Assert.False(EnemyBulletAtShip().activeSelf); // it met the ship: invincible, no effect, though no weapon is left
        Assert.False(ScoreMenuShown);

        Play.Until(() => Time.timeScale == 1, 4); // 1.5 s of game time at half speed
        Assert.False(ScoreMenuShown);
        EnemyBulletAtShip();
        Assert.True(ScoreMenuShown);
        Assert.True(Gc.gamePaused);
        Assert.True(Gc.curGUI.scoreMenu.RestartButton.activeSelf);
    }

    [Fact]
    public void SpawnersTakeEnemiesFromThePoolAndWakeOnTheirZone()
    {
        Play.Game();
        Cheat();
        EnemySpawner arrows = SpawnerOf(EnemyType.Arrow1), ice = null;
        Assert.Equal(2, arrows.EnemySpawned.Count);
        Assert.All(arrows.EnemySpawned, e =>
        {
            Assert.Equal(EnemyManager.instance.Arrows[0].name + "(Clone)", e.name);
            Assert.True(EnemyPool.IsSpawned(e.transform));
            Assert.Equal(arrows.transform.position, e.transform.position);
            Assert.False(e.active);
        });
        Play.Until(() => (ice = Object.FindObjectsOfType<EnemySpawner>().FirstOrDefault(s => s.enemyToSpawn == EnemyType.Ice)) != null, 1);
        Assert.True(SpawnerOf(EnemyType.Blocker1).EnemySpawned.Single().active); // blockers start at once
        EnemyClass iceEnemy = ice.EnemySpawned.Single();

        Play.Until(() => arrows.EnemySpawned.All(e => e.active), 6); // the screen area reaches them
        Assert.InRange(arrows.transform.position.y - Gc.Mover.transform.position.y, 20.4f, 21.6f);
        Play.Seconds(0.5f);
        Assert.True(arrows.EnemySpawned[0].transform.position.y < arrows.transform.position.y); // along its path, no pause needed
        Assert.Equal(ice.transform.position, iceEnemy.transform.position); // the ice waits for the middle area
        Play.Until(() => iceEnemy.transform.position.y < ice.transform.position.y, 12);
        Assert.InRange(ice.transform.position.y - Gc.Mover.transform.position.y, 4f, 6.6f);
    }

    [Fact]
    public void EnemiesLoseHPAndDieWithEffectsBackIntoThePool()
    {
        List<EnemyClass> enemies = OneEnemyOfEachClass().Where(e => !(e is EnemyGhost)).ToList();
        var once = (BasicEnemy)EnemyManager.instance.curEnemiesInGame.First(e => e is BasicEnemy && !enemies.Contains(e));
        once.destroyOnDeath = true; // the option that destroys it instead of pooling it
        once.GetHit(once.HP);
        Assert.DoesNotContain(EnemyManager.instance.curEnemiesInGame, e => ReferenceEquals(e, once));
        Vector3 rest = Screenshakes.instance.cam.localPosition;
        foreach (EnemyClass e in enemies)
        {
            e.GetHit(1);
            Assert.Equal(e.maxHP - 1, e.HP);
            e.GetHit(e.HP);
            Assert.True(InPool(e), e.name);
            Transform[] effects = PoolManager.Pools["Explosions"].GetComponentsInChildren<Transform>();
            Assert.Contains(effects, t => SpawnManager.instance.enemyExplosions.Any(x => t.name == x.name + "(Clone)"));
            Assert.Contains(Object.FindObjectsOfType<ScorePointSpawn>(), p => p.value == e.value);
            Assert.Contains(Object.FindObjectsOfType<ScoreDisplay>(), d => d.text.text == e.value.ToString());
            Assert.Same(SoundScript.instance.enemyExplode, LastSound);
            Assert.NotEqual(rest, Screenshakes.instance.cam.localPosition);
            Play.Seconds(0.8f);
        }
        Transform rotator = enemies.First(e => e is EnemyRotator).transform;
        float pooled = rotator.eulerAngles.z;
        Play.Until(() => Gc.score >= enemies.Sum(e => e.value) + once.value, 5); // their score points reach the box
        Assert.Equal(pooled, rotator.eulerAngles.z); // its spin ended with it
    }

    // ---- the rules the jobs rest on ----

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LevelManager_ListsRunOutEndTheRunOrWrapInEndless(bool endless)
    {
        Play.Game(endless);
        Cheat();
        Play.Until(() => Level.curLayout.name.StartsWith("Torrets"), 1);
        Level.SpawnLayout(false);
        Level.SpawnLayout(false); // the arrow boss closes list 1
        BossArrow boss = Play.Find<BossArrow>();
        SpawnerOf(EnemyType.ArrowBoss).Activate();
        Play.Seconds(1.1f);
        boss.GetHit(boss.HP); // its death brings list 2
        Assert.Equal("Outpost(Clone)", Level.curLayout.name);
        Play.Until(() => Level.curLayout.name == "End boss(Clone)", 2);
        Assert.Equal("list 2 music", Gc.music.clip.name);
        Level.SpawnLayout(true); // as the end boss's death does
        Assert.Equal("Outro(Clone)", Level.curLayout.name);
        Play.Seconds(0.5f); // the screen reaches the outro, the last of the last list
        Assert.Equal(!endless, ScoreMenuShown);
        if (endless)
        {
            Assert.Equal("Intro(Clone)", Level.curLayout.name);
            Play.Frames(2);
            Assert.Equal("list 1 music", Gc.music.clip.name);
        }
    }

    [Fact]
    public void PlayerControls_KeyboardGamepadAndTouchSteer()
    {
        StartWith(ControlDevice.Keyboard);
        Input.SetAxis("Horizontal", -1);
        Play.Seconds(1);
        Assert.Equal(Gc.borders[0].position.x, ShipAt.x, 1);

        StartWith(ControlDevice.Gamepad).LeftStickX.SetValue(1);
        Play.Seconds(1);
        Assert.Equal(Gc.borders[1].position.x, ShipAt.x, 1);

        StartWith(ControlDevice.Touch);
        float x = ShipAt.x;
        Vector3 finger = Camera.main.WorldToScreenPoint(Gc.Mover.transform.position);
        for (int i = 0; i <= 10; i++) // 270 pixels (5 units) to the right
        {
            Input.SetTouches(new Touch { position = finger + new Vector3(27 * i, 0), deltaPosition = new Vector2(27, 0), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
            Play.Frames(1);
        }
        Input.SetTouches();
        Play.Seconds(0.5f);
        Assert.InRange(ShipAt.x, x + 0.5f, x + 5); // smoothed: it trails the finger
    }

    [Fact]
    public void PlayerControls_KeyAndPadFireStartHoldAndStop()
    {
        foreach (ControlDevice device in new[] { ControlDevice.Keyboard, ControlDevice.Gamepad })
        {
            InputDevice pad = StartWith(device);
            void Fire(bool on)
            {
                if (device == ControlDevice.Keyboard) Input.SetButton("FireKeyboard", on);
                else pad.Action1.SetValue(on ? 1 : 0);
            }
            Fire(true);
            Play.Frames(1);
            Assert.Single(Shots); // down: the first shot at once
            Play.Seconds(0.5f);
            Assert.True(Shots.Length >= 3); // held: it keeps firing
            Fire(false);
            Play.Seconds(1);
            Assert.Empty(Shots); // up: it stopped
        }
    }

    [Fact]
    public void Bullets_DamageEnemies()
    {
        Play.Game();
        Cheat();
        Input.SetMouseButton(0, true);
        List<EnemyClass> arrows = SpawnerOf(EnemyType.Arrow1).EnemySpawned;
        Input.SetAxis("mouse x", -4);
        Play.Until(() => ShipAt.x < -4.1f, 3); // under the arrows, right of the code segment's ';'
        Input.SetAxis("mouse x", 0);
        Play.Until(() => arrows[0].HP < arrows[0].maxHP, 6);
        Assert.Equal(arrows[0].maxHP - 2, arrows[0].HP); // one special bullet
        Play.Until(() => arrows.All(InPool), 6);
    }

    [Fact]
    public void Bullets_StopAtHitableParts()
    {
        Play.Game();
        Cheat();
        EnemyClass torret = null;
        Play.Until(() => (torret = Object.FindObjectOfType<EnemyTorret>()) != null, 1);
        Transform armour = torret.GetComponentsInChildren<Transform>().Single(t => t.tag == "hitable");
        Play.Until(() => torret.active && torret.transform.position.y - ShipAt.y < 20, 15); // above the intro's tiles
        Input.SetMouseButton(0, true); // from below, under the turret as it moves
        Play.Until(() =>
        {
            Play.SteerToward(torret.transform.position.x);
            return PoolManager.Pools["Explosions"].GetComponentsInChildren<Transform>()
                .Any(t => t.name.StartsWith("Bullet hit") && Mathf.Abs(t.position.y - armour.position.y) < 1);
        }, 3);
        Play.Seconds(0.5f);
        Assert.Equal(torret.maxHP, torret.HP); // the armour took the shots
    }

    [Fact]
    public void Player_SlotCountSetsBaseBulletAndWarning_NewestDeletedFirst()
    {
        Play.Game();
        WeaponClass[] weapons = Level.weaponsPowerupOrder.Cast<WeaponPowerup>().Select(p => p.newWeapon).ToArray();
        void Check(GameObject bullet, bool warning)
        {
            Assert.Same(bullet, Ship.baseWeaponShot._BulletPrefab);
            Assert.Equal(warning, Ship.redSprite.gameObject.activeSelf);
        }
        Check(Ship.baseBulletSpecial, true);
        Play.Seconds(0.5f);
        float critical = Ship.redSprite.color.a;
        Ship.EquipWeapon(weapons[0]);
        Check(Ship.baseBullet, true);
        Play.Seconds(0.5f);
        Assert.True(Ship.redSprite.color.a < critical / 2); // one slot: the slow warning
        Ship.EquipWeapon(weapons[1]);
        Check(Ship.baseBullet, false);

        Ship.DeleteWeapon();
        Assert.Equal(weapons[0].weaponNr, Ship.curWeapons[0].weaponNr);
        Assert.Null(Ship.curWeapons[1]);
        Check(Ship.baseBullet, true);
        Ship.DeleteWeapon();
        Assert.Null(Ship.curWeapons[0]);
        Check(Ship.baseBulletSpecial, true);
    }

    [Fact]
    public void WeaponPowerup_WithoutWeaponDoesNothing_DuplicateRemovesItself()
    {
        Play.Game();
        Cheat();
        WeaponPowerup empty = Play.Find<WeaponPowerup>();
        empty.newWeapon = null;
        empty.DoPowerup();
        Play.Frames(1);
        Assert.True(empty != null);
        Assert.True(Ship.curWeapons.All(w => w == null));

        WeaponPowerup next = null;
        Play.Until(() => (next = Object.FindObjectsOfType<WeaponPowerup>().FirstOrDefault(p => p != empty)) != null, 2);
        Ship.EquipWeapon(next.newWeapon); // the ship already carries what the next pickup brings
        Play.Until(() => next == null, 10); // gone once it reaches the screen
        Assert.Equal(next.weaponNr, Ship.curWeapons[0].weaponNr);
        Assert.Null(Ship.curWeapons[1]);
    }

    [Fact]
    public void Player_HitByEnemyBodiesAndNonCodeTilesButNotByCode()
    {
        Play.Game();
        Play.Find<WeaponPowerup>().DoPowerup();
        Play.Until(() => Level.curLayout.name.StartsWith("Torrets"), 1);
        EnemyClass blocker = SpawnerOf(EnemyType.Blocker1).EnemySpawned[0];
        IntoShip(Object.FindObjectsOfType<CodeTile>().First(t => t.isCode));
        Assert.True(Ship.curWeapons[0] != null);
        Assert.Equal(1f, Time.timeScale);

        IntoShip(blocker);
        Assert.Null(Ship.curWeapons[0]);
        Assert.Equal(blocker.maxHP - 6, blocker.HP);
        Play.Until(() => Time.timeScale == 1, 4);
        IntoShip(Object.FindObjectsOfType<CodeTile>().First(t => !t.isCode));
        Assert.True(ScoreMenuShown);
    }

    [Fact]
    public void Player_DeathWallRisesAndEndsTheRun()
    {
        Play.Game();
        Input.SetAxis("mouse x", 20); // out to the right edge, clear of the layouts' tiles,
        Input.SetMouseButton(0, true); // firing at what follows the ship
        Play.Until(() => ScoreMenuShown, 45);
        Assert.InRange(ShipAt.y - Level.playerDeathwall.position.y, 4.5f, 6); // the wall's top (+5) reached the ship
    }

    [Fact]
    public void EnemySpawner_ActivateRunsOnceAndSpacesPathDelaysByStep()
    {
        Play.Game();
        EnemySpawner spawner = SpawnerOf(EnemyType.Arrow1);
        List<EnemyClass> arrows = spawner.EnemySpawned;
        float y = spawner.transform.position.y;
        spawner.Activate();
        Play.Seconds(0.45f);
        Assert.True(arrows[0].transform.position.y < y); // delay 0.2 s
        Assert.Equal(y, arrows[1].transform.position.y); // delay 0.2 + step 0.5 s
        Play.Seconds(0.5f);
        Assert.True(arrows[1].transform.position.y < y);

        spawner.Activate(); // a second trigger
        ClickPause();
        Vector3[] at = arrows.Select(a => a.transform.position).ToArray();
        Play.Seconds(0.5f);
        Assert.Equal(at, arrows.Select(a => a.transform.position)); // no second path outside the pause's reach
    }

    [Fact]
    public void Enemies_ShieldDrainsOneHPEvery0_2sUntilTheyLeaveIt()
    {
        List<EnemyClass> enemies = OneEnemyOfEachClass();
        Ship.EquipWeapon(Level.weaponsPowerupOrder.Cast<WeaponPowerup>().First(p => p.newWeapon.name == "Shield").newWeapon);
        Play.Seconds(1); // their paths have started where their spawners are
        foreach (EnemyClass e in enemies)
        {
            for (int i = 0; i < 28; i++) // 0.3 s beside the ship, inside its shield, out for a frame, then 0.15 s in again
            {
                e.transform.position = ShipAt + new Vector3(2, i == 18 ? 20 : 0, 0);
                Play.Frames(1);
            }
            e.transform.position = ShipAt + new Vector3(0, 20, 0); // out of it again
            Play.Seconds(0.5f);
            // Hit at once and after 0.2 s, then at once on coming back, by one loop only; ghosts are invincible after their first.
            Assert.Equal(e.maxHP - (e is EnemyGhost ? 1 : 3), e.HP);
        }
    }

    [Fact]
    public void EnemyGhost_OneHPAHitThenInvisibleForAWhile()
    {
        var ghost = (EnemyGhost)OneEnemyOfEachClass().Single(e => e is EnemyGhost);
        ghost.GetHit(50);
        Assert.Equal(ghost.maxHP - 1, ghost.HP);
        Play.Seconds(0.5f);
        ghost.GetHit(1);
        Assert.Equal(ghost.maxHP - 1, ghost.HP);
        Assert.False(ghost.GetComponent<BoxCollider2D>().enabled);
        Assert.True(ghost.GetComponent<SpriteRenderer>().color.a < 0.1f);
        Play.Seconds(2);
        Assert.True(ghost.GetComponent<BoxCollider2D>().enabled);
        ghost.GetHit(1);
        Play.Seconds(2.5f);
        ghost.GetHit(1);
        Assert.Equal(0f, ghost.HP);
        Play.Seconds(1.2f);
        Assert.True(InPool(ghost));
    }

    [Fact]
    public void Enemies_IgnoreHitsAndHoldFireWhilePaused()
    {
        List<EnemyClass> enemies = OneEnemyOfEachClass();
        EnemyClass arrow = enemies.First(e => e is BasicEnemy);
        Transform iceGun = enemies.First(e => e is EnemyIce).shotControl[0].transform;
        bool IceFired() => Object.FindObjectsOfType<EnemyBullet>().Any(b => Vector3.Distance(b.transform.position, iceGun.position) < 0.5f);
        ClickPause();
        Assert.True(Gc.curGUI.pauseMenu.activeSelf);
        arrow.GetHit(1);
        Assert.Equal(arrow.maxHP, arrow.HP);
        Play.Seconds(0.2f); // shots from before the pause have flown on
        for (int i = 0; i < 100; i++) // longer than the ice's interval, with the ship below it
        {
            Play.Frames(1);
            Assert.False(IceFired());
        }
        ClickResume();
        arrow.GetHit(1);
        Assert.Equal(arrow.maxHP - 1, arrow.HP);
        Play.Until(IceFired, 0.2f);
    }
}
