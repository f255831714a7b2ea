// The host's scenes: the objects, inspector fields and prefabs that the scripts read, built in code.
// Sprites and sounds are blank placeholders with a name (sounds half a second long).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder makes a camera, creates objects with Obj, adds the scripts and then fills
/// their public fields by hand, as the inspector would. The helpers at the bottom add the sprites,
/// bodies, colliders and UI parts.
/// </summary>
public static class Scenes
{
    /// <summary>What a control calls when the player changes it (the inspector's On Value Changed).</summary>
    public static readonly Dictionary<GameObject, Action> changes = new Dictionary<GameObject, Action>();

    /// <summary>The stand-in board, as the README starts it.</summary>
    const string Board = "http://127.0.0.1:8765/";
    /// <summary>
    /// Both addresses share the Board prefix and differ only in the file name. HighscoreUrl goes to
    /// the gamedata object built in StartUp, and OnlineHighscoreUrl goes to the main menu's
    /// controller.
    /// </summary>
    public const string HighscoreUrl = Board + "highscore.php";
    public const string OnlineHighscoreUrl = Board + "highscores.php";

    public static void Register(bool debug)
    {
        // Each scene name is paired with the method that builds that scene's objects.
        Host.Scene("LoadingStartUp", StartUp);
        Host.Scene("MainMenu", MainMenu);
        Host.Scene("Options", Options);
        Host.Scene("LoadingStartGame", LoadingStartGame);
        // Game needs the debug flag, so it is wrapped in a lambda that captures Register's
        // argument. The other builders take no parameters and are passed as method groups.
        Host.Scene("Game", () => Game(debug));
        Host.Scene("GameOver", GameOver);
    }

    static void StartUp()
    {
        Camera();
        // Only StartUp adds GamedataController and GamePreferencesController. Scripts in the other
        // scenes, such as PlayerController, reach them through the static gamedataController and
        // gamePreferencesController fields.
        var data = Obj("Gamedata").AddComponent<GamedataController>();
        data.version = "Version 1.0";
        data.highscoreUrl = HighscoreUrl;
        Obj("Preferences").AddComponent<GamePreferencesController>();
        Obj("StartUp").AddComponent<LoadingStartUp>();
        // The null parent leaves the title at the scene root, because Obj parents an object only
        // when it is given one.
        Label("Title", "Hermann's Pigs - press any key", null);
    }

    static void MainMenu()
    {
        Camera();
        var canvas = Obj("Canvas");
        var menu = canvas.AddComponent<GUIController>();
        // The Continue button and its text both go to GUIController. The text starts mid-grey,
        // with each channel at 0.5.
        menu.btnContinue = Button("Continue", canvas);
        menu.txtContinue = Label("ContinueText", "Continue", canvas);
        menu.txtContinue.color = new Color(0.5f, 0.5f, 0.5f);
        menu.btnNewGame = Button("NewGame", canvas);
        menu.btnOptions = Button("Options", canvas);
        // OnlineHighscore and Quit are created here but are stored in no field of GUIController.
        Button("OnlineHighscore", canvas);
        Button("Quit", canvas);
        menu.txtHighscore = Label("Highscore", "", canvas);
        menu.version = Label("Version", "", canvas);
        menu.onlineHighscoreUrl = OnlineHighscoreUrl;
    }

    static void Options()
    {
        Camera();
        var canvas = Obj("Canvas");
        var options = canvas.AddComponent<GUIControllerOptions>();
        options.invertedCheck = Obj("Inverted", 0, 0, canvas).AddComponent<Toggle>();
        // Each control's action is keyed by the control's own GameObject. The lambdas read isOn or
        // value when they run, so they pass the state at the moment of the change, not the state
        // at build time.
        changes[options.invertedCheck.gameObject] = () => options.ChangeInverted(options.invertedCheck.isOn);
        options.userVJCheck = Obj("VirtualJoystick", 0, 0, canvas).AddComponent<Toggle>();
        changes[options.userVJCheck.gameObject] = () => options.ChangeVJ(options.userVJCheck.isOn);
        options.languageDropdown = Obj("Language", 0, 0, canvas).AddComponent<Dropdown>();
        changes[options.languageDropdown.gameObject] = () => options.ChangeLanguage(options.languageDropdown.value);
        var sound = Obj("SoundVolume", 0, 0, canvas);
        sound.AddComponent<Slider>();
        // The Slider is added before Volume, so it is already on the object when Volume is
        // created. UpdateVolume is stored as a method group bound to that one Volume instance;
        // Music works the same way below.
        changes[sound] = sound.AddComponent<Volume>().UpdateVolume;
        var music = Obj("MusicVolume", 0, 0, canvas);
        music.AddComponent<Slider>();
        changes[music] = music.AddComponent<Music>().UpdateMusic;
        // The label starts empty and TextLanguages carries both strings.
        Translated("VolumeText", "Volume", "Lautstärke", canvas);
        Translated("LanguageText", "Language", "Sprache", canvas);
        Button("Back", canvas);
    }

    static void LoadingStartGame()
    {
        Camera();
        Obj("Loading").AddComponent<LoadingStartGame>();
        var pig = Obj("LoadingPig", 6, -3);
        Look(pig, "pig");
        pig.AddComponent<Animator>();
        pig.AddComponent<LoadingPig>();
    }

    static void GameOver()
    {
        Camera();
        var canvas = Obj("Canvas");
        var over = canvas.AddComponent<GUIControllerGameOver>();
        // scoreText holds the message line and score holds the number. The four strings that
        // follow give the message for a new highscore and for no highscore, in English and in
        // German.
        over.scoreText = Label("Message", "", canvas);
        over.score = Label("Score", "", canvas);
        over.newHighscoreEnglish = "New highscore!";
        over.newHighscoreGerman = "Neuer Highscore!";
        over.noHighscoreEnglish = "Your score";
        over.noHighscoreGerman = "Deine Punkte";
        // Inactive hands back the same GameObject, so both buttons are stored as GameObjects and
        // begin hidden.
        over.btnTryAgain = Inactive(Button("TryAgain", canvas).gameObject);
        over.btnQuit = Inactive(Button("BackToMain", canvas).gameObject);
        // The upload button sits in a holder: a successful upload hides the button itself.
        over.btnUpload = Inactive(Obj("Upload", 0, 0, canvas));
        Button("ButtonUpload", over.btnUpload);
        // The upload panel starts hidden. It holds the nickname label, the send and cancel
        // buttons, and two message labels that no field keeps.
        over.uploadPanel = Inactive(Obj("Panel", 0, 0, canvas));
        over.inputNickname = Label("Nickname", "", over.uploadPanel);
        over.uploadSend = Button("ButtonSend", over.uploadPanel);
        over.uploadCancel = Button("ButtonCancel", over.uploadPanel);
        Label("UploadingMessage", "", over.uploadPanel);
        Label("ErrorMessage", "", over.uploadPanel);
    }

    static void Game(bool debug)
    {
        var cam = Camera();
        // CameraEffectController gets the same Camera that Camera() just added to this object.
        cam.gameObject.AddComponent<CameraEffectController>().cam = cam;

        // ---- prefabs ----
        var audio = Host.Prefab("AudioPlayer");
        // AudioSource is added before AudioController. Every script below with an audioPlayer
        // field receives this one prefab.
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioController>();
        // A gravity of 0 means Effect adds no Rigidbody2D at all. These three prefabs are handed
        // to many scripts below.
        var smoke = Effect("Smoke", 0);
        var dust = Effect("Dust", 0);
        var blood = Effect("Blood", 0);

        var pig = Host.Prefab("Pig");
        pig.tag = "DroppedPig";
        Look(pig, "pig");
        Body(pig, 1);
        Box(pig, 0.8f, 0.6f, true);
        var droppedPig = pig.AddComponent<DroppedPigController>();
        // The ground height lines up with the stack. The Pigstack box is centred at y -4.1 with
        // height 1, so it spans -4.6 to -3.6. A pig settled at -4.3 and walking toward x 0 runs
        // into that trigger.
        droppedPig.groundHeight = -4.3f;
        droppedPig.movementSpeed = 3;

        var smallExplosion = Host.Prefab("SmallExplosion");
        Look(smallExplosion, "explosion");
        var small = smallExplosion.AddComponent<SmallExplosion>();
        (small.audioPlayer, small.explosions, small.smoke) = (audio, Clips("explosion"), smoke);

        var bolt = Host.Prefab("Bolt");
        bolt.tag = "Bolt";
        Look(bolt, "bolt");
        Body(bolt, 0);
        Box(bolt, 0.4f, 0.2f, true);
        bolt.AddComponent<Animator>();
        var boltScript = bolt.AddComponent<Bolt>();
        (boltScript.audioPlayer, boltScript.hitPlayerSounds, boltScript.hitGroundSounds) = (audio, Clips("bolt_hit"), Clips("bolt_ground"));
        (boltScript.movementSpeed, boltScript.stunTime) = (5, 1);

        var bomb = Host.Prefab("Bomb");
        bomb.tag = "Bomb";
        Look(bomb, "bomb");
        Body(bomb, 0);
        bomb.AddComponent<Animator>();
        var bombScript = bomb.AddComponent<BombController>();
        (bombScript.bombSmoke, bombScript.audioPlayer, bombScript.bombParticles) = (smoke, audio, Effect("Sparks", 0));
        // The bomb has two CircleCollider2D components: a solid one of radius 0.25 and a trigger
        // of radius 1.5. Keeping each in its own field is what tells them apart. Both start
        // disabled, which leaves turning them on to BombController.
        bombScript.bombCollider = Circle(bomb, 0.25f, false);
        bombScript.explosionCollider = Circle(bomb, 1.5f, true);
        bombScript.bombCollider.enabled = bombScript.explosionCollider.enabled = false;
        (bombScript.damage, bombScript.stunTime, bombScript.explosions) = (10, 2, Clips("explosion"));

        var rock = Host.Prefab("Rock");
        Look(rock, "rock");
        Body(rock, 0);
        rock.AddComponent<Animator>();
        var rockScript = rock.AddComponent<RockController>();
        (rockScript.audioPlayer, rockScript.hitSounds, rockScript.smoke) = (audio, Clips("rock"), smoke);
        // Two separate RockBit prefabs are made from identical settings. Each is a falling sprite
        // with gravity scale 1.
        rockScript.rockParticles = new List<GameObject> { Effect("RockBit", 1), Effect("RockBit", 1) };
        rockScript.rockCollider = Circle(rock, 0.3f, false);
        rockScript.rockCollider.enabled = false;
        (rockScript.stunTime, rockScript.damage) = (1.5f, 10);

        var powerUpCrate = Crate("PowerUpCrate");
        powerUpCrate.tag = "PowerUp";
        Box(powerUpCrate, 0.8f, 0.8f, true);
        var boost = powerUpCrate.AddComponent<PowerUpCrateController>();
        (boost.audioPlayer, boost.hitGroundSound, boost.smoke, boost.openCrate) = (audio, Clip("crate_land"), smoke, new Sprite("crate_open"));
        // The three boosts are built from enum values in the order DamageUp, SpeedUp, DoubleFire.
        boost.powerUps = new[] { Boost(PowerUpController.PowerUps.DamageUp, audio), Boost(PowerUpController.PowerUps.SpeedUp, audio), Boost(PowerUpController.PowerUps.DoubleFire, audio) };

        // After the name come width, height, y, first wave, cost, speed, health and score. For the
        // plain goblin that gives a 0.8 by 1.2 trigger box at y -3.9, from wave 1, cost 3, speed
        // 2, 10 health and 100 points. Its carry point lands at 1.2 / 2 + 0.2 = 0.8 above its
        // centre.
        var goblin = Goblin<EnemyController>("Goblin", 0.8f, 1.2f, -3.9f, 1, 3, 2, 10, 100, pig, audio, blood, dust);
        var armored = Goblin<ArmoredGoboController>("ArmoredGoblin", 0.8f, 1.2f, -3.9f, 3, 5, 1.5f, 20, 150, pig, audio, blood, dust);
        armored.armor = true;
        // normalGoblin points at the plain goblin prefab made just above, so the armored goblin
        // has to be built after it.
        armored.normalGoblin = goblin.gameObject;
        armored.armorParts = new[] { Effect("Helmet", 1), Effect("Breastplate", 1), Effect("Shield", 1) };
        var fat = Goblin<FatGoblin>("FatGoblin", 1.2f, 1.8f, -3.6f, 5, 8, 1, 40, 300, pig, audio, blood, dust);
        // The second carry point at (0.2, 1.1) sits 0.2 to the side of the first, which Goblin
        // placed at 1.8 / 2 + 0.2 = 1.1.
        fat.carryPoint2 = Obj("CarryPoint2", 0.2f, 1.1f, fat.gameObject).transform;
        fat.frontArm = Obj("FrontArm", 0.3f, 0, fat.gameObject);
        fat.backArm = Obj("BackArm", -0.3f, 0, fat.gameObject);
        Look(fat.frontArm, "fat_arm");
        Look(fat.backArm, "fat_arm");
        (fat.stomps, fat.smoke) = (Clips("stomp"), smoke);
        // WalkCycle needs the FatGoblin component on the same object, and Goblin<FatGoblin> has
        // already added it.
        fat.gameObject.AddComponent<WalkCycle>();

        // The monster crate must exist before Flyer is called, because every flyer gets it as
        // monsterCrate.
        var monsterCrate = Crate("MonsterCrate");
        var monsters = monsterCrate.AddComponent<PermPowerUpCrateController>();
        (monsters.audioPlayer, monsters.hitGroundSound, monsters.smoke, monsters.openCrate) = (audio, Clip("crate_land"), smoke, new Sprite("crate_open"));
        (monsters.monsterCrate, monsters.sprites) = (true, new[] { new Sprite("monster_crate") });
        // The crate offers only the three walking goblins. The flyers are made later and are not
        // in this list.
        monsters.powerUps = new[] { goblin.gameObject, armored.gameObject, fat.gameObject };

        var jetpack = Host.Prefab("Jetpack");
        Look(jetpack, "jetpack");
        jetpack.AddComponent<JetpackController>();
        // The body falls with gravity scale 1 and drifts sideways at speed 1.
        // FallingGoboController removes it below y -4.75 or beyond x ±14.
        var body = Host.Prefab("FallingGoblin");
        Look(body, "goblin_falling");
        Body(body, 1);
        body.AddComponent<FallingGoboController>().movementSpeed = 1;
        // Flyer captures the prefabs built above, so every flyer shares one jetpack, falling body,
        // bomb, rock and crate pair. All flyers are 1 by 1 with speed 2, 5 health and 200 points;
        // only the name, height, first wave and cost differ.
        FlyingGoboController Flyer<T>(string name, float y, int minWave, int cost) where T : FlyingGoboController, new()
        {
            var flyer = Goblin<T>(name, 1, 1, y, minWave, cost, 2, 5, 200, pig, audio, blood, dust);
            // Goblin has already put carryPoint 1 / 2 + 0.2 = 0.7 above the centre.
            // CarryPointFlyer sits 1 below it.
            flyer.carryPointFlyer = Obj("CarryPointFlyer", 0, -1, flyer.gameObject).transform;
            (flyer.verticalMovementRange, flyer.jetPack, flyer.fallingGobo) = (0.3f, jetpack, body);
            (flyer.bomb, flyer.rock, flyer.powerUp, flyer.monsterCrate) = (bomb, rock, powerUpCrate, monsterCrate);
            (flyer.powerUpChance, flyer.monsterCrateChance) = (20, 10);
            return flyer;
        }
        var flying = Flyer<FlyingGoboController>("FlyingGoblin", 3.5f, 2, 4);
        // The same flyer with a rock where the bomb goes.
        var rockFlying = Flyer<FlyingGoboController>("RockGoblin", 3.5f, 3, 4);
        rockFlying.bomb = rock;
        // Flyer returns the base type, so the result is cast back to CrossbowGoboController to
        // reach shootingPoint, bolt and the shooting fields.
        var crossbow = (CrossbowGoboController)Flyer<CrossbowGoboController>("CrossbowGoblin", 2.5f, 4, 5);
        crossbow.shootingPoint = Obj("ShootingPoint", 0.5f, 0, crossbow.gameObject).transform;
        (crossbow.bolt, crossbow.shootCooldown, crossbow.shootSounds) = (bolt, 3, Clips("crossbow"));

        var bonusPigCrate = Crate("BonusPigCrate");
        var bonus = bonusPigCrate.AddComponent<BonusPigCrateController>();
        (bonus.audioPlayer, bonus.hitGroundSound, bonus.smoke, bonus.droppedPig, bonus.openCrate) = (audio, Clip("crate_land"), smoke, pig, new Sprite("crate_open"));
        var upgradeCrate = Crate("UpgradeCrate");
        var upgrades = upgradeCrate.AddComponent<PermPowerUpCrateController>();
        (upgrades.audioPlayer, upgrades.hitGroundSound, upgrades.smoke, upgrades.openCrate) = (audio, Clip("crate_land"), smoke, new Sprite("crate_open"));
        upgrades.sprites = new[] { new Sprite("damage_crate"), new Sprite("speed_crate") };
        upgrades.powerUps = new[] { Upgrade<PermDamageUpController>("DamageUpgrade", audio), Upgrade<PermSpeedUpController>("SpeedUpgrade", audio) };
        // Indices 0 and 1 follow the order on the line above: the damage upgrade comes first and
        // the speed upgrade second. If that order changes without these lines, GetComponent finds
        // no matching component.
        upgrades.powerUps[0].GetComponent<PermDamageUpController>().bonusAmount = 1;
        upgrades.powerUps[1].GetComponent<PermSpeedUpController>().bonusAmount = 1;

        var flyingPig = Host.Prefab("FlyingPig");
        Look(flyingPig, "flying_pig");
        var flyingPigScript = flyingPig.AddComponent<FlyingPig>();
        flyingPigScript.crates = new[] { bonusPigCrate, upgradeCrate };
        // The crate carry point is 0.7 below the flying pig's centre.
        flyingPigScript.carryPoint = Obj("CarryPoint", 0, -0.7f, flyingPig).transform;
        (flyingPigScript.verticalMovementRange, flyingPigScript.movementSpeed) = (0.2f, 2);

        var airship = Host.Prefab("AirShip");
        airship.tag = "Boss";
        Look(airship, "airship");
        // The airship is kinematic with no gravity, and its 4 by 2 box is solid, not a trigger.
        Body(airship, 0, true);
        Box(airship, 4, 2, false);
        var ship = airship.AddComponent<AirShip>();
        (ship.yPosition, ship.verticalMovementRange, ship.movementSpeed) = (3, 0.3f, 2);
        ship.gunner = Obj("Gunner", 1, 1, airship);
        Look(ship.gunner, "gunner");
        ship.gunner.AddComponent<Animator>();
        (ship.smoke, ship.smallExplosion, ship.bolt, ship.bomb, ship.audioPlayer) = (smoke, smallExplosion, bolt, bomb, audio);
        ship.smokePoint = Obj("SmokePoint", 0, -1, airship).transform;
        ship.shootingPoint = Obj("ShootingPoint", 0, -1, airship).transform;
        ship.bombPoint = Obj("BombPoint", 0, -1.2f, airship).transform;
        (ship.shootSounds, ship.cannon, ship.gunnerLaugh) = (Clips("airship_shot"), Clip("cannon"), Clip("gunner_laugh"));

        var pigOMat = Host.Prefab("PigOMat");
        pigOMat.tag = "PigOMat";
        Look(pigOMat, "pigomat");
        pigOMat.AddComponent<Animator>();
        Body(pigOMat, 0, true);
        Box(pigOMat, 2, 1.5f, false);
        var machine = pigOMat.AddComponent<PigOMat2000>();
        machine.gripper = Obj("Gripper", -0.4f, 1.2f, pigOMat);
        machine.gripper.AddComponent<Animator>();
        // The driver and the basket are children tagged Boss. Each has its own trigger box,
        // separate from the machine's solid 2 by 1.5 box.
        machine.gobo = Obj("PigOMatDriver", 0.6f, 0.9f, pigOMat, "Boss");
        Look(machine.gobo, "pigomat_driver");
        machine.gobo.AddComponent<Animator>();
        Box(machine.gobo, 0.7f, 0.8f, true);
        var driver = machine.gobo.AddComponent<PigOMatGobo>();
        (driver.pigOMat, driver.audioPlayer, driver.getDamageSounds) = (pigOMat, audio, Clips("driver_hurt"));
        machine.pig = Inactive(Obj("PigOMatBasket", -0.43f, 0.94f, pigOMat, "Boss"));
        Look(machine.pig, "basket_pig");
        Box(machine.pig, 0.8f, 0.7f, true);
        // PigOMatBasket derives from PigOMatGobo, so it takes pigOMat as the driver does. Its
        // GetDamage calls DropPig on this machine's PigOMat2000 once its health reaches 0.
        machine.pig.AddComponent<PigOMatBasket>().pigOMat = pigOMat;
        machine.pigPoint = machine.pig.transform;
        (machine.audioPlayer, machine.droppedPig, machine.smallExplosion, machine.smoke) = (audio, pig, smallExplosion, smoke);
        (machine.takePigSound, machine.movementSpeed) = (Clips("grab"), 1.5f);

        var axe = Host.Prefab("Axe");
        axe.tag = "Projectile";
        Body(axe, 0);
        Box(axe, 0.5f, 0.5f, true);
        var axeScript = axe.AddComponent<AxeController>();
        // The axe's SpriteRenderer is on a child object that is handed over as sprite; the root
        // has none.
        axeScript.sprite = Obj("Axe", 0, 0, axe);
        Look(axeScript.sprite, "axe");
        (axeScript.audioPlayer, axeScript.axeStuck, axeScript.grassParticles) = (audio, Effect("AxeStuck", 0), Effect("Grass", 0));
        (axeScript.spriteNormal, axeScript.spriteCrit) = (new Sprite("axe"), new Sprite("axe_crit"));
        (axeScript.rotationSpeed, axeScript.movementSpeed, axeScript.timeBetweenHits) = (-15, 12, 0.1f);
        (axeScript.hitSounds, axeScript.hitArmorSounds, axeScript.throwSounds, axeScript.comboSounds) = (Clips("axe_hit"), Clips("armor_hit"), Clips("axe_throw"), Clips("combo"));

        var axeplosion = Host.Prefab("Axeplosion");
        Look(axeplosion, "axeplosion");
        // The blast is a 2.5 radius trigger on an object without a Rigidbody2D.
        Circle(axeplosion, 2.5f, true);
        var blast = axeplosion.AddComponent<Axeplosion>();
        (blast.bombSmoke, blast.audioPlayer, blast.explosions) = (smoke, audio, Clips("explosion"));
        var axeplodingAxe = Host.Prefab("AxeplodingAxe");
        // PlayerController spawns this axe already turned toward the target, and the kinematic
        // body keeps forces from changing its path.
        Body(axeplodingAxe, 0, true);
        Box(axeplodingAxe, 0.6f, 0.6f, true);
        var axeplode = axeplodingAxe.AddComponent<AxeplodingAxe>();
        axeplode.sprite = Obj("AxeplodingAxe", 0, 0, axeplodingAxe);
        Look(axeplode.sprite, "axeploding_axe");
        (axeplode.audioPlayer, axeplode.spriteNormal, axeplode.explosion) = (audio, new Sprite("axeploding_axe"), axeplosion);
        (axeplode.rotationSpeed, axeplode.movementSpeed, axeplode.damage) = (-20, 0.25f, 30);

        // ---- the scene ----
        var ground = Obj("Ground", 0, -6.2f, null, "Enviorment");
        // The 40 by 2 solid box is centred at y -6.2, so its top edge lies at -5.2.
        Box(ground, 40, 2, false);

        var canvas = Obj("Canvas", 0, 0, null, "UIController");
        var hud = canvas.AddComponent<GUIControllerGame>();
        hud.score = Label("Score", "", canvas);
        hud.multiplier = Label("Multiplier", "", canvas);
        hud.pigStackIcon = Obj("PigStackIcon", 0, 0, canvas).AddComponent<Image>();
        hud.pigStack = Label("PigStack", "", canvas);
        hud.waveLable = Label("WaveLabel", "Wave", canvas);
        hud.wave = Label("Wave", "", canvas);
        hud.announcment = Label("Announcement", "", canvas);
        hud.pauseIcon = Obj("Pause", 0, 0, canvas).AddComponent<Image>();
        hud.pauseIcon.gameObject.AddComponent<Button>();
        hud.waveBar = Obj("WaveBar", 0, 0, canvas);
        // Fill makes a Filled Image, so its fillAmount sets how much of the bar shows. The status
        // fill is a child of WaveBar.
        hud.waveStatusBar = Fill("WaveStatus", hud.waveBar);
        hud.pausePanel = Inactive(Obj("PausePanel", 0, 0, canvas));
        Button("Resume", hud.pausePanel);
        Button("QuitGame", hud.pausePanel);
        hud.powerUpCooldown = Obj("PowerUpCooldown", 0, 0, canvas);
        // This builds a nested chain: PowerUpCooldown, then the FillAmount filled image, then the
        // Icon image inside it.
        Obj("Icon", 0, 0, Fill("FillAmount", hud.powerUpCooldown).gameObject).AddComponent<Image>();
        hud.axeplodeBar = Fill("AxeplodeBar", canvas);
        // axeplodeBarGameObject is the object that axeplodeBar sits on.
        hud.axeplodeBarGameObject = hud.axeplodeBar.gameObject;
        hud.axeplodeIcon = Obj("AxeplodeIcon", 0, 0, canvas).AddComponent<Image>();
        (hud.axeplodeIconColor, hud.axeplodeIconGreyscale) = (new Sprite("axeplode"), new Sprite("axeplode_grey"));
        // The icon starts greyscale. PlayerController calls AxeplodeReady once the bar reaches
        // axeplodeMax, and calls ResetAxeplodeReady after an exploding throw.
        hud.axeplodeIcon.sprite = hud.axeplodeIconGreyscale;
        hud.checkpoint = Inactive(Label("Checkpoint", "Checkpoint!", canvas).gameObject);
        hud.powerUpInfo = Label("PowerUpInfo", "", canvas);
        // The boss bar starts hidden, and its BossHealth fill is created as its child.
        hud.bossBar = Inactive(Obj("BossBar", 0, 0, canvas));
        hud.bossBarFilled = Fill("BossHealth", hud.bossBar);

        var hermann = Obj("Hermann", 0, 0, null, "Player");
        Look(hermann, "hermann");
        Box(hermann, 0.8f, 1.6f, false);
        var player = hermann.AddComponent<PlayerController>();
        (player.axe, player.axeplodingAxe, player.damage, player.critChance, player.shootingDelay) = (axe, axeplodingAxe, 10, 10, 0.5f);
        (player.baseHeight, player.pigHeight) = (-3.8f, 0.5f);
        // PlayerBoostController gets the canvas GameObject, while pigStack gets the
        // GUIControllerGame component.
        hermann.AddComponent<PlayerBoostController>().uiController = canvas;

        var stack = Obj("Pigstack", 0, -4.1f, null, "Pigstack");
        Look(stack, "pigstack_0");
        Box(stack, 0.6f, 1, true);
        var pigStack = stack.AddComponent<PigStackController>();
        (pigStack.uiController, pigStack.playerController, pigStack.audioPlayer, pigStack.pickUpSound) = (hud, player, audio, Clip("pig_squeak"));
        // This makes 31 sprites, named pigstack_0 through pigstack_30. The stack starts out
        // showing pigstack_0 from Look above.
        pigStack.sprites = new Sprite[31];
        for (var i = 0; i < pigStack.sprites.Length; i++) pigStack.sprites[i] = new Sprite("pigstack_" + i);
        pigStack.shadow = Obj("Shadow", 0, 0, stack);
        Look(pigStack.shadow, "shadow");
        Box(pigStack.shadow, 3, 1.4f, true);
        pigStack.shadow.AddComponent<CastShadow>();

        var waves = Obj("WaveController").AddComponent<WaveController>();
        (waves.pigs, waves.uiController, waves.flyingPig, waves.airshipBoss, waves.pigOMat, waves.audioPlayer) = (pig, canvas, flyingPig, airship, pigOMat, audio);
        (waves.gameOverSound, waves.crySound, waves.timeBetweenWave, waves.coinGain, waves.spawningCoins) = (Clip("game_over"), Clip("cry"), 5, 5, 5);
        // unitGameObject and unitFrequency are parallel arrays with six entries each: goblin 10,
        // armored 4, fat 2, flying 3, rock 2, crossbow 2. A new unit needs its frequency at the
        // same index.
        waves.unitGameObject = new[] { goblin.gameObject, armored.gameObject, fat.gameObject, flying.gameObject, rockFlying.gameObject, crossbow.gameObject };
        waves.unitFrequency = new[] { 10, 4, 2, 3, 2, 2 };

        Obj("StatusController").AddComponent<StatusController>();
        Obj("VirtualJoystick").AddComponent<VirtualJoystick>();
        Obj("EnemyGroups").AddComponent<EnemyGroupXMLParser>();

        var airDrop = Obj("AirDrop").AddComponent<AirDrop>();
        // AirDrop sits at the root origin, so its two child drop points are at world positions
        // (-5, 7) and (5, 7).
        airDrop.dropPositions = new[] { Obj("DropLeft", -5, 7, airDrop.gameObject).transform, Obj("DropRight", 5, 7, airDrop.gameObject).transform };
        (airDrop.monsterCrate, airDrop.powerUpCrate) = (monsterCrate, powerUpCrate);

        var music = Obj("Music");
        music.AddComponent<AudioSource>();
        var musicController = music.AddComponent<MusicController>();
        (musicController.ingame, musicController.boss, musicController.volume) = (Clip("ingame_music"), Clip("boss_music"), 0.8f);
        // The scene starts on the same clip as ingame.
        musicController.initialMusic = musicController.ingame;

        if (debug)
        {
            // The debug spawner exists only when Register was given true. It gets the plain and
            // the armored goblin prefabs.
            var spawner = Obj("DebugSpawner").AddComponent<DebugScript>();
            (spawner.enemy, spawner.enemy2) = (goblin.gameObject, armored.gameObject);
        }
    }

    // ---- building blocks ----

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
    {
        // The object initializer sets the tag at creation, with "Untagged" as the default.
        var go = new GameObject(name) { tag = tag };
        // Unity's truth test on the parent leaves the object at the root when the parent is null.
        if (parent) go.transform.parent = parent.transform;
        // The position is set after parenting, so x and y are relative to the parent. Set before,
        // assigning the parent would keep the world position, and the offset would not follow the
        // parent.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Inactive(GameObject go)
    {
        // Because Inactive returns its argument, it can wrap a creation call inside an assignment.
        go.SetActive(false);
        return go;
    }

    static Camera Camera()
    {
        var go = Obj("Camera");
        // Obj places every object at z 0. The camera is moved to -10 so it stays in front of them.
        // An orthographic size of 5.625 gives a view 11.25 units tall.
        go.transform.localPosition = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = 5.625f;
        go.AddComponent<CameraController>();
        return cam;
    }

    static void Look(GameObject go, string sprite) => go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);

    static void Body(GameObject go, float gravity, bool kinematic = false)
    {
        var body = go.AddComponent<Rigidbody2D>();
        // A body with gravity 0 that is not kinematic, such as a bolt, bomb, rock or crate, does
        // not fall but still reacts to forces.
        body.gravityScale = gravity;
        body.isKinematic = kinematic;
    }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        var circle = go.AddComponent<CircleCollider2D>();
        (circle.radius, circle.isTrigger) = (radius, trigger);
        return circle;
    }

    static AudioClip Clip(string name) => new AudioClip(name, 0.5f);
    /// <summary>
    /// Clips makes two clips from one name, for example explosion_1 and explosion_2. Clip makes
    /// each one half a second long.
    /// </summary>
    static AudioClip[] Clips(string name) => new[] { Clip(name + "_1"), Clip(name + "_2") };

    static Text Label(string name, string text, GameObject parent)
    {
        var label = Obj(name, 0, 0, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Translated(string name, string english, string german, GameObject parent)
    {
        var text = Label(name, "", parent).gameObject.AddComponent<TextLanguages>();
        (text.english, text.german) = (english, german);
    }

    static Button Button(string name, GameObject parent) => Obj(name, 0, 0, parent).AddComponent<Button>();

    static Image Fill(string name, GameObject parent)
    {
        var image = Obj(name, 0, 0, parent).AddComponent<Image>();
        // The filled type is used for the wave, boss, axeplode and cooldown bars.
        image.type = Image.Type.Filled;
        return image;
    }

    /// <summary>Smoke, particles and debris: a sprite, falling when it has a gravity scale.</summary>
    static GameObject Effect(string name, float gravity)
    {
        var effect = Host.Prefab(name);
        // The sprite name is the prefab name in lower case, so "RockBit" becomes "rockbit".
        Look(effect, name.ToLower());
        // A gravity of zero or less adds no body at all.
        if (gravity > 0) Body(effect, gravity);
        return effect;
    }

    /// <summary>A crate hangs with no gravity until its carrier lets it go.</summary>
    static GameObject Crate(string name)
    {
        var crate = Host.Prefab(name);
        Look(crate, name.ToLower());
        // Crate adds no collider. Only PowerUpCrate gets a box afterward.
        Body(crate, 0);
        return crate;
    }

    static T Goblin<T>(string name, float width, float height, float y, int minWave, int cost, float speed, int health, int score,
        GameObject pig, GameObject audio, GameObject blood, GameObject dust) where T : EnemyController, new()
    {
        var go = Host.Prefab(name);
        go.tag = "Enemy";
        Look(go, name.ToLower());
        go.AddComponent<Animator>();
        // Every enemy is kinematic with no gravity and has a trigger box of the given size.
        Body(go, 0, true);
        Box(go, width, height, true);
        var enemy = go.AddComponent<T>();
        enemy.anim = go.GetComponent<Animator>();
        enemy.carryPoint = Obj("CarryPoint", 0, height / 2 + 0.2f, go).transform;
        (enemy.droppedPig, enemy.audioPlayer, enemy.bloodParticles, enemy.disapearParticles) = (pig, audio, blood, dust);
        (enemy.minWave, enemy.cost, enemy.movementSpeed, enemy.movementSpeedLoaded) = (minWave, cost, speed, speed * 0.75f);
        (enemy.maxHealth, enemy.scorePoints, enemy.yPosition) = (health, score, y);
        (enemy.dieSounds, enemy.getDamageSounds, enemy.takePigSound) = (Clips("goblin_die"), Clips("goblin_hurt"), Clips("goblin_grab"));
        return enemy;
    }

    static GameObject Boost(PowerUpController.PowerUps type, GameObject audio)
    {
        // The constraint on Upgrade accepts PowerUpController only because it derives from
        // PermPowerUpController. The enum name becomes the prefab name, and in lower case both the
        // look and the icon, so DamageUp gives "damageup".
        var boost = Upgrade<PowerUpController>(type.ToString(), audio);
        boost.GetComponent<PowerUpController>().type = type;
        boost.GetComponent<PowerUpController>().icon = new Sprite(type.ToString().ToLower());
        return boost;
    }

    static GameObject Upgrade<T>(string name, GameObject audio) where T : PermPowerUpController, new()
    {
        var go = Host.Prefab(name);
        Look(go, name.ToLower());
        var upgrade = go.AddComponent<T>();
        (upgrade.audioPlayer, upgrade.powerUpSound, upgrade.movementSpeed, upgrade.riseSpeed, upgrade.riseTime) = (audio, Clip("power_up"), 1, 1, 1);
        return go;
    }

    /// <summary>The fat goblin's walk animation: its footfalls call Stomp while it is alive.</summary>
    class WalkCycle : MonoBehaviour
    {
        /// <summary>
        /// step counts the seconds since the last stomp.
        /// </summary>
        float step;

        void Update()
        {
            step += Time.deltaTime;
            // While the collider is off, step keeps growing, so the first frame after it comes
            // back on stomps at once. step resets to 0 rather than subtracting 0.5, so stomps come
            // every 0.5 seconds or slightly more.
            if (step < 0.5f || !GetComponent<Collider2D>().enabled) return;
            step = 0;
            GetComponent<FatGoblin>().Stomp();
        }
    }
}
