/*
 * Builds scene 0 in code: the desktop with its windows, icons and managers, and the game module
 * that a session instantiates from GlobalConfig.gameModulePrefab. Small helpers make a named child
 * at a local position and add a sprite, collider, body or text, and larger builders for windows,
 * icons, enemies, weapons, layouts and lists are made of them. The static prefabs root is created
 * by BuildDesktop and used by every later builder, so BuildGameModule and its helpers only work
 * once BuildDesktop has set it. Objects are linked by assigning fields right after creation.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using Colorful;

/// <summary>
/// Builds in code what the engine's scene files would hold: scene 0, the desktop, and the game module prefab that
/// GlobalConfig instantiates. Placeholder art only: blank sprites and silent clips. Each scene is built under an
/// inactive root, its fields are set, then the root is activated, as the engine sets serialized fields before Awake.
/// Prefabs are kept under a root that is never activated.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Root for all prefabs, replaced on every BuildDesktop call; before the first call it is null,
    /// and Make would then leave objects at the top level.
    /// </summary>
    static Transform prefabs;

    public static void Register()
    {
        // BuildDesktop is registered as the builder for index 0, the only index registered here.
        Engine.RegisterScene(0, BuildDesktop);
    }

    // ---- building blocks ----

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        // SetParent with false keeps the local transform, so x, y and z become a position relative
        // to parent; a null tag leaves the tag unchanged.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// Sprites and clips carry nothing but a name, which is how the builders tell them apart.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };
    static AudioClip Silent(string name) => new AudioClip { name = name };

    /// <summary>
    /// The sprite takes the object's name, so every renderer's sprite can be told apart by name.
    /// </summary>
    static SpriteRenderer Draw(GameObject go)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = Blank(go.name);
        return sr;
    }

    /// <summary>
    /// Boxes are triggers unless trigger is false; offsetY moves the box centre up from the
    /// object's origin.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true, float offsetY = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Gravity is always off; bodies are kinematic unless false is passed, as for the player, the
    /// glitch point and code tiles.
    /// </summary>
    static Rigidbody2D Body(GameObject go, bool kinematic = true)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        rb.isKinematic = kinematic;
        return rb;
    }

    static TextMesh Text(GameObject go, string text)
    {
        var t = go.AddComponent<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every button gets a 3 by 1 trigger and a label of its name in capitals, so "Resume" reads
    /// RESUME; the component is added last, once collider and text exist.
    /// </summary>
    static T Button<T>(string name, Transform parent, float x, float y, float z = 0) where T : ButtonClass
    {
        var go = Make(name, parent, x, y, z);
        Draw(go);
        Box(go, 3, 1);
        Text(go, name.ToUpper());
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Plain objects hang under the inactive prefabs root, so they stay inactive in the hierarchy
    /// until something copies them out.
    /// </summary>
    static GameObject Plain(string name)
    {
        var go = Make(name, prefabs);
        Draw(go);
        return go;
    }

    // ---- scene 0: the desktop ----

    public static void BuildDesktop()
    {
        var scene = new GameObject("Desktop scene");
        scene.SetActive(false);
        // prefabs is its own root and not a child of scene, so activating scene at the end leaves
        // every prefab inactive.
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        Transform root = scene.transform;

        // The camera and its image effects.
        var camGo = Make("Main Camera", root, 0, 0, -10, "MainCamera");
        // An orthographic size of 10 shows 20 units of height, y -10 to 10 around the camera.
        var cam = camGo.AddComponent<Camera>();
        cam.orthographicSize = 10;
        var effects = camGo.AddComponent<EffectsCamera>();
        effects.oldTvEffect = camGo.AddComponent<OLDTVScreen>();
        effects.analogEffect = camGo.AddComponent<AnalogTV>();
        effects.glitchEffect = camGo.AddComponent<Glitch>();
        // The three effects are created and handed to EffectsCamera first, then disabled, so all
        // of them start off.
        effects.oldTvEffect.enabled = false;
        effects.analogEffect.enabled = false;
        effects.glitchEffect.enabled = false;
        // Kept in a local so that ColorManager can receive the same filter below.
        var lookup = camGo.AddComponent<LookupFilter3D>();

        // Managers that live as long as the scene.
        var global = Make("Global config", root).AddComponent<GlobalConfig>();
        var colors = Make("Color manager", root).AddComponent<ColorManager>();
        // Names, player colors, enemy colors and textures each hold three entries in the same
        // order.
        colors.paletteNames = new[] { "Terminal", "Amber", "Ice" };
        colors.playerColors = new[] { new Color(0.2f, 1, 0.4f), new Color(1, 0.7f, 0.1f), new Color(0.6f, 0.9f, 1) };
        colors.enemyColors = new[] { new Color(1, 0.2f, 0.3f), new Color(0.8f, 0.1f, 0.6f), new Color(0.1f, 0.2f, 0.9f) };
        colors.paletteTextures = new[] { new Texture2D(256, 16) { name = "Terminal" }, new Texture2D(256, 16) { name = "Amber" }, new Texture2D(256, 16) { name = "Ice" } };
        colors.lookupFilter = lookup;
        // This Glitch error prefab goes to GlitchManager; the spawn manager gets a separate object
        // of the same name later.
        var glitchError = Plain("Glitch error");
        Make("Glitch manager", root).AddComponent<GlitchManager>().glitchErrorPrefab = glitchError;
        var soundGo = Make("Sound", root);
        var sound = soundGo.AddComponent<SoundScript>();
        sound.source = soundGo.AddComponent<AudioSource>();
        sound.playerHit = Silent("player hit");
        sound.blockExplode = Silent("block explode");
        sound.blockHit = Silent("block hit");
        sound.enemyExplode = Silent("enemy explode");
        sound.error = Silent("error");
        sound.filePickup = Silent("file pickup");
        sound.glitchpointPickup = Silent("glitch point pickup");
        sound.weaponPickup = new[] { Silent("weapon 0"), Silent("weapon 1"), Silent("weapon 2"), Silent("weapon 3") };
        var device = Make("Device manager", root).AddComponent<DeviceManager>();
        // Mouse control on pc, the same kind of input that Program feeds.
        device.controlDevice = ControlDevice.Mouse;
        device.device = curDevice.pc;
        var files = Make("Desktop config", root).AddComponent<DesktopConfig>();

        // The desktop itself, hidden while a game runs.
        var desktop = Make("Desktop", root);
        // The desktop has its own GameConfig with only music set, apart from the one on the game
        // module.
        var desktopConfig = desktop.AddComponent<GameConfig>();
        desktopConfig.music = desktop.AddComponent<AudioSource>();

        // Window returns each window inactive, so none is shown until something activates it.
        var window = Window("Window", desktop.transform, -8, -3);
        var readme = Window("Readme", desktop.transform, 0, -3);
        readme.AddComponent<Readme>();
        Text(Make("Text", readme.transform, 0, 2, -1), "README: double-click the game to start.");
        var settingsWindow = Window("Settings", desktop.transform, 8, -3);
        var settings = settingsWindow.AddComponent<Settings>();
        // The preview filter and palette name text sit on the Settings window, 3 units right of
        // its centre.
        settings.previewLot = Make("Preview", settingsWindow.transform, 3, 2, -1).AddComponent<LookupFilter3D>();
        settings.paletteName = Text(Make("Palette name", settingsWindow.transform, 3, 1, -1), "");
        var staticButton = Button<EffectsButton>("Static", settingsWindow.transform, -2.5f, 3, -1);
        staticButton.staticEffect = true;
        // Setting name on the component renames its GameObject after Button made it, so the label
        // keeps the capitalised original text while the object becomes "static".
        staticButton.name = "static";
        var distortionButton = Button<EffectsButton>("Distortion", settingsWindow.transform, -2.5f, 1.8f, -1);
        distortionButton.distortionEffect = true;
        distortionButton.name = "distortion";
        var music = Button<MusicButton>("Music", settingsWindow.transform, -2.5f, 0.6f, -1);
        music.thisText = music.GetComponent<TextMesh>();
        // Both palette buttons use the same Settings; only the first sets next to true.
        var nextPalette = Button<PaletteSelectButton>("Next palette", settingsWindow.transform, -2.5f, -0.6f, -1);
        nextPalette.settings = settings;
        nextPalette.next = true;
        Button<PaletteSelectButton>("Previous palette", settingsWindow.transform, -2.5f, -1.8f, -1).settings = settings;
        Button<RebootButton>("Reboot", settingsWindow.transform, 2.5f, -1.8f, -1);
        Button<ResetProgressButton>("Reset progress", settingsWindow.transform, 2.5f, -3, -1);

        // At z -5 the blue screen lies in front of the windows at z 0 and the icons at z -1, and
        // it starts hidden.
        var blueScreen = Make("Blue screen", desktop.transform, 0, 0, -5);
        Draw(blueScreen);
        Text(Make("Text", blueScreen.transform), "A fatal exception has occurred.");
        blueScreen.SetActive(false);

        // The icons form one row at y 7, four units apart from x -14 to 14.
        Icon<OpenWindowIcon>("Window icon", desktop.transform, -14).targetWindow = window;
        Icon<ReadmeIcon>("Readme icon", desktop.transform, -10).readmeWindow = readme;
        Icon<SettingsIcon>("Settings icon", desktop.transform, -6).settingsWindow = settingsWindow;
        Icon<GlitchskierIcon>("Game icon", desktop.transform, -2);
        // The two GlitchskierIcons differ only in endless, which Program uses to choose the one
        // that is not.
        Icon<GlitchskierIcon>("Endless icon", desktop.transform, 2).endless = true;
        Icon<PalletteIcon>("Palette icon", desktop.transform, 6).paletteNr = 1;
        Icon<CrashAusloeserIcon>("Crash icon", desktop.transform, 10).blueScreen = blueScreen;
        Icon<ExitIcon>("Exit icon", desktop.transform, 14);

        var file0 = Make("Rescued file 0", desktop.transform, -14, 3, -1);
        Text(file0, "file_0.txt");
        var file1 = Make("Rescued file 1", desktop.transform, -10, 3, -1);
        Text(file1, "file_1.txt");
        // The rescued file objects are text only, listed in DesktopConfig in the order file_0 then
        // file_1.
        files.rescuedFiles = new[] { file0, file1 };

        var clock = Make("Clock", desktop.transform, 15, -9, -1);
        Text(clock, "");
        // The clock starts with empty text next to its TimeScript.
        clock.AddComponent<TimeScript>();

        global.desktop = desktop;
        global.desktopCamera = cam;
        // BuildGameModule runs here while the prefabs root is inactive, so the returned module
        // stays inactive.
        global.gameModulePrefab = BuildGameModule();

        // Activating the root last means every field above is set before any of these components
        // becomes active.
        scene.SetActive(true);
    }

    /// <summary>
    /// A window gets the "window" tag, a 7.5 by 8 trigger and its name as a title 3.5 above its
    /// centre and one unit nearer the camera.
    /// </summary>
    static GameObject Window(string name, Transform parent, float x, float y)
    {
        var go = Make(name, parent, x, y, 0, "window");
        Draw(go);
        Box(go, 7.5f, 8);
        Text(Make("Title", go.transform, 0, 3.5f, -1), name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// An icon is a kinematic body with a 2 by 2 trigger and the "icon" tag at z -1, and its label
    /// sits 1.3 below.
    /// </summary>
    static T Icon<T>(string name, Transform parent, float x) where T : IconClass
    {
        var go = Make(name, parent, x, 7, -1, "icon");
        Draw(go);
        Box(go, 2, 2);
        Body(go);
        Text(Make("Label", go.transform, 0, -1.3f), name);
        return go.AddComponent<T>();
    }

    // ---- the game module ----

    static GameObject BuildGameModule()
    {
        // Effects and shots, kept as prefabs.
        var enemyBullet = Plain("Enemy bullet");
        // Bullets are made first because the guns, weapons and player built later take them as
        // arguments.
        Box(enemyBullet, 0.4f, 0.4f);
        var eb = enemyBullet.AddComponent<EnemyBullet>();
        eb.trail = enemyBullet.AddComponent<TrailRenderer>();
        eb.delayTillDestroy = 0.5f;
        var ghostBullet = GhostBullet("Ghost bullet");
        // The arrow bullet is a ghost bullet with EnemyArrowBullet added, so it keeps the enemy
        // tag, 1 HP and value 1.
        var arrowBullet = GhostBullet("Arrow bullet");
        arrowBullet.AddComponent<EnemyArrowBullet>();
        // The second argument is Damage: 1 for the normal shot and 2 for the special shot.
        var playerBullet = PlayerBullet("Player bullet", 1);
        var playerBulletSpecial = PlayerBullet("Player bullet special", 2);

        // The module root sits under prefabs and is what BuildGameModule returns.
        var moduleGo = Make("Game module", prefabs);
        Transform module = moduleGo.transform;
        var gc = moduleGo.AddComponent<GameConfig>();
        gc.music = moduleGo.AddComponent<AudioSource>();
        gc.scrollSpeed = 3;
        gc.blockSprites = new[] { Blank("red block"), Blank("block hit 1"), Blank("block hit 2") };
        // Entry 0 of both arrays is named for the arrow boss and entry 1 for the end boss,
        // matching the bossNumber values 0 and 1 set on those enemies.
        gc.BossMusic = new[] { Silent("arrow boss music"), Silent("end boss music") };
        gc.BossSFX = new[] { Silent("arrow boss down"), Silent("end boss down") };

        // Managers of one run.
        var lm = Make("Level manager", module).AddComponent<LevelManager>();
        var em = Make("Enemy manager", module).AddComponent<EnemyManager>();
        var sm = Make("Spawn manager", module).AddComponent<SpawnManager>();
        var shakes = Make("Screenshakes", module).AddComponent<Screenshakes>();
        // The two SpawnPools differ only in poolName.
        Make("Enemies pool", module).AddComponent<SpawnPool>().poolName = "Enemies";
        Make("Explosions pool", module).AddComponent<SpawnPool>().poolName = "Explosions";
        Make("Bullet pool", module).AddComponent<UbhObjectPool>();
        var layouts = Make("Layouts", module);
        var lists = Make("Lists", module);

        // The Mover carries the camera, the GUI, the borders and the trigger zones upward.
        var mover = Make("Mover", module);
        // Kinematic with gravity off, so only code moves the Mover and everything under it.
        Body(mover);
        // The camera sees y -11 to 21 around the Mover; the ship's borders span y -10 to 20.
        var camGo = Make("Game camera", mover.transform, 0, 5, -10, "MainCamera");
        var cam = camGo.AddComponent<Camera>();
        // Size 16 is half the 32-unit view height, the same height the screen area and the touch
        // area use.
        cam.orthographicSize = 16;
        var gui = BuildGUI(camGo.transform, gc);
        // With height 32 the screen area at y 5 covers -11 to 21 like the view, while the game
        // area at y 21 covers 5 to 37, reaching 16 above the top edge.
        Zone("Screen area", mover.transform, "screenArea", 5, 57, 32);
        Zone("Game area", mover.transform, "gameArea", 21, 57, 32);
        Zone("Middle area", mover.transform, "middleArea", 5, 57, 2);
        Zone("Lower area", mover.transform, "lowerArea", -4, 57, 2);
        // The deleters at y -13.5 sit just below the view's bottom edge at -11.
        Zone("Layout deleter", mover.transform, "layoutDeleter", -13.5f, 60, 1);
        Zone("Bullet deleter", mover.transform, "bulletDeleter", -13.5f, 60, 1);
        Zone("Background spawn", mover.transform, "layoutBGSpawn", 5, 60, 1);
        Zone("Background delete", mover.transform, "layoutBGDelete", -13.5f, 60, 1);
        // At y -35 with height 10 the death wall spans -40 to -30, far below the view.
        var wall = Zone("Death wall", mover.transform, "playerDeath", -35, 60, 10);
        // GameConfig.borders receives these two as lower left first, then upper right.
        var lowerLeft = Make("Border lower left", mover.transform, -15, -10);
        var upperRight = Make("Border upper right", mover.transform, 15, 20);
        // Fixed Y at -5 matches the player group's starting y of -5.
        var fixedY = Make("Fixed Y", mover.transform, 0, -5);
        // Layouts appear at y 21, the top edge of the view, and backgrounds at -11, its bottom
        // edge.
        var layoutSpawn = Make("Layout spawn", mover.transform, 0, 21);
        var backgroundSpawn = Make("Background spawn point", mover.transform, 0, -11);

        // The player.
        var group = Make("Player group", module, 0, -5);
        // The player group is a child of the module root, not of the Mover, so the Mover's motion
        // does not carry it.
        var player = BuildPlayer(group.transform, playerBullet, playerBulletSpecial);

        gc.player = player;
        gc.curGUI = gui;
        gc.borders = new[] { lowerLeft.transform, upperRight.transform };
        gc.fixedYPosition = fixedY.transform;
        gc.gameCamera = cam;
        gc.layoutSpawnPos = layoutSpawn.transform;
        gc.backgroundPos = backgroundSpawn.transform;
        gc.Mover = mover;

        // Shake strength rises from enemy 0.2 to block 0.3 to player 0.6, each with a duration of
        // 0.2.
        shakes.cam = camGo.transform;
        shakes.enemyStrength = 0.2f;
        shakes.blockStrength = 0.3f;
        shakes.playerStrength = 0.6f;
        shakes.duration = 0.2f;

        // Enemies: one prefab for every type that a layout uses.
        em.gameConfig = gc;
        // The numbers are hit points and value, so Arrow starts with 3 HP and value 10; every
        // enemy also gets speed 4 and one gun firing every 1.5.
        var arrow = Enemy<BasicEnemy>("Arrow", 3, 10, enemyBullet);
        var arrowFollow = Enemy<BasicEnemy>("Arrow follow", 3, 10, enemyBullet);
        // Movement parts are added as child objects of the enemy prefab, not on the enemy itself.
        var follow = Make("Follow", arrowFollow.transform).AddComponent<FollowMovement>();
        follow.x = true;
        follow.followTime = 0.8f;
        var arrowWander = Enemy<BasicEnemy>("Arrow wander", 3, 10, enemyBullet);
        Make("Wander", arrowWander.transform).AddComponent<RandomMovement>();
        Make("Rotate", arrowWander.transform).AddComponent<RotateMovement>().speed = 90;
        var blocker = Enemy<EnemyBlocker>("Blocker", 10, 20, enemyBullet);
        var torret = Enemy<EnemyTorret>("Torret", 5, 15, enemyBullet);
        Box(Make("Armor", torret.transform, 0, -1.5f, 0, "hitable"), 2.5f, 1); // thicker than a shot's step in a frame
        var ice = Enemy<EnemyIce>("Ice", 4, 15, enemyBullet);
        var ghost = Enemy<EnemyGhost>("Ghost", 3, 25, enemyBullet);
        // An empty outline array, not null.
        ghost.outlines = new SpriteRenderer[0];
        var rotator = Enemy<EnemyRotator>("Rotator", 6, 20, enemyBullet);
        var arrowBoss = Enemy<BossArrow>("Arrow boss", 20, 100, arrowBullet);
        arrowBoss.bossNumber = 0;
        var endBoss = Enemy<BossEnd>("End boss", 30, 200, ghostBullet);
        endBoss.bossNumber = 1;
        var endGun = Gun(endBoss.gameObject, enemyBullet, 1.2f);
        // The end boss keeps the gun Enemy gave it as entry 0 and takes the 1.2 gun as entry 1; a
        // new array is needed because arrays cannot grow.
        endBoss.shotControl = new[] { endBoss.shotControl[0], endGun };
        // The ring is a gunless BossEndCircle two above the end boss, with a child that follows
        // the boss with a follow time of 0.3.
        var ring = Make("Ring", endBoss.transform, 0, 2).AddComponent<BossEndCircle>();
        Draw(ring.gameObject);
        ring.shotControl = new UbhShotCtrl[0];
        var followBoss = Make("Follow boss", ring.transform).AddComponent<SmoothFollowBossPosMovement>();
        followBoss.target = endBoss.transform;
        followBoss.followTime = 0.3f;
        var circleA = Enemy<BossEndCircle>("End circle", 8, 30, enemyBullet);
        var circleB = Enemy<BossEndCircle>("End circle reversed", 8, 30, enemyBullet);
        // The two end circles differ only in reverse.
        circleB.reverse = true;
        // Small for the arrows, Medium for the mid-sized enemies, Big for the bosses and circles.
        arrow.explosionSize = arrowFollow.explosionSize = arrowWander.explosionSize = ExplosionSize.Small;
        blocker.explosionSize = torret.explosionSize = ice.explosionSize = ghost.explosionSize = rotator.explosionSize = ExplosionSize.Medium;
        arrowBoss.explosionSize = endBoss.explosionSize = circleA.explosionSize = circleB.explosionSize = ExplosionSize.Big;
        em.Arrows = new EnemyClass[] { arrow, arrowFollow, arrowWander };
        // Some lists repeat one prefab, Blockers twice and Torrets four times, and the empty ones
        // are empty arrays, not null.
        em.Blockers = new EnemyClass[] { blocker, blocker };
        em.Torrets = new EnemyClass[] { torret, torret, torret, torret };
        em.Ice = new EnemyClass[] { ice };
        em.DoubleIce = new EnemyClass[0];
        em.Quad = new EnemyClass[0];
        em.Ghosts = new EnemyClass[] { ghost, ghost };
        em.Rotator = new EnemyClass[] { rotator };
        em.Stack = new EnemyClass[0];
        em.ArrowBoss = arrowBoss;
        // EndBoss lists the end boss first, then the two circles.
        em.EndBoss = new EnemyClass[] { endBoss, circleA, circleB };

        // Effects, spawned through the "Explosions" pool.
        sm.blockTiles = new[] { Blank("block tile 1"), Blank("block tile 2"), Blank("block tile 3") };
        sm.bulletHitExplosion = Plain("Bullet hit");
        sm.codeExplosion = Plain("Code explosion");
        sm.codeExplosion.AddComponent<CodeExplosion>();
        sm.dropPoint = Plain("Glitch point");
        // The glitch point is a dynamic body with drag 2 and a solid box, unlike the trigger-only
        // effects.
        Body(sm.dropPoint, false).drag = 2;
        Box(sm.dropPoint, 0.5f, 0.5f, false);
        var glitchPoint = sm.dropPoint.AddComponent<GlitchPoint>();
        // Draw returns the new renderer, which becomes the glitch point's bgSprite.
        glitchPoint.bgSprite = Draw(Make("Background", sm.dropPoint.transform));
        sm.enemyExplosions = new[] { Plain("Explosion small"), Plain("Explosion medium"), Plain("Explosion big") };
        sm.glitchError = Plain("Glitch error");
        sm.pickupEffect = Plain("Pickup effect");
        var pop = sm.pickupEffect.AddComponent<EnemyPoint>();
        pop.time = 0.3f;
        pop.minScale = 0.5f;
        pop.maxScale = 1.5f;
        pop.easeType = Ease.OutCubic;
        sm.playerHitExplosion = Plain("Player hit explosion");
        Draw(Make("Screen", sm.playerHitExplosion.transform));
        // AddComponent and then GetComponent reach the same collider, which ends up with radius 4
        // and set as a trigger.
        sm.playerHitExplosion.AddComponent<CircleCollider2D>().radius = 4;
        sm.playerHitExplosion.GetComponent<CircleCollider2D>().isTrigger = true;
        Body(sm.playerHitExplosion);
        var hitExplosion = sm.playerHitExplosion.AddComponent<PlayerHitExplosion>();
        hitExplosion.sprites = new Sprite[7];
        // Seven named sprites fill indices 0 to 6.
        for (int i = 0; i < 7; i++) hitExplosion.sprites[i] = Blank("hit explosion " + i);
        sm.powerupEffect = Plain("Powerup effect");
        sm.powerupFileEffect = Plain("File effect");
        sm.scoreDisplay = Make("Score display", prefabs);
        // The text lives on the score display object itself and is handed to ScoreDisplay.text.
        sm.scoreDisplay.AddComponent<ScoreDisplay>().text = Text(sm.scoreDisplay, "");
        sm.scorePoint = Plain("Score point");
        sm.scorePoint.AddComponent<ScorePointSpawn>().trail = sm.scorePoint.AddComponent<TrailRenderer>();
        sm.shieldExplosion = Plain("Shield explosion");
        sm.squareExplosion = Plain("Square explosion");

        // Weapons and their pickups.
        var spread = Weapon("Spread gun", 1, playerBullet, 3, 0.25f, 25);
        // With no bullet, Weapon adds no shot to the shield's controller; its "shield" zone is a
        // trigger circle of radius 2.5.
        var shield = Weapon("Shield", 2, null, 0, 1, 0);
        var shieldZone = Make("Shield zone", shield.transform, 0, 0, 0, "shield");
        shieldZone.AddComponent<CircleCollider2D>().radius = 2.5f;
        shieldZone.GetComponent<CircleCollider2D>().isTrigger = true;
        var laser = Weapon("Laser", 3, playerBulletSpecial, 1, 0.1f, 50);
        var filePowerup = Plain("File powerup");
        Box(filePowerup, 1.5f, 1.5f);
        filePowerup.AddComponent<FilePowerup>();

        // The level: backgrounds, layouts and two lists.
        lm.gameConfig = gc;
        lm.Player = player;
        lm.layoutGroup = layouts;
        lm.listGroup = lists.transform;
        lm.listOfBackgrounds = new[] { Background("Background 1"), Background("Background 2") };
        // Pickups in the order spread, shield, laser, whose weapon numbers are 1, 2 and 3.
        lm.weaponsPowerupOrder = new List<PowerupClass> { Pickup("Spread pickup", spread), Pickup("Shield pickup", shield), Pickup("Laser pickup", laser) };
        lm.filePowerup = filePowerup.GetComponent<FilePowerup>();
        lm.playerDeathwall = wall.transform;
        // Two keys: 0 at time 0 and 30 at time 60.
        lm.deathwallCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(60, 30));

        var intro = Layout("Intro");
        // Tiles fills a grid from its lower-left corner: 7 by 3 here makes 21 tiles at x -3 to 3
        // and y 4 to 6.
        Tiles(intro, -3, 4, 7, 3);
        // Three blocks at x 8, 9 and 10 on y 6.
        Blocks(intro, 8, 6);
        PowerupSpawner(intro, 0, 12, false, 0);
        // Path offsets are added to the spawner's position: from (-5, 15) they become waypoints
        // (-5, 15), (-5, 3) and (1, -5), taken while the layout sits at the origin.
        Spawner(intro, EnemyType.Arrow1, -5, 15, 0, 2, new Vector3(0, 0), new Vector3(0, -12), new Vector3(6, -20));
        CodeSegment(intro, -12, 10, "int x = 0;/x++;/if(x) run();");

        var bodyA = Layout("Torrets and ice");
        Tiles(bodyA, -10, 3, 5, 2);
        Spawner(bodyA, EnemyType.Torret1_r, -6, 10, 0, 1, new Vector3(0, 0), new Vector3(8, 0));
        Spawner(bodyA, EnemyType.Ice, 6, 14, 1, 1, new Vector3(0, 0), new Vector3(0, -4));
        Spawner(bodyA, EnemyType.Blocker1, 0, 18, 0, 1, new Vector3(0, 0), new Vector3(-6, 0));
        PowerupSpawner(bodyA, 0, 6, false, 0);
        PowerupSpawner(bodyA, 9, 16, true, 0);

        var bodyB = Layout("Ghosts and rotators");
        Tiles(bodyB, 4, 2, 6, 3);
        Spawner(bodyB, EnemyType.Ghost1, 0, 12, 1, 1, new Vector3(0, 0), new Vector3(0, -6), new Vector3(-6, -6));
        // No offsets are given, so this spawner gets no DOTweenPath.
        Spawner(bodyB, EnemyType.Rotator, -6, 16, 2, 1);
        Spawner(bodyB, EnemyType.Arrow2, 6, 18, 0, 1);
        Spawner(bodyB, EnemyType.Arrow3, -8, 19, 0, 1);
        PowerupSpawner(bodyB, -3, 8, false, 0);

        // The second argument marks a boss layout.
        var bossLayout = Layout("Arrow boss", true);
        // A delay of 0 replaces the 0.2 that Spawner sets.
        Spawner(bossLayout, EnemyType.ArrowBoss, 0, 15, 1, 1, new Vector3(0, 0), new Vector3(-8, -2), new Vector3(8, -2), new Vector3(0, 0)).delay = 0;

        var outpost = Layout("Outpost");
        Tiles(outpost, -6, 5, 12, 2);
        Spawner(outpost, EnemyType.Blocker2, 8, 14, 0, 1, new Vector3(0, 0), new Vector3(-16, 0));
        PowerupSpawner(outpost, -8, 12, true, 1);

        var endBossLayout = Layout("End boss", true);
        Spawner(endBossLayout, EnemyType.Endboss, 0, 15, 1, 1, new Vector3(0, 0), new Vector3(0, -2));

        var outro = Layout("Outro");
        Tiles(outro, -2, 8, 4, 2);

        // List 1 has intro first, the arrow boss layout last and count 2 over the two body
        // layouts; List 2 has outpost first, the end boss layout last and count 1 over outro
        // alone.
        lm.listOfLists = new List<LayoutListClass>
        {
            LayoutList("List 1", "list 1 music", intro, 2, bossLayout, bodyA, bodyB),
            LayoutList("List 2", "list 2 music", outpost, 1, outro, endBossLayout)
        };

        // The code segment's text becomes tiles at design time, as the editor step would do it.
        var editorGo = Make("Spawn manager editor", null, 0, 0, 0, "spawnManagerEditor");
        // The editor is made at the top level with its own tag and moves under prefabs only after
        // the segments are built.
        var editor = editorGo.AddComponent<SpawnManagerEditor>();
        editor.leerzeichen = Blank("blank");
        editor.characters = "abcdefghijklmnopqrstuvwxyz0123456789;=+(){}";
        // One sprite per character, in the order of characters: 26 letters, 10 digits and 7 signs
        // give 43.
        editor.sprites = new Sprite[editor.characters.Length];
        for (int i = 0; i < editor.sprites.Length; i++) editor.sprites[i] = Blank("char " + editor.characters[i]);
        // Passing true includes inactive objects, so segments under the inactive prefabs root are
        // found; only the intro layout has one.
        foreach (BuildCodeSegment segment in prefabs.GetComponentsInChildren<BuildCodeSegment>(true)) segment.BuildCode();
        // Under the prefabs root the editor ends up inactive like the other prefabs.
        editorGo.transform.SetParent(prefabs);

        return moduleGo;
    }

    /// <summary>
    /// A trigger box centred on x 0 of the Mover, at height y, with the given tag.
    /// </summary>
    static GameObject Zone(string name, Transform mover, string tag, float y, float w, float h)
    {
        var go = Make(name, mover, 0, y, 0, tag);
        Box(go, w, h);
        return go;
    }

    static IngameGUI BuildGUI(Transform cam, GameConfig gc)
    {
        // A child of the game camera, 5 in front of it along z.
        var go = Make("GUI", cam, 0, 0, 5);
        var gui = go.AddComponent<IngameGUI>();
        gui.gameConfig = gc;
        Transform t = go.transform;

        // The touch area is 57 by 32, matching the view's height.
        var touch = Make("Touch area", t, 0, 0, 1, "touchControlArea");
        Box(touch, 57, 32);
        Button<PauseButton>("Pause", t, -16, 9);

        gui.scoreParent = Make("Score panel", t, 14, 9).transform;
        gui.scoreBox = Make("Score box", gui.scoreParent).transform;
        Draw(gui.scoreBox.gameObject);
        gui.scoreText = Text(Make("Score text", gui.scoreBox), "0");
        gui.bossCounter = Make("Boss bar", t, -12, 9).transform;
        Draw(gui.bossCounter.gameObject);

        gui.pauseMenu = Make("Pause menu", t);
        Draw(gui.pauseMenu);
        Button<ResumeButton>("Resume", gui.pauseMenu.transform, 0, 2, -0.5f);
        Button<RestartGameButton>("Restart", gui.pauseMenu.transform, 0, 0, -0.5f);
        Button<CloseGameButton>("Close", gui.pauseMenu.transform, 0, -2, -0.5f);
        Button<OptionsButton>("Options", gui.pauseMenu.transform, 0, -4, -0.5f);

        gui.rescuedWindow = Make("Rescued window", t, 0, 5);
        Text(gui.rescuedWindow, "FILE RESCUED");

        var scoreGo = Make("Score menu", t);
        Draw(scoreGo);
        var menu = scoreGo.AddComponent<ScoreMenu>();
        menu.scoreDescrText = Text(Make("Score label", scoreGo.transform, -4, 3), "Score");
        menu.scoreText = Text(Make("Score", scoreGo.transform, 0, 3), "");
        Text(Make("Highscore label", scoreGo.transform, -4, 1), "Highscore");
        menu.highscoreText = Text(Make("Highscore", scoreGo.transform, 0, 1), "");
        menu.FinishedText = Make("Finished", scoreGo.transform, 0, 5);
        Text(menu.FinishedText, "ALL FILES SCANNED");
        // The score menu keeps its restart button's GameObject in RestartButton; the close button
        // is reached only as a child.
        menu.RestartButton = Button<RestartGameButton>("Restart", scoreGo.transform, -3, -3, -0.5f).gameObject;
        Button<CloseGameButton>("Close", scoreGo.transform, 3, -3, -0.5f);
        gui.scoreMenu = menu;

        var tutorialGo = Make("Tutorial", t);
        var tutorial = tutorialGo.AddComponent<Tutorial>();
        // Three slides, of which only slide 0 starts active; each reads "Tutorial n/3".
        tutorial.slides = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            tutorial.slides[i] = Make("Slide " + i, tutorialGo.transform);
            Text(tutorial.slides[i], "Tutorial " + (i + 1) + "/3");
            tutorial.slides[i].SetActive(i == 0);
        }
        // Next and Previous share a class and differ in next; Previous starts hidden.
        var next = Button<TutorialSlideButton>("Next", tutorialGo.transform, 6, -6, -0.5f);
        next.tutorial = tutorial;
        next.next = true;
        var previous = Button<TutorialSlideButton>("Previous", tutorialGo.transform, -6, -6, -0.5f);
        previous.tutorial = tutorial;
        previous.gameObject.SetActive(false);
        // The close button gets the tutorial object as thisWindow.
        Button<CloseTutorialButton>("Close tutorial", tutorialGo.transform, 0, -8, -0.5f).thisWindow = tutorialGo;
        tutorial.nextButton = next.gameObject;
        tutorial.previousButton = previous.gameObject;
        return gui;
    }

    static Player BuildPlayer(Transform group, GameObject bullet, GameObject bulletSpecial)
    {
        // The player is a dynamic body, not kinematic, tagged "player".
        var go = Make("Player", group, 0, 0, 0, "player");
        Draw(go);
        Body(go, false);
        var player = go.AddComponent<Player>();
        var controls = go.AddComponent<PlayerControls>();
        controls.speed = 600;
        controls.smoothing = new Vector2(6, 6);

        // The 0.6 by 0.6 hit box is far smaller than the pickup circle of radius 2.5; both are
        // children of the player.
        var hit = Make("Hit collider", go.transform, 0, 0, 0, "playerCollider");
        Box(hit, 0.6f, 0.6f);
        hit.AddComponent<PlayerHitCollider>();
        var pickup = Make("Pickup radius", go.transform, 0, 0, 0, "coinPickupPlayer").AddComponent<CircleCollider2D>();
        pickup.radius = 2.5f;
        pickup.isTrigger = true;
        // The warning renderer becomes redSprite and starts hidden.
        var warning = Make("Warning", go.transform);
        player.redSprite = Draw(warning);
        warning.SetActive(false);

        var place = Make("Weapon place", go.transform);
        // The weapon place follows the player with a smooth time of 0.02.
        var follower = place.AddComponent<EnemyLineSmoothFollow>();
        follower.target = go.transform;
        follower.smoothTime = 0.02f;
        var baseWeapon = Make("Base weapon", place.transform, 0, 0.8f);
        player.baseWeapon = baseWeapon.AddComponent<WeaponClass>();
        player.baseWeapon.shotCtrl = baseWeapon.AddComponent<UbhShotCtrl>();
        player.baseWeapon.shotCtrl._Interval = 0.15f;
        // The base weapon sits 0.8 above the weapon place and fires the normal bullet at speed 30,
        // angle 90, every 0.15.
        player.baseWeaponShot = Shot(player.baseWeapon.shotCtrl, bullet, 30, 90);

        player.hitCollider = hit;
        player.invincibilityTime = 1.5f;
        player.normalSprite = Blank("ship");
        player.hitSprite = Blank("ship hit");
        player.weaponPlace = place.transform;
        // curWeapons has two empty slots.
        player.curWeapons = new WeaponClass[2];
        player.baseBullet = bullet;
        player.baseBulletSpecial = bulletSpecial;
        player.particles = Make("Particles", go.transform).AddComponent<ParticleSystem>();
        return player;
    }

    /// <summary>
    /// A 0.3 by 0.8 trigger with a trail and a timeTillDespawn of 3.
    /// </summary>
    static GameObject PlayerBullet(string name, float damage)
    {
        var go = Plain(name);
        Box(go, 0.3f, 0.8f);
        var bullet = go.AddComponent<Bullet>();
        bullet.Damage = damage;
        bullet.timeTillDespawn = 3;
        bullet.trail = go.AddComponent<TrailRenderer>();
        return go;
    }

    /// <summary>
    /// An enemy with 1 HP, value 1, no guns and no outlines, tagged "enemy".
    /// </summary>
    static GameObject GhostBullet(string name)
    {
        var go = Plain(name);
        go.tag = "enemy";
        Box(go, 0.6f, 0.6f);
        Body(go);
        var e = go.AddComponent<EnemyGhostBullet>();
        e.maxHP = e.HP = 1;
        e.value = 1;
        e.outlines = new SpriteRenderer[0];
        e.shotControl = new UbhShotCtrl[0];
        e.explosionSize = ExplosionSize.Small;
        return go;
    }

    /// <summary>
    /// The gun sits one unit below its owner and fires speed 8 at angle 270; the interval is set
    /// after the shot is added.
    /// </summary>
    static UbhShotCtrl Gun(GameObject owner, GameObject bullet, float interval)
    {
        var gun = Make("Gun", owner.transform, 0, -1);
        var ctrl = gun.AddComponent<UbhShotCtrl>();
        Shot(ctrl, bullet, 8, 270);
        ctrl._Interval = interval;
        return ctrl;
    }

    /// <summary>A shot on the controller's object, fired by that controller.</summary>
    static UbhBaseShot Shot(UbhShotCtrl ctrl, GameObject bullet, float speed, float angle)
    {
        // The shot goes on the controller's own object and into its _ShotList, so each call on one
        // controller adds one more shot.
        var shot = ctrl.gameObject.AddComponent<UbhBaseShot>();
        shot._BulletPrefab = bullet;
        shot._BulletSpeed = speed;
        shot._Angle = angle;
        ctrl._ShotList.Add(shot);
        return shot;
    }

    /// <summary>
    /// maxHP and HP start equal, and every enemy prefab gets exactly one gun here.
    /// </summary>
    static T Enemy<T>(string name, float hp, int value, GameObject bullet) where T : EnemyClass
    {
        var go = Plain(name);
        go.tag = "enemy";
        Box(go, 2, 2);
        Body(go);
        var e = go.AddComponent<T>();
        e.maxHP = e.HP = hp;
        e.value = value;
        e.speed = 4;
        e.shotControl = new[] { Gun(go, bullet, 1.5f) };
        return e;
    }

    /// <summary>
    /// A weapon prefab under the prefabs root; with a bullet it gets one shot of count bullets,
    /// angle 90 and spread angle 15.
    /// </summary>
    static WeaponClass Weapon(string name, int nr, GameObject bullet, int count, float interval, float speed)
    {
        var go = Make(name, prefabs);
        var weapon = go.AddComponent<WeaponClass>();
        weapon.weaponNr = nr;
        weapon.shotCtrl = go.AddComponent<UbhShotCtrl>();
        weapon.shotCtrl._Interval = interval;
        if (bullet != null)
        {
            var shot = Shot(weapon.shotCtrl, bullet, speed, 90);
            shot._BulletNum = count;
            shot._SpreadAngle = 15;
        }
        return weapon;
    }

    /// <summary>
    /// The pickup copies the weapon's number besides holding the weapon.
    /// </summary>
    static PowerupClass Pickup(string name, WeaponClass weapon)
    {
        var go = Plain(name);
        Box(go, 1.5f, 1.5f);
        var pickup = go.AddComponent<WeaponPowerup>();
        pickup.newWeapon = weapon;
        pickup.weaponNr = weapon.weaponNr;
        return pickup;
    }

    /// <summary>
    /// The next-background trigger sits at y 20 and the delete trigger at 40, both 30 wide; the
    /// three dots land at (-10, 10), (0, 20) and (10, 30).
    /// </summary>
    static GameObject Background(string name)
    {
        var go = Plain(name);
        var spawner = Make("Next background", go.transform, 0, 20);
        Box(spawner, 30, 1);
        spawner.AddComponent<LayoutBackground>().endPos = Make("End", go.transform, 0, 40).transform;
        var delete = Make("Delete", go.transform, 0, 40);
        Box(delete, 30, 1);
        delete.AddComponent<LayoutBackgroundDelete>();
        for (int i = 0; i < 3; i++)
        {
            var dot = Make("Dot", go.transform, -10 + 10 * i, 10 + 10 * i, 1);
            Draw(dot);
            dot.AddComponent<LivingDot>();
        }
        return go;
    }

    static NormalLayout Layout(string name, bool isBoss = false)
    {
        var go = Plain(name);
        // A 30 by 19 box moved up by 10.5 spans y 1 to 20, ending where End and Delete are placed.
        Box(go, 30, 19, true, 10.5f);
        var layout = go.AddComponent<NormalLayout>();
        layout.isBoss = isBoss;
        layout.endPosition = Make("End", go.transform, 0, 20).transform;
        var delete = Make("Delete", go.transform, 0, 20);
        Draw(delete);
        Box(delete, 30, 1);
        delete.AddComponent<LayoutDelete>();
        return layout;
    }

    /// <summary>
    /// zone goes to spawnOnCollider and count to enemiesToSpawns; every spawner starts with a delay
    /// of 0.2.
    /// </summary>
    static EnemySpawner Spawner(NormalLayout layout, EnemyType type, float x, float y, int zone, int count, params Vector3[] path)
    {
        var go = Make("Spawner " + type, layout.transform, x, y);
        Draw(go);
        Box(go, 1, 1);
        var spawner = go.AddComponent<EnemySpawner>();
        spawner.enemyToSpawn = type;
        spawner.spawnOnCollider = zone;
        spawner.enemiesToSpawns = count;
        spawner.delay = 0.2f;
        if (path.Length > 0)
        {
            var p = go.AddComponent<DOTweenPath>();
            p.wps = new List<Vector3>();
            foreach (Vector3 v in path) p.wps.Add(go.transform.position + v);
            p.easeType = Ease.Linear;
        }
        return spawner;
    }

    /// <summary>
    /// Each tile is on layer 10 with a solid 0.8 box and a dynamic body, tagged "codeObject".
    /// </summary>
    static void Tiles(NormalLayout layout, float x, float y, int width, int height)
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                var go = Make("Code tile", layout.transform, x + i, y + j, 0, "codeObject");
                go.layer = 10;
                Draw(go);
                Box(go, 0.8f, 0.8f, false);
                Body(go, false);
                go.AddComponent<CodeTile>();
            }
        }
    }

    /// <summary>
    /// Three blocks side by side at x, x + 1 and x + 2, with sprites but no collider.
    /// </summary>
    static void Blocks(NormalLayout layout, float x, float y)
    {
        for (int i = 0; i < 3; i++)
        {
            var go = Make("Block", layout.transform, x + i, y);
            Draw(go);
            go.AddComponent<BlockTile>();
        }
    }

    /// <summary>
    /// Exactly one of spawnWeapon and spawnFile is true; fileNr is set either way.
    /// </summary>
    static void PowerupSpawner(NormalLayout layout, float x, float y, bool file, int fileNr)
    {
        var spawner = Make(file ? "File spawner" : "Weapon spawner", layout.transform, x, y).AddComponent<PowerupSpawner>();
        spawner.spawnWeapon = !file;
        spawner.spawnFile = file;
        spawner.fileNr = fileNr;
    }

    /// <summary>
    /// The segment's code is held in its TextMesh text for BuildCode to read later.
    /// </summary>
    static void CodeSegment(NormalLayout layout, float x, float y, string code)
    {
        var go = Make("Code segment", layout.transform, x, y);
        Text(go, code);
        go.AddComponent<BuildCodeSegment>();
    }

    /// <summary>
    /// The body layouts are copied into a new list, so the params array is not shared with the
    /// list.
    /// </summary>
    static LayoutListClass LayoutList(string name, string music, NormalLayout first, int count, NormalLayout last, params LayoutClass[] body)
    {
        var list = Make(name, prefabs).AddComponent<LayoutListClass>();
        list.Loop = Silent(music);
        list.fadetime = 1;
        list.numberOfLayoutsToSpawn = count;
        list.first = first;
        list.last = last;
        list.ListOfLayouts = new List<LayoutClass>(body);
        return list;
    }
}
