/*
 * Builds the two scenes in code and gives each one's builder to Engine by name. BuildInit makes
 * the camera, the ring, the shop and the gif objects. BuildMain registers resources, then builds
 * the camera, the XR object, the axes, GameTracker, weapons, zombies, the dragon, the floor and
 * the HUD. Each step sets a script's references directly, and the UI helpers attach handlers as
 * listeners. Fill runs after a script's explicit wiring and fills only fields that are still
 * empty, so it never replaces a reference set earlier. BuildMain's order matters: the axes exist
 * before WeaponManager, and the resources before the rockets that use them.
 */
using System;
using System.Linq;
using System.Reflection;
using DigitalRuby.PyroParticles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The two scenes, "init" and "Main", built in code as the scene files would build them: the game's
/// objects with their scripts, each public reference a script uses set, and the buttons, toggles and
/// sliders wired to the game's handlers. Everything else keeps the scripts' own defaults; the art is
/// blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Only hands over the two builders; nothing is built until a scene of that name is loaded.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("init", BuildInit);
        Engine.RegisterScene("Main", BuildMain);
    }

    /// <summary>
    /// The false argument keeps the new object's local position, rotation and scale relative to its
    /// parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// RectTransform goes first in the list, so it is added before the other components.
    /// </summary>
    static GameObject UI(string name, GameObject parent, params Type[] components) =>
        Child(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

    /// <summary>
    /// Host.Click presses a button by invoking this same onClick.
    /// </summary>
    static GameObject Button(string name, GameObject parent, UnityAction handler)
    {
        GameObject go = UI(name, parent, typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(handler);
        return go;
    }

    /// <summary>
    /// isOn is set before the listener is added, so the starting state does not call the handler.
    /// The listener drops the new bool.
    /// </summary>
    static GameObject Toggle(string name, GameObject parent, bool isOn, UnityAction handler)
    {
        GameObject go = UI(name, parent, typeof(Toggle));
        go.GetComponent<Toggle>().isOn = isOn;
        go.GetComponent<Toggle>().onValueChanged.AddListener(on => handler());
        return go;
    }

    static GameObject Slider(string name, GameObject parent, UnityAction handler)
    {
        GameObject go = UI(name, parent, typeof(Slider));
        // The new value is dropped. The handler takes no argument.
        go.GetComponent<Slider>().onValueChanged.AddListener(v => handler());
        return go;
    }

    /// <summary>
    /// Clips("music", 18) gives clips named music0 through music17.
    /// </summary>
    static AudioClip[] Clips(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new AudioClip(name + i, 2f)).ToArray();

    /// <summary>
    /// Gives every engine-typed public reference of a script that is still empty a blank object of
    /// its own, named after the field, under the script's object (or under parent).
    /// </summary>
    static void Fill(Component script, GameObject parent = null, string prefix = "")
    {
        // Only public instance fields are filled. Properties and private fields are left alone.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // A field is skipped if it is already set, so earlier explicit wiring wins. It is also
            // skipped if its name lacks the prefix, if its type does not come from GameObject's
            // assembly, or if its type is any MonoBehaviour.
            if (f.GetValue(script) != null || !f.Name.StartsWith(prefix) || t.Assembly != typeof(GameObject).Assembly || typeof(MonoBehaviour).IsAssignableFrom(t))
                continue;
            // Engine types that none of the branches below cover keep null, and the field stays
            // empty.
            object value = null;
            if (t == typeof(GameObject))
                value = UI(f.Name, parent ?? script.gameObject);
            else if (typeof(Transform).IsAssignableFrom(t))
                value = UI(f.Name, parent ?? script.gameObject).transform;
            else if (typeof(Component).IsAssignableFrom(t))
                value = UI(f.Name, parent ?? script.gameObject, t).GetComponent(t);
            else if (t == typeof(AudioClip))
                value = new AudioClip(f.Name, 2f);
            else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
                value = Activator.CreateInstance(t);
            // A scrollbar made here is the only value given something beyond its defaults.
            if (value is Scrollbar bar)
                bar.size = 1f;
            if (value != null)
                f.SetValue(script, value);
        }
    }

    static void BuildInit()
    {
        GameObject cameraGO = new GameObject("PlaceRingCamera");
        var ringCamera = cameraGO.AddComponent<PlaceRingCamera>();
        GameObject background = UI("background", cameraGO, typeof(RawImage), typeof(AspectRatioFitter));
        ringCamera.background = background.GetComponent<RawImage>();
        // This gives the background a texture named defaultBackground before any script runs.
        ringCamera.background.texture = new Texture { name = "defaultBackground" };
        ringCamera.fit = background.GetComponent<AspectRatioFitter>();

        var ring = new GameObject("PlaceRing").AddComponent<PlaceRing>();
        ring.placeRingcamera = ringCamera;
        // The play button is held by no field, so Fill does not see it. Fill then gives blanks to
        // the ring's other empty references.
        Button("playButton", ring.gameObject, ring.ToPlaceRing);
        Fill(ring);

        var purchaser = new GameObject("Purchaser").AddComponent<Purchaser>();
        GameObject shop = purchaser.gameObject;
        // Each buy button is stored in its field before Fill, so Fill skips these five fields.
        purchaser.buyButtonGO = Button("buyButtonGO", shop, purchaser.toBuyProduct);
        purchaser.buyButtonBossesGO = Button("buyButtonBossesGO", shop, purchaser.toBuyBossesProduct);
        purchaser.buyButton600RocketGO = Button("buyButton600RocketGO", shop, purchaser.toBuy600RocketProduct);
        purchaser.buyAllButtonGO = Button("buyAllButtonGO", shop, purchaser.toBuyAllProduct);
        purchaser.buyButtonRESTORE = Button("buyButtonRESTORE", shop, purchaser.RestorePurchases);
        Fill(purchaser);

        var gif = new GameObject("GifAnimator").AddComponent<GifAnimator>();
        gif.explosion = UI("explosion", gif.gameObject, typeof(Image)).GetComponent<Image>();
        // This makes four sprites, frame0 to frame3.
        gif.frames = Enumerable.Range(0, 4).Select(i => new Sprite { name = "frame" + i }).ToArray();
    }

    static void RegisterResources()
    {
        // This registers Sfx/FX_BloodSplatter_2, then the same path with _Green and with _Blue.
        foreach (string blood in new[] { "", "_Green", "_Blue" })
            Engine.RegisterResource("Sfx/FX_BloodSplatter_2" + blood, new GameObject("FX_BloodSplatter_2" + blood));
        Engine.RegisterResource("Sfx/ExplosionFireScale", new GameObject("ExplosionFireScale", typeof(Explosion)));
    }

    static GameObject Rocket(string name)
    {
        var rocket = new GameObject(name, typeof(Rigidbody), typeof(FireProjectileScript));
        Child("fireball", rocket, typeof(Collider)).tag = "Fireball";
        // The same object is both registered under Prefabs/ and returned to be stored in the
        // launcher, so both refer to one instance.
        Engine.RegisterResource("Prefabs/" + name, rocket);
        return rocket;
    }

    static Zombie Zombie(string name, Vector3 position, string colliderTag, GameTracker tracker)
    {
        var go = new GameObject(name, typeof(Animator), typeof(Rigidbody));
        go.transform.position = position;
        go.GetComponent<Rigidbody>().isKinematic = true;
        var zombie = go.AddComponent<Zombie>();
        zombie.gameTracker = tracker;
        zombie.firePrefabs = Child("fire", go, typeof(FireConstantBaseScript));
        // Every public Zombie field whose name ends in Blood gets its own child. headBlood gets
        // BloodBodyPartHead; the others get BloodBodyPart.
        foreach (FieldInfo f in typeof(Zombie).GetFields().Where(f => f.Name.EndsWith("Blood")))
            f.SetValue(zombie, Child(f.Name, go, f.Name == "headBlood" ? typeof(BloodBodyPartHead) : typeof(BloodBodyPart)));

        // There are four hit parts, head, body, upperarmR and footDownR, and each points back to
        // this zombie. The body's part is "spine".
        zombie.head = Child("head", go, typeof(Collider), typeof(ZombieHeadCollider));
        zombie.head.GetComponent<ZombieHeadCollider>().zombie = zombie;
        var body = Child("body", go, typeof(Collider), typeof(ZombieBodyCollider)).GetComponent<ZombieBodyCollider>();
        body.zombie = zombie;
        body.part = "spine";
        zombie.upperarmR = Child("upperarmR", go, typeof(Collider), typeof(ZombieArmCollider));
        zombie.upperarmR.GetComponent<ZombieArmCollider>().zombie = zombie;
        zombie.upperarmR.GetComponent<ZombieArmCollider>().part = "upperarmR";
        zombie.footDownR = Child("footDownR", go, typeof(Collider), typeof(ZombieFootCollider));
        zombie.footDownR.GetComponent<ZombieFootCollider>().zombie = zombie;
        zombie.footDownR.GetComponent<ZombieFootCollider>().part = "footDownR";
        // All four parts share the zombie's tag, so zombie0's parts are all tagged
        // Zombie01Collider.
        foreach (GameObject part in new[] { zombie.head, body.gameObject, zombie.upperarmR, zombie.footDownR })
            part.tag = colliderTag;

        // This renderer is where "set … Renderer.isVisible" acts for this zombie.
        Child("renderer", go, typeof(MeshRenderer), typeof(ZombieObjectRenderer)).GetComponent<ZombieObjectRenderer>().zombie = zombie;
        // Fill comes last, so it fills only what the wiring above left empty.
        Fill(zombie);
        return zombie;
    }

    static RedDragonCustom Dragon(GameTracker tracker)
    {
        var go = new GameObject("redDragon", typeof(Animator));
        var dragon = go.AddComponent<RedDragonCustom>();
        dragon.gameTracker = tracker;
        dragon.fireDragon = Child("fireDragon", go, typeof(FireConstantBaseScript), typeof(FireParticleCollider));
        // Each public field ending in FirePrefabs gets its own fire child.
        foreach (FieldInfo f in typeof(RedDragonCustom).GetFields().Where(f => f.Name.EndsWith("FirePrefabs")))
            f.SetValue(dragon, Child(f.Name, go, typeof(FireConstantBaseScript)));
        foreach (Type part in new[] { typeof(DragonLeftArmCollider), typeof(DragonRightArmCollider), typeof(DragonLeftFootCollider), typeof(DragonRightFootCollider), typeof(DragonSheyaCollider), typeof(DragonHvostCollider) })
        {
            // The child is named by its type with "Collider" removed, so DragonLeftArmCollider
            // gives DragonLeftArm. Its part field gets the full type name. Each listed type must
            // declare public fields named dragon and part, or GetField returns null here.
            Component collider = Child(part.Name.Replace("Collider", ""), go, typeof(Collider), part).GetComponent(part);
            part.GetField("dragon").SetValue(collider, dragon);
            part.GetField("part").SetValue(collider, part.Name);
        }
        Fill(dragon);
        return dragon;
    }

    static void BuildMain()
    {
        // Resources are registered first, so they exist before the objects that use them.
        RegisterResources();

        var cameraGO = new GameObject("MainCamera", typeof(Camera));
        cameraGO.tag = "MainCamera";
        cameraGO.transform.position = new Vector3(0f, 27f, 0f);
        var xrGO = new GameObject("XRController", typeof(XRController), typeof(XRLightController), typeof(XRCameraController));
        xrGO.tag = "XRController";

        // The axes come first, so that their own Start runs before WeaponManager hides five of them.
        var axes = new GameObject[6];
        for (int i = 0; i < axes.Length; i++)
        {
            // Each of the six axes gets its own fire child and its own clip instances, even where
            // clip names repeat.
            axes[i] = new GameObject("axe" + i, typeof(Collider), typeof(Rigidbody), typeof(PlayLengthLoop), typeof(Pokeball));
            axes[i].GetComponent<PlayLengthLoop>().weaponLoopClip = new AudioClip("weaponLoop", 2f);
            Pokeball axe = axes[i].GetComponent<Pokeball>();
            axe.firePrefabs = Child("fire", axes[i], typeof(FireConstantBaseScript));
            axe.dropWeaponSoundClip = new AudioClip("dropWeapon", 1f);
        }

        var tracker = new GameObject("GameTracker").AddComponent<GameTracker>();
        GameObject gt = tracker.gameObject;
        tracker.camera = cameraGO.GetComponent<Camera>();
        tracker.ucamera = cameraGO.transform;
        tracker.useZombie = true;
        tracker.backgroundMusic = true;
        tracker.xRController = xrGO.GetComponent<XRController>();
        tracker.xRLightController = xrGO.GetComponent<XRLightController>();
        tracker.xRCameraController = xrGO.GetComponent<XRCameraController>();

        // The health collider is a child of the camera, so it moves with it. Only axes 0 to 3 are
        // set as its ignored colliders.
        var health = Child("MyHealthCollider", cameraGO, typeof(Collider)).AddComponent<MyHealthCollider>();
        health.tag = "BodyColliderMy";
        health.gameTracker = tracker;
        health.firePrefabs = Child("fire", health.gameObject, typeof(FireConstantBaseScript));
        health.ignoredCollider1 = axes[0];
        health.ignoredCollider2 = axes[1];
        health.ignoredCollider3 = axes[2];
        health.ignoredCollider4 = axes[3];

        var banner = new GameObject("BannerController", typeof(Animator)).AddComponent<BannerController>();
        banner.gameTracker = tracker;
        // The banner's Animator is the one on its own object. Fill then gives the clips and
        // uiManual blank values.
        banner.bannerAnimator = banner.GetComponent<Animator>();
        Fill(banner);
        tracker.bannerController = banner;
        tracker.bloodSplatter = new GameObject("BloodSplatter").AddComponent<BloodSplatter>();
        Fill(tracker.bloodSplatter);

        var weapons = new GameObject("WeaponManager", typeof(Animator)).AddComponent<WeaponManager>();
        GameObject wm = weapons.gameObject;
        tracker.weaponManager = weapons;
        weapons.gameTracker = tracker;
        // WeaponManager holds the same axes array, and each axe points back to it.
        weapons.pokeballgo = axes;
        foreach (GameObject axe in axes)
            axe.GetComponent<Pokeball>().weaponManager = weapons;
        // The launcher is a child of the camera. Its two rockets are also registered as
        // Prefabs/Rocket and Prefabs/RocketFatality.
        var launcher = Child("RocketLauncher", cameraGO, typeof(Animator), typeof(Collider)).AddComponent<RocketLauncher>();
        launcher.tag = "RocketLauncherCollider";
        launcher.weaponManager = weapons;
        launcher.rocket = Rocket("Rocket");
        launcher.rocketFatality = Rocket("RocketFatality");
        Fill(launcher);
        weapons.rocketLauncher = launcher.gameObject;
        weapons.switchWeaponBTRocket = Button("switchWeaponBTRocket", wm, weapons.switchWeapon);
        // Both switch buttons call the same switchWeapon.
        weapons.switchWeaponBTAxe = Button("switchWeaponBTAxe", wm, weapons.switchWeapon);
        weapons.meteorButton = Button("meteorButton", wm, weapons.startMeteor);
        weapons.toFireAxeButton = Button("toFireAxeButton", wm, weapons.startToFireAxeButton);
        weapons.toFireAxeText = UI("toFireAxeText", wm, typeof(Text));
        var swarm = new GameObject("MeteorSwarm").AddComponent<MeteorSwarmScript>();
        swarm.MeteorPrefab = new GameObject("Meteor", typeof(Collider), typeof(Rigidbody));
        Engine.RegisterResource("Prefabs/Meteor", swarm.MeteorPrefab);
        // The swarm is turned off only after its meteor is set and registered. WeaponManager keeps
        // the inactive swarm object.
        swarm.gameObject.SetActive(false);
        weapons.meteorPrefabs = swarm.gameObject;
        weapons.helpGO = UI("helpGO", wm);
        weapons.helpStep02ToMoveVector = UI("helpStep02ToMoveVector", weapons.helpGO, typeof(UILineRenderer), typeof(Animator));
        // The arrow starts where the axe is on the screen, in pixels.
        weapons.helpStep02ToMoveVector.transform.position = new Vector3(540f, 300f, 0f);
        // The first Fill puts blanks for the remaining helpStep fields under helpGO. The second
        // Fill then skips those, now set, and fills the rest under WeaponManager.
        // helpStep02ToMoveVector is already set, so both skip it.
        Fill(weapons, weapons.helpGO, "helpStep");
        Fill(weapons);

        // Four common zombies and three bosses are made, each with its own position and collider
        // tag.
        tracker.zombie0 = Zombie("zombie0", new Vector3(0f, 0f, 60f), "Zombie01Collider", tracker).gameObject;
        tracker.zombie1 = Zombie("zombie1", new Vector3(25f, 0f, 65f), "Zombie02Collider", tracker).gameObject;
        tracker.zombie2 = Zombie("zombie2", new Vector3(-25f, 0f, 65f), "Zombie03Collider", tracker).gameObject;
        tracker.zombie3 = Zombie("zombie3", new Vector3(0f, 0f, -70f), "Zombie04Collider", tracker).gameObject;
        tracker.zombieBoss = Zombie("zombieBoss", new Vector3(60f, 0f, 60f), "ZombieBoss1Collider", tracker).gameObject;
        tracker.zombieBossSubZero = Zombie("zombieBossSubZero", new Vector3(-60f, 0f, 60f), "SubZeroCollider", tracker).gameObject;
        tracker.zombieBoss2 = Zombie("zombieBoss2", new Vector3(60f, 0f, -60f), "ZombieBoss02Collider", tracker).gameObject;
        // The array order matters: indexes 0–3 are the common zombies, 4 is zombieBoss, 5 is
        // zombieBossSubZero and 6 is zombieBoss2.
        Zombie[] zombies = new[] { tracker.zombie0, tracker.zombie1, tracker.zombie2, tracker.zombie3, tracker.zombieBoss, tracker.zombieBossSubZero, tracker.zombieBoss2 }
            .Select(z => z.GetComponent<Zombie>()).ToArray();
        foreach (Zombie zombie in zombies.Take(4))
        {
            zombie.isFourWayFoot = true;
            zombie.isHaveABodyParts = true;
        }
        foreach (Zombie zombie in zombies.Skip(4))
            zombie.isBoss = true;
        zombies[5].isBossSubZero = true;
        // Only zombie0 and zombie1 get zombie detection.
        zombies[0].enableZombieDetect = true;
        zombies[1].enableZombieDetect = true;

        RedDragonCustom dragon = Dragon(tracker);
        tracker.redDragon = dragon.gameObject;
        var breath = dragon.fireDragon.GetComponent<FireParticleCollider>();
        // The breath holds each zombie by its slot, in the same order as the array.
        breath.zombie0_Zombie = zombies[0];
        breath.zombie1_Zombie = zombies[1];
        breath.zombie2_Zombie = zombies[2];
        breath.zombie3_Zombie = zombies[3];
        breath.zombieBoss_Zombie = zombies[4];
        breath.zombieBossSubZero_Zombie = zombies[5];
        breath.zombieBoss2_Zombie = zombies[6];
        breath.myHealthCollider = health;
        breath.gameTracker = tracker;

        var floor = new GameObject("floor", typeof(Collider)).AddComponent<PlaneCollider>();
        floor.tag = "PlaneCollider";
        // The floor is given axe 0 only.
        floor.weapon = axes[0].GetComponent<Pokeball>();
        // These two objects are only created. Nothing here points at them.
        new GameObject("scalableObject", typeof(Collider), typeof(onClickForScaling));
        new GameObject("CSharpscaling", typeof(CSharpscaling));

        // The pause menu and the HUD.
        tracker.buttonPause = Button("buttonPause", gt, tracker.toPause);
        tracker.buttonPlay = Button("buttonPlay", gt, tracker.toPlay);
        tracker.cheatCodeBTN = Button("cheatCodeBTN", gt, tracker.toCheatCodeIn);
        Button("cheatCodeOutBTN", gt, tracker.toCheatCodeOut);
        tracker.nextSongBTN = Button("nextSongBTN", gt, tracker.NextSong);
        tracker.restartGameBTN = Button("restartGameBTN", gt, tracker.RestartGame);
        tracker.restartGameARBTN = Button("restartGameARBTN", gt, tracker.reinitScene);
        tracker.exitGameBTN = Button("exitGameBTN", gt, tracker.ToExitGame);
        tracker.disableZombieBTN = Button("disableZombieBTN", gt, tracker.disableZombieHandler);
        // Both world buttons call noCameraModeOnChange2.
        tracker.changeWorld1GO = Button("changeWorld1GO", gt, tracker.noCameraModeOnChange2);
        tracker.changeWorld2GO = Button("changeWorld2GO", gt, tracker.noCameraModeOnChange2);
        tracker.resize_slomo = Button("slowMotionBTN", gt, tracker.toSlowMotion);
        // These three buttons are held by no tracker field.
        Button("switchSkyBTN", gt, tracker.switchSky);
        Button("recenterBTN", gt, tracker.recenterXR);
        Button("switchSFXBTN", gt, tracker.switchSFX);
        tracker.toBossButtons = UI("toBossButtons", gt);
        // The level buttons are children of toBossButtons. While that object is inactive, Usable
        // fails and Host.Click refuses all four.
        Button("toStartLevel14", tracker.toBossButtons, tracker.toStartLevel14);
        Button("toStartLevel24", tracker.toBossButtons, tracker.toStartLevel24);
        Button("toStartLevel34", tracker.toBossButtons, tracker.toStartLevel34);
        Button("toStartLevel44", tracker.toBossButtons, tracker.toStartLevel44);
        tracker.directionalLight = new GameObject("directionalLight", typeof(Light));
        tracker.shadowSlider = Slider("shadowSlider", gt, tracker.onChangeShadowSlider);
        tracker.volumeSlider = Slider("volumeSlider", gt, tracker.onChangeVolumeSlider);
        // Toggles start from the tracker's field values as they are now, before its Start runs.
        // surfaceShowTGL always starts on.
        tracker.godOnTGL = Toggle("godOnTGL", gt, tracker.iAmGod, tracker.godOnChange);
        tracker.bloodIsOnTGL = Toggle("bloodIsOnTGL", gt, tracker.bloodIsOn, tracker.bloodOnChange);
        tracker.displayDebugInfoTGL = Toggle("displayDebugInfoTGL", gt, tracker.displayDebugInfo, tracker.displayDebugInfoOnChange);
        tracker.freezeYTGL = Toggle("freezeYTGL", gt, tracker.freezeY, tracker.freezeYOnChange);
        tracker.extraBloodTGL = Toggle("extraBloodTGL", gt, tracker.extraBloodMode, tracker.extraBloodModeOnChange);
        tracker.clearBloodRoundTGL = Toggle("clearBloodRoundTGL", gt, tracker.clearBloodAfterRound, tracker.clearBloodAfterRoundOnChange);
        tracker.detectSunTGL = Toggle("detectSunTGL", gt, tracker.detectSun, tracker.detectSunChange);
        tracker.surfaceShowTGL = Toggle("surfaceShowTGL", gt, true, tracker.surfaceShowChange);
        tracker.noCameraModeTGL = Toggle("noCameraModeTGL", gt, tracker.noCameraMode, tracker.noCameraModeOnChange);
        // The resize fields reuse controls already made; no new objects are created.
        tracker.resize_pause = tracker.buttonPause;
        tracker.resize_play = tracker.buttonPlay;
        tracker.resize_cheatcode = tracker.cheatCodeBTN;
        tracker.resize_volume = tracker.volumeSlider;
        tracker.resize_changeW1 = tracker.changeWorld1GO;
        tracker.resize_changeW2 = tracker.changeWorld2GO;
        tracker.resize_meteor = weapons.meteorButton;
        tracker.resize_fireaxe = weapons.toFireAxeButton;
        tracker.resize_pickaxe = weapons.switchWeaponBTRocket;
        // There are 18 music clips and 6 damage clips. sfxGameObject and videoEvents are empty
        // arrays, not null, so Fill skips them.
        tracker.sfxMusicClip = Clips("music", 18);
        tracker.sfxToDamageClip = Clips("damage", 6);
        tracker.sfxGameObject = new GameObject[0];
        tracker.videoEvents = new float[0];
        // The tracker's Fill runs last of all, after every explicit reference has been set.
        Fill(tracker);
    }
}
