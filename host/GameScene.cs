/*
 * Builds the whole scene in code each time the scene loads. It makes the ball, the canvases and
 * their labels and buttons, a set of root templates flagged as prefabs, the scene's manager
 * objects, the camera, the trigger planes and the five skin cards. It then writes the values and
 * references each script reads. Build runs while the engine is loading, so objects made here,
 * including the one Instantiate copy, get Awake and OnEnable only after Build returns. The static
 * Buttons list is refilled on every load and read by Game.Show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity: the plainest scene that the scripts need, built in code with its
/// prefabs, names, tags, layers and inspector values (see SCENE.md in the shared folder).
/// </summary>
public static class GameScene
{
    /// <summary>Cylinders (11) ignore layer 0, so the track and all that meets cylinders sit on 8.</summary>
    public const int BallLayer = 9, TrackLayer = 8, CylinderLayer = 11;

    /// <summary>The buttons that scripts show and hide, for the host's show command.</summary>
    public static readonly List<GameObject> Buttons = new List<GameObject>();

    /// <summary>
    /// Indexed by card number 0–4 and used only as label text. Entry 0 is empty because the first
    /// card's lock label is hidden.
    /// </summary>
    static readonly string[] achievements = { "", "Score over 5000", "Travel over 500", "Pass the boss", "Travel over 1000" };
    static readonly float[] masses = { 1, .9f, 1.25f, 1, 1.15f };
    static readonly float[] sizes = { .5f, .45f, .5f, .25f, .35f };

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent; with no
    /// parent it is a world position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// A root object flagged isPrefab; the spawners and scripts receive these as the templates they
    /// copy.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", int layer = 0)
    {
        var go = Make(name, null, default, tag, layer);
        go.isPrefab = true;
        return go;
    }

    /// <summary>
    /// Trigger boxes report overlaps and do not block; solid ones collide.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Kinematic bodies are moved only by scripts; the others are moved by the physics step.
    /// </summary>
    static Rigidbody Body(GameObject go, bool kinematic, float mass = 1)
    {
        var body = go.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        body.mass = mass;
        return body;
    }

    /// <summary>
    /// The object and its Canvas share the name, and Game.Show lists canvases by object name.
    /// </summary>
    static Canvas NewCanvas(string name) => Make(name).AddComponent<Canvas>();

    static Text Label(string name, Component parent, string text = "")
    {
        var label = Make(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Buttons start inactive and are registered for Show; the scripts decide when each appears.
    /// </summary>
    static GameObject Button(string name, Component parent)
    {
        var button = Make(name, parent.transform);
        button.SetActive(false);
        Buttons.Add(button);
        return button;
    }

    static AudioClip Clip(string name) => new AudioClip(name);

    /// <summary>The loader that SceneManager.LoadScene calls.</summary>
    public static void Build(string sceneName)
    {
        // Build never reads sceneName. The list is cleared first, since a reload calls Build again
        // and the old buttons would otherwise stay listed.
        Buttons.Clear();
        var skins = new Material[5];
        // Skin1 to Skin5 go to cards 1 to 5; skins[0] also dresses the ball and serves as the
        // default sphere material.
        for (int i = 0; i < 5; i++) skins[i] = new Material("Skin" + (i + 1));

        // The ball rests on the track until a round releases it.
        var sphere = Make("Sphere", null, new Vector3(0, .25f, 0), layer: BallLayer);
        // A scale of 0.5 centred at y 0.25 puts the bottom of a unit-diameter ball at y 0, the top
        // of the track box.
        sphere.transform.localScale = new Vector3(.5f, .5f, .5f);
        Body(sphere, true);
        sphere.AddComponent<SphereCollider>();
        sphere.AddComponent<MeshRenderer>().sharedMaterial = skins[0];
        var ball = sphere.AddComponent<BallController>();

        // Canvases and what they show.
        var mainMenu = NewCanvas("MainMenuCanvas");
        var musicOnOff = Label("musicOnOff", mainMenu, "ON");
        var soundOnOff = Label("soundOnOff", mainMenu, "ON");
        var highscoreCanvas = NewCanvas("HighscoreCanvas");
        var myhs = Label("myhs", highscoreCanvas);
        var scoreCanvas = NewCanvas("ScoreMenuCanvas");
        var scoreText = Label("scoreText", scoreCanvas, "0");
        var bonusText = Label("bonusText", scoreCanvas);
        var pickUpScoreText = Label("pickUpScoreText", scoreCanvas);
        var achievementText = Label("achievementText", scoreCanvas);
        var submitCanvas = NewCanvas("SubmitScoreCanvas");
        // The field starts with "...." rather than empty, and the "type" command replaces this
        // text.
        var nameField = Make("nameField", submitCanvas.transform).AddComponent<InputField>();
        nameField.text = "....";
        var restartCanvas = NewCanvas("RestartCanvas");
        var newHighscoreText = Label("newHighscoreText", restartCanvas, "New Highscore!");
        var leaderboard = new Text[10];
        // Ten fields named highscore1 to highscore10, so the leaderboard shows at most ten
        // entries.
        for (int i = 0; i < 10; i++) leaderboard[i] = Label("highscore" + (i + 1), restartCanvas);
        var achievementCanvas = NewCanvas("AchievementCanvas");

        // The power-up canvas is also the spinning box that powerUpMaster turns.
        var powerUpCanvas = Make("PowerUpCanvas");
        powerUpCanvas.AddComponent<Canvas>();
        var pum = powerUpCanvas.AddComponent<powerUpMaster>();
        pum.jumpButton = Button("jumpButton", powerUpCanvas.transform);
        pum.shrinkCylButton = Button("shrinkCylButton", powerUpCanvas.transform);
        pum.shrinkBallButton = Button("shrinkBallButton", powerUpCanvas.transform);
        // Deactivated after its buttons are added as children, so the whole panel starts hidden.
        powerUpCanvas.SetActive(false);

        var superCanvas = NewCanvas("SuperPowerUpCanvas");
        var rotatingBox = Make("specialPowerUpRotationBox", superCanvas.transform);
        var rotator = rotatingBox.AddComponent<rotateSpecialPowerUp>();
        // Only the rotation box is hidden; the three buttons are children of the canvas itself,
        // not of the box.
        rotatingBox.SetActive(false);
        rotator.bounceButton = Button("bounceButton", superCanvas);
        rotator.invisButton = Button("invisButton", superCanvas);
        rotator.scatterButton = Button("scatterButton", superCanvas);

        // Prefabs: templates outside the scene.
        var cylinder = Prefab("cylinder", "cylinder", CylinderLayer);
        cylinder.transform.localScale = new Vector3(.5f, .5f, .5f);
        // Non-kinematic with a mass of 0.02, so the physics step can knock it over.
        Body(cylinder, false, .02f);
        Box(cylinder, new Vector3(1, 2, 1));
        cylinder.AddComponent<cylAwake>();
        cylinder.AddComponent<CylColWithSphereController>();
        var phantom = Make("phantom", cylinder.transform, default, "phantomcyl", CylinderLayer);
        // The trigger is 2.6 wide in the cylinder's local units, against the cylinder's own box of
        // 1, so it reports the ball before solid contact.
        Box(phantom, new Vector3(2.6f, 2, 2.6f), true);
        phantom.AddComponent<CylColWithPhantomSphereController>();

        var plane = Prefab("plane", "track", TrackLayer);
        // The box is 0.1 thick and centred at −0.05, so it spans y −0.1 to 0 and its top is flush
        // with y 0.
        Box(plane, new Vector3(10, .1f, 10)).center = new Vector3(0, -.05f, 0);
        // The walls sit at z ±5.1, just outside the 10-wide track, and push with force 2.
        var leftWall = Make("leftWall", plane.transform, new Vector3(0, 2, -5.1f), "wall");
        Box(leftWall, new Vector3(10, 4, .2f));
        leftWall.AddComponent<WallCollisionController>().force = 2;
        var rightWall = Make("rightWall", plane.transform, new Vector3(0, 2, 5.1f), "wall");
        Box(rightWall, new Vector3(10, 4, .2f));
        rightWall.AddComponent<WallCollisionControllerRight>().force = 2;
        // The template stays outside the scene; this copy at the origin, retagged firstTrack, is
        // the starting track. It is made while loading, so its scripts wake with the rest after
        // Build.
        Object.Instantiate(plane, Vector3.zero, Quaternion.identity).tag = "firstTrack";

        var powerBox = Prefab("powerBox", "powerupbox");
        Box(powerBox, new Vector3(.5f, .5f, .5f), true);
        powerBox.AddComponent<powerBoxCollision>();
        var balloon = Prefab("balloon", "powerballoon");
        Box(balloon, Vector3.one, true);
        balloon.AddComponent<activateSpecialPowerUp>();
        var jumpPad = Prefab("jumpPad");
        // The jump pad's root has no tag; the tag and collider sit on the child "pad", which is
        // what Show finds as "jumpplatform".
        var pad = Make("pad", jumpPad.transform, default, "jumpplatform");
        Box(pad, new Vector3(1, .05f, 1));
        pad.AddComponent<jumpPlatformController>();
        var boss = Prefab("boss", "boss");
        Box(boss, new Vector3(2, 2, 2));
        boss.AddComponent<HackermanMaster>();
        var glassSphere = Prefab("glassSphere", "bouncySphere");
        // Kept at y 100; a copy made without a position would also appear there, since cloning
        // keeps the template's position.
        glassSphere.transform.localPosition = new Vector3(0, 100, 0);
        glassSphere.transform.localScale = new Vector3(.7f, .7f, .7f);
        glassSphere.AddComponent<SphereCollider>().isTrigger = true;
        Body(glassSphere, true);
        glassSphere.AddComponent<glassSphereMaster>();
        var scatterPlane = Prefab("scatterPlane", "scatterPlane", TrackLayer);
        scatterPlane.transform.localPosition = new Vector3(0, .5f, 0);
        // 12 deep in z, so it spans z −6 to 6 and covers the track and both walls.
        Box(scatterPlane, new Vector3(.5f, 4, 12), true);
        Body(scatterPlane, true);
        scatterPlane.AddComponent<scatterPlaneCollider>();

        // The scene's objects; ScoreMaster starts before SkinMaster, and SkinMaster before the cards.
        var gameMaster = Make("GameMaster");
        var playerSpawner = gameMaster.AddComponent<PlayerSpawner>();
        var soundController = Make("SoundController");
        var audio = soundController.AddComponent<AudioSource>();
        var sound = soundController.AddComponent<SoundMaster>();
        var scoreMaster = Make("ScoreMaster");
        var score = scoreMaster.AddComponent<ScoreController>();
        var skinMasterObject = Make("SkinMaster");
        var skinMaster = skinMasterObject.AddComponent<SkinMaster>();
        var planeSpawnerObject = Make("PlaneSpawner");
        var planeSpawner = planeSpawnerObject.AddComponent<PlaneSpawner>();
        // Starts as an empty list rather than null.
        planeSpawner.planeList = new List<GameObject>();
        var spum = Make("specialPowerUpMaster").AddComponent<specialPowerUpMaster>();
        var bossSpawnerObject = Make("BossSpawner");
        var bossSpawner = bossSpawnerObject.AddComponent<BossSpawner>();

        // Placed at x 6 and y 3.25, which is the ball's start (0, 0.25, 0) plus the CameraMotor
        // offsets of 6 and 3.
        var camera = Make("Main Camera", null, new Vector3(6, 3.25f, 0), "MainCamera");
        camera.AddComponent<Camera>();
        var cameraMotor = camera.AddComponent<CameraMotor>();
        var effect = camera.AddComponent<RetroCameraEffect>();
        // These become the "applied" values that Show prints once the effect's Awake runs.
        effect.chromaticAberration = 4;
        effect.displacementAmplitude = .2f;
        var horizon = Make("HorizonLine", null, new Vector3(-76, .5f, 0));
        Make("Backdrop").AddComponent<backgroundScreenSizer>();

        var spherePlane = Make("SpherePlane", layer: TrackLayer);
        // A thin trigger 12 deep in z, on the track layer so cylinders detect it.
        Box(spherePlane, new Vector3(.2f, 2, 12), true);
        var follow = spherePlane.AddComponent<planeFollowSphere>();
        var abyss = Make("DarkAbyssPlane", null, new Vector3(0, -.5f, 0));
        // Sits at y −0.5, below the track's bottom at −0.1, and is 30 by 60, catching a ball that
        // falls off.
        Box(abyss, new Vector3(30, .2f, 60), true);
        var abyssTrigger = abyss.AddComponent<abyssCollision>();
        // At x 16, behind the start when the ball moves toward negative x with xSpeed −8; the
        // cylinder-disable plane follows at x 18.
        var destroyer = Make("DestroyerPlane", null, new Vector3(16, 0, 0), layer: TrackLayer);
        Box(destroyer, new Vector3(.2f, 40, 40), true);
        Body(destroyer, true);
        var destroyerScript = destroyer.AddComponent<destroyerPlane>();
        var cylDisable = Make("CylDisablePlane", null, new Vector3(18, 0, 0), layer: TrackLayer);
        Box(cylDisable, new Vector3(.2f, 40, 40), true);
        cylDisable.AddComponent<cylDisablePlane>().sphere = sphere;

        var highScores = Make("HighScores");
        // The ten RestartCanvas labels become the leaderboard fields.
        highScores.AddComponent<DisplayHighScores>().highscoreFields = leaderboard;
        highScores.AddComponent<HighScores>();

        // The achievement cards: each card's first child holds the sphere, the title, the
        // achievement side and the stats side, in that order.
        var scrollView = Make("Scroll View", achievementCanvas.transform);
        scrollView.AddComponent<ScrollRect>();
        var myCards = Make("myCards", scrollView.transform);
        var cardMaster = myCards.AddComponent<sphereCardMaster>();
        var cards = new GameObject[5];
        var cardSpheres = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            cards[i] = Make("democard" + (i + 1), myCards.transform);
            var sizer = cards[i].AddComponent<cardSizer>();
            // The outline starts disabled on every card.
            cards[i].AddComponent<Outline>().enabled = false;
            cards[i].AddComponent<Image>();
            var content = Make("content", cards[i].transform);
            // The card spheres carry the cardSphere tag and skin i, and they also go in
            // cardSpheres for SkinMaster.
            var cardSphere = Make("sphere" + (i + 1), content.transform, default, "cardSphere");
            cardSphere.AddComponent<MeshRenderer>().sharedMaterial = skins[i];
            cardSphere.AddComponent<sphereRotater>().rotationSpeed = 30;
            Label("title" + (i + 1), content.transform, "Skin " + (i + 1));
            var lockIcon = Make("lock" + (i + 1), content.transform);
            var locked = Label("achievement" + (i + 1), content.transform, "Locked: " + achievements[i]);
            Label("mass" + (i + 1), content.transform, "Mass " + masses[i]);
            Label("size" + (i + 1), content.transform, "Size " + sizes[i]);
            // Card 1 needs no achievement, so its lock and its "Locked: " label start inactive.
            if (i == 0)
            {
                lockIcon.SetActive(false);
                locked.gameObject.SetActive(false);
            }
            sizer.cardNumber = i;
            // Gives 0, 0.25, 0.5, 0.75 and 1, spread evenly over the scroll range; for example,
            // "scroll 0.5" equals democard3's value.
            sizer.xCenterPos = i * .25f;
            // The Equip label hangs on the card itself, not under "content".
            sizer.cardEquipText = Label("equip" + (i + 1), cards[i].transform, "Equip");
            sizer.cardSphere = cardSphere;
            cardSpheres.Add(cardSphere);
        }

        // The inspector's values and wiring.
        ball.force = 100;
        ball.forceImpulse = 2;
        ball.xSpeed = -8;
        ball.restartCanvas = restartCanvas;
        ball.spherePlane = spherePlane;
        ball.darkAbyssPlane = abyss;
        ball.glassSpherePrefab = glassSphere;
        ball.gm = gameMaster;
        ball.scoreController = score;
        ball.sm = sound;
        ball.powerUpCanvas = powerUpCanvas;
        ball.spum = spum;
        ball.planeSpawner = planeSpawner;

        playerSpawner.sphere = sphere;
        // Read after Make placed the ball, so the start position is (0, 0.25, 0).
        playerSpawner.startPos = sphere.transform.position;
        playerSpawner.MainMenuCanvas = mainMenu;
        playerSpawner.HighscoreCanvas = highscoreCanvas;
        playerSpawner.ScoreMenuCanvas = scoreCanvas;
        playerSpawner.SubmitScoreCanvas = submitCanvas;
        playerSpawner.RestartCanvas = restartCanvas;
        playerSpawner.scoreMaster = scoreMaster;
        playerSpawner.planeSpawner = planeSpawnerObject;
        playerSpawner.soundController = soundController;
        playerSpawner.mainCamera = camera;
        playerSpawner.bossSpawner = bossSpawnerObject;
        playerSpawner.planePrefab = plane;
        playerSpawner.ps = planeSpawner;
        playerSpawner.specialPowerUpMaster = spum;
        playerSpawner.scoreText = scoreText;
        playerSpawner.skinMaster = skinMaster;

        sound.mpPlayer = audio;
        // The clips are named here, and these names are what Show prints as music and sounds.
        sound.firstClip = Clip("GameMusic");
        sound.menuMusic = Clip("MenuMusic");
        sound.successSound = Clip("Success");
        sound.invisSound = Clip("Invisibility");
        sound.bumpSound = Clip("Bump");
        sound.explosionSound = Clip("Explosion");
        sound.powerUpSound = Clip("PowerUp");
        sound.abyssSound = Clip("Abyss");
        sound.shrinkSound = Clip("Shrink");
        sound.jumpSound = Clip("Jump");
        sound.warningSound = Clip("Warning");
        sound.bounceSound = Clip("Bounce");
        sound.scatterPlaneSound = Clip("Scatter");
        sound.musicOnOff = musicOnOff;
        sound.soundOnOff = soundOnOff;
        sound.powerUpCanvas = powerUpCanvas;
        sound.pum = pum;
        sound.sphere = sphere;

        score.scoreText = scoreText;
        score.addedScoretext = bonusText;
        score.highscoreCanvas = highscoreCanvas;
        score.mainMenuCanvas = mainMenu;
        score.submitScoreCanvas = submitCanvas;
        score.restartCanvas = restartCanvas;
        score.submitScoreText = newHighscoreText;
        score.pickUpScoreText = pickUpScoreText;
        score.myhs = myhs;
        score.inputField = nameField;

        skinMaster.achievementCanvas = achievementCanvas;
        skinMaster.mainMenuCanvas = mainMenu;
        skinMaster.achievementText = achievementText;
        skinMaster.cardSpheresList = cardSpheres;
        skinMaster.sc = score;
        skinMaster.ps = playerSpawner;
        skinMaster.playerSphere = sphere;
        // s1 to s5 repeat cardSpheres in card order.
        skinMaster.s1 = cardSpheres[0];
        skinMaster.s2 = cardSpheres[1];
        skinMaster.s3 = cardSpheres[2];
        skinMaster.s4 = cardSpheres[3];
        skinMaster.s5 = cardSpheres[4];

        // Starts the cylinder count at zero.
        planeSpawner.numberOfSyls = 0;
        planeSpawner.sphere = sphere;
        planeSpawner.jumpPlatformPrefab = jumpPad;
        planeSpawner.powerBoxPrefab = powerBox;
        planeSpawner.balloonPrefab = balloon;
        planeSpawner.planePrefab = plane;
        planeSpawner.cylinderPrefab = cylinder;
        planeSpawner.gameMaster = gameMaster;

        spum.glassSpherePrefab = glassSphere;
        spum.sphere = sphere;
        spum.planeSpawner = planeSpawner;
        spum.scatterButton = rotator.scatterButton;
        spum.bounceButton = rotator.bounceButton;
        spum.invisButton = rotator.invisButton;
        spum.rotatingBox = rotatingBox;
        spum.scatterPlanePrefab = scatterPlane;
        // A new Glass material is made on every load.
        spum.myGlass = new Material("Glass");
        spum.defaultSphereMaterial = skins[0];
        spum.sm = sound;

        pum.sphere = sphere;
        pum.force = 7;
        pum.powerUpCanvas = powerUpCanvas;
        pum.sm = sound;
        pum.planeSpawner = planeSpawner;

        bossSpawner.gm = gameMaster;
        bossSpawner.HackermanPrefab = boss;
        bossSpawner.sphere = sphere;
        bossSpawner.mainCamera = camera;

        cameraMotor.target = sphere;
        // These offsets match the camera's starting position, so the first frame does not jump.
        cameraMotor.xOffset = 6;
        cameraMotor.yOffset = 3;
        cameraMotor.horizionLine = horizon;

        follow.sphere = sphere;
        follow.scoreMaster = scoreMaster;
        // cylValue is set to 10.
        follow.cylValue = 10;
        follow.gm = gameMaster;
        abyssTrigger.sc = soundController;
        abyssTrigger.sphere = sphere;
        destroyerScript.sphere = sphere;
        destroyerScript.cylinderPrefab = cylinder;

        // c1 to c5 are the cards in order, democard1 to democard5.
        cardMaster.c1 = cards[0];
        cardMaster.c2 = cards[1];
        cardMaster.c3 = cards[2];
        cardMaster.c4 = cards[3];
        cardMaster.c5 = cards[4];
        cardMaster.sm = skinMaster;
    }
}
