/*
 * Runs a round-based shooter against zombie and boss enemies, and drives the audio, slow motion,
 * pause menu and device-specific layout that go with it. Start wires everything up and then, one
 * second later, starts the first round. From then on Update runs enemy behaviour, slow-motion
 * ramps, the timer and the finish checks each frame. addKilledZombie is the hub of progress: kill
 * counts lead to rounds two to four, then a boss fight, a "finish him" phase and a fatality.
 * roundCompleteReStartWithParam then either moves to the next level or, after death, resets to
 * level 1. State is shared through many flags, so the order of calls matters.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

using System;

public class GameTracker : MonoBehaviour {

    //PUBLIC PARAM
    public Camera camera;

    public Transform ucamera;

    public int gameLevel = 1;

    public bool showHowToPlay = true;

    public int showManualWhileKilled = 6;
    public int showSuperManualWhileKilled = 3;

    public Transform surface;

    public BannerController bannerController;

    public WeaponManager weaponManager;

    public Text gameLevelText;

    public Animator gameLevelTextAnimator;

    /// <summary>
    /// Player health as a fraction from 1 (full) down to 0 (dead), shown directly as the scrollbar
    /// size.
    /// </summary>
    private float myDamage = 1;

    private AudioSource clickSound;
    public AudioClip clickSoundClip;
    
    //SAVE TIME
    public GameObject resize_banner;
    public GameObject resize_hud;
    public GameObject resize_manual;
    public GameObject resize_play;

    public GameObject resize_pause;

    public GameObject resize_meteor;
    public GameObject resize_fireaxe;
    public GameObject resize_slomo;
    public GameObject resize_pickaxe;
    public GameObject resize_docslomo;
    public GameObject resize_docpickaxe;
    public GameObject resize_docslomo2;
    public GameObject resize_docpickaxe2;
    public GameObject resize_text1;
    public GameObject resize_text2;
    public GameObject resize_text3;
    public GameObject resize_text4;

    public GameObject resize_volume;
    public GameObject resize_cheatcode;

    public GameObject resize_changeW1;
    public GameObject resize_changeW2;


    /// <summary>
    /// Found by tag in Start; also used by recenterXR.
    /// </summary>
    private XRController xr;
    /// <summary>
    /// True when the XR capabilities report horizontal or vertical surface estimation; while true
    /// the camera height is never pinned and the freeze-Y toggle stays hidden.
    /// </summary>
    private bool arKitSupport;

    /// <summary>
    /// Stays false until startFirstRound runs, so Update skips enemy logic, slow-motion ramps, the
    /// timer and round checks during the first second after Start.
    /// </summary>
    private bool roundInitialied;

    /// <summary>
    /// Start must finish before any other method here runs, because it creates the AudioSources and
    /// caches the Zombie components that almost every other method uses.
    /// </summary>
    void Start () {

        xr = GameObject.FindWithTag("XRController").GetComponent<XRController>();
        XRCapabilities ARCapabilities = xr.GetCapabilities();

        // With surface estimation the camera height is left free, so freezeY is forced off;
        // otherwise freezeY keeps its inspector value and Update, FixedUpdate and LateUpdate pin
        // the camera to y = 27.
        if (ARCapabilities.IsSurfaceEstimationHorizontalOnly() || ARCapabilities.IsSurfaceEstimationHorizontalAndVertical()) {
            
            arKitSupport = true;
            freezeY = false;
            freezYLabel.SetActive(false);
            
        } else {
            arKitSupport = false;
        }



        Debug.Log("SystemInfo.deviceModel " + SystemInfo.deviceModel);
        Debug.Log("SystemInfo.deviceName " + SystemInfo.deviceName);

        // Height divided by width, so portrait screens give values above 1. For example, 2436 by
        // 1125 pixels gives about 2.165, which falls inside the 2.1 to 2.2 window below and
        // applies the whole layout shift.
        float screenAspect = (1.0f * Screen.height / (1.0f * Screen.width));

        //IPHONE X
        if (2.1 < screenAspect && screenAspect < 2.2)
        {
            Debug.Log("iPhone X");

            // The banner moves up 80 units and is scaled to 3; the HUD, manual, play, pause and
            // weapon-change elements move down 80 units to match.
            RectTransform resize_banner_rect = resize_banner.GetComponent<RectTransform>();
            resize_banner_rect.localPosition = new Vector3(resize_banner_rect.localPosition.x, resize_banner_rect.localPosition.y + 80f, resize_banner_rect.localPosition.z);
            resize_banner_rect.localScale = new Vector3(3f, 3f, 3f);

            RectTransform resize_hud_rect = resize_hud.GetComponent<RectTransform>();
            resize_hud_rect.localPosition = new Vector3(resize_hud_rect.localPosition.x, resize_hud_rect.localPosition.y - 80f, resize_hud_rect.localPosition.z);

            RectTransform resize_manual_rect = resize_manual.GetComponent<RectTransform>();
            resize_manual_rect.localPosition = new Vector3(resize_manual_rect.localPosition.x, resize_manual_rect.localPosition.y - 80f, resize_manual_rect.localPosition.z);

            RectTransform resize_play_rect = resize_play.GetComponent<RectTransform>();
            resize_play_rect.localPosition = new Vector3(resize_play_rect.localPosition.x, resize_play_rect.localPosition.y - 80f, resize_play_rect.localPosition.z);
            RectTransform resize_pause_rect = resize_pause.GetComponent<RectTransform>();
            resize_pause_rect.localPosition = new Vector3(resize_pause_rect.localPosition.x, resize_pause_rect.localPosition.y - 80f, resize_pause_rect.localPosition.z);


            RectTransform resize_changeW1_rect = resize_changeW1.GetComponent<RectTransform>();
            resize_changeW1_rect.localPosition = new Vector3(resize_changeW1_rect.localPosition.x, resize_changeW1_rect.localPosition.y - 80f, resize_changeW1_rect.localPosition.z);
            RectTransform resize_changeW2_rect = resize_changeW2.GetComponent<RectTransform>();
            resize_changeW2_rect.localPosition = new Vector3(resize_changeW2_rect.localPosition.x, resize_changeW2_rect.localPosition.y - 80f, resize_changeW2_rect.localPosition.z);

            // Meteor and fire-axe buttons move right by 80 units, while slow-motion and pickaxe
            // buttons move left by 80.
            RectTransform resize_meteor_rect = resize_meteor.GetComponent<RectTransform>();
            resize_meteor_rect.localPosition = new Vector3(resize_meteor_rect.localPosition.x + 80, resize_meteor_rect.localPosition.y, resize_meteor_rect.localPosition.z);

            RectTransform resize_fireaxe_rect = resize_fireaxe.GetComponent<RectTransform>();
            resize_fireaxe_rect.localPosition = new Vector3(resize_fireaxe_rect.localPosition.x + 80, resize_fireaxe_rect.localPosition.y, resize_fireaxe_rect.localPosition.z);

            RectTransform resize_slomo_rect = resize_slomo.GetComponent<RectTransform>();
            resize_slomo_rect.localPosition = new Vector3(resize_slomo_rect.localPosition.x - 80, resize_slomo_rect.localPosition.y, resize_slomo_rect.localPosition.z);

            RectTransform resize_pickaxe_rect = resize_pickaxe.GetComponent<RectTransform>();
            resize_pickaxe_rect.localPosition = new Vector3(resize_pickaxe_rect.localPosition.x - 80, resize_pickaxe_rect.localPosition.y, resize_pickaxe_rect.localPosition.z);

            // The four doc elements shift diagonally, left by 80 and up by 80.
            RectTransform resize_docslomo_rect = resize_docslomo.GetComponent<RectTransform>();
            resize_docslomo_rect.localPosition = new Vector3(resize_docslomo_rect.localPosition.x - 80, resize_docslomo_rect.localPosition.y + 80, resize_docslomo_rect.localPosition.z);

            RectTransform resize_docpickaxe_rect = resize_docpickaxe.GetComponent<RectTransform>();
            resize_docpickaxe_rect.localPosition = new Vector3(resize_docpickaxe_rect.localPosition.x - 80, resize_docpickaxe_rect.localPosition.y + 80, resize_docpickaxe_rect.localPosition.z);

            RectTransform resize_docslomo2_rect = resize_docslomo2.GetComponent<RectTransform>();
            resize_docslomo2_rect.localPosition = new Vector3(resize_docslomo2_rect.localPosition.x - 80, resize_docslomo2_rect.localPosition.y + 80, resize_docslomo2_rect.localPosition.z);

            RectTransform resize_docpickaxe2_rect = resize_docpickaxe2.GetComponent<RectTransform>();
            resize_docpickaxe2_rect.localPosition = new Vector3(resize_docpickaxe2_rect.localPosition.x - 80, resize_docpickaxe2_rect.localPosition.y + 80, resize_docpickaxe2_rect.localPosition.z);


            RectTransform resize_text1_rect = resize_text1.GetComponent<RectTransform>();
            resize_text1_rect.localPosition = new Vector3(resize_text1_rect.localPosition.x, resize_text1_rect.localPosition.y - 80, resize_text1_rect.localPosition.z);

            RectTransform resize_text2_rect = resize_text2.GetComponent<RectTransform>();
            resize_text2_rect.localPosition = new Vector3(resize_text2_rect.localPosition.x, resize_text2_rect.localPosition.y - 80, resize_text2_rect.localPosition.z);

            RectTransform resize_text3_rect = resize_text3.GetComponent<RectTransform>();
            resize_text3_rect.localPosition = new Vector3(resize_text3_rect.localPosition.x, resize_text3_rect.localPosition.y - 80, resize_text3_rect.localPosition.z);

            RectTransform resize_text4_rect = resize_text4.GetComponent<RectTransform>();
            resize_text4_rect.localPosition = new Vector3(resize_text4_rect.localPosition.x, resize_text4_rect.localPosition.y - 80, resize_text4_rect.localPosition.z);


            RectTransform resize_volume_rect = resize_volume.GetComponent<RectTransform>();
            resize_volume_rect.localPosition = new Vector3(resize_volume_rect.localPosition.x, resize_volume_rect.localPosition.y - 80, resize_volume_rect.localPosition.z);


            // The cheat-code box is re-centred horizontally, raised 450 units and given a size
            // delta of 0 by 120.
            RectTransform resize_cheatcode_rect = resize_cheatcode.GetComponent<RectTransform>();
            resize_cheatcode_rect.localPosition = new Vector3(0, resize_cheatcode_rect.localPosition.y + 450, resize_cheatcode_rect.localPosition.z);
            resize_cheatcode_rect.sizeDelta = new Vector2(0f, 120f);
        }

        Debug.Log("LEVEL LOADER Start " + Screen.width+ " "+Screen.height+ " "+Screen.dpi);

        // Each sound gets its own AudioSource on this object, so a click, a hit sound, music and
        // banner audio can play over each other without cutting one another off.
        clickSound = gameObject.AddComponent<AudioSource>();
        clickSound.clip = clickSoundClip;

        Debug.Log("GameTracker 1");

        // The game starts unpaused, so only the pause button is shown and every pause-menu control
        // is hidden; toPause and toPlay switch these same objects later.
        buttonPlay.SetActive(false);
        buttonPause.SetActive(true);

        shadowSlider.SetActive(false);
        // The shadow and volume sliders are loaded from the current light strength and music
        // volume, so opening the menu shows the values in use.
        shadowSlider.GetComponent<Slider>().value = directionalLight.GetComponent<Light>().shadowStrength;

        volumeSlider.SetActive(false);
        volumeSlider.GetComponent<Slider>().value = sfxMusicVolume;


        nextSongBTN.SetActive(false);
        restartGameBTN.SetActive(false);
        restartGameARBTN.SetActive(false);
        exitGameBTN.SetActive(false);
        bloodIsOnTGL.SetActive(false);
        godOnTGL.SetActive(false);
        detectSunTGL.SetActive(false);
        surfaceShowTGL.SetActive(false);
        displayDebugInfoTGL.SetActive(false);
        freezeYTGL.SetActive(false);
        extraBloodTGL.SetActive(false);
        clearBloodRoundTGL.SetActive(false);
        noCameraModeTGL.SetActive(false);
        pauseBack.SetActive(false);
        cheatCodeBTN.SetActive(false);
        disableZombieBTN.SetActive(false);
        toBossButtons.SetActive(false);
        debugInfoGroup.SetActive(false);

        // PlayerPrefs.GetInt returns 0 when the key has never been saved, so a first run shows 0
        // all-time kills.
        totalKilledForAllTime = PlayerPrefs.GetInt("totalKilledForAllTime");
        totalKilledForAllTimeText.text = totalKilledForAllTime.ToString();

        // These sources must exist before switchSFXenabled and playBackgroundMusic run further
        // down, because both use sfxMusic at once.
        sfxTinnitus = gameObject.AddComponent<AudioSource>();
        sfxTinnitus.clip = sfxTinnitusClip;
        sfxTinnitus.volume = 0.6f;

        sfxMusic = gameObject.AddComponent<AudioSource>();
        sfxMusic.loop = true;
        sfxToDamage = gameObject.AddComponent<AudioSource>();

        sfxBanner = gameObject.AddComponent<AudioSource>();


        sfxSlowMoStart = gameObject.AddComponent<AudioSource>();
        sfxSlowMoStart.clip = sfxSlowMoStartClip;
        sfxSlowMoStop = gameObject.AddComponent<AudioSource>();
        sfxSlowMoStop.clip = sfxSlowMoStopClip;
        sfxMusic.volume = sfxMusicVolume;
        sfxSlowMoStop.volume = sfxSlowMoVolume;
        sfxSlowMoStart.volume = sfxSlowMoVolume;

        // Stored so detectSunChange can put the sun back to this rotation when sun detection is
        // switched off.
        sunlightControllerTransformStored = sunlightControllerTransform.eulerAngles;

        Debug.Log("GameTracker 3");
        // Applies the starting music and sound-effect flags: music plays or stops, and every
        // object in sfxGameObject is turned on or off.
        switchSFXenabled();


        Debug.Log("GameTracker 4");

        Debug.Log("GameTracker 5");
        // Which enemies exist in round 1 comes only from the enabled flags; by default only
        // zombie0 and zombie1 are on.
        zombie0.SetActive(zombie0enabled);
        zombie1.SetActive(zombie1enabled);
        zombie2.SetActive(zombie2enabled);
        zombie3.SetActive(zombie3enabled);
        zombieBoss.SetActive(zombieBossenabled);
        zombieBossSubZero.SetActive(zombieBossSubZeroenabled);
        zombieBoss2.SetActive(zombieBoss2enabled);
        redDragon.SetActive(redDragonenabled);

        // Cached once so per-frame code such as zombieFunctions and toPitchSounds does not call
        // GetComponent every frame.
        zombie0_Zombie = zombie0.GetComponent<Zombie>();
        zombie1_Zombie = zombie1.GetComponent<Zombie>();
        zombie2_Zombie = zombie2.GetComponent<Zombie>();
        zombie3_Zombie = zombie3.GetComponent<Zombie>();
        zombieBoss_Zombie = zombieBoss.GetComponent<Zombie>();
        zombieBossSubZero_Zombie = zombieBossSubZero.GetComponent<Zombie>();
        zombieBoss2_Zombie = zombieBoss2.GetComponent<Zombie>();
        redDragonScript = redDragon.GetComponent<RedDragonCustom>();

        playBackgroundMusic();

        gameLevelText.text = gameLevel.ToString();

        clearSuperMobieFilledImage();


        // Applies the starting noCameraMode value without flipping it, which chooses the camera
        // clear mode and skybox state.
        noCameraModeOnChange();



        BloodSky();

        // Delays the round start by one second, and with it the roundInitialied flag that Update
        // checks.
        Invoke("startFirstRound", 1);
    }



    /// <summary>
    /// Marks the round as running, shows the fight banner and resets the timer base, so the clock
    /// reads 00:00 at every round or level start.
    /// </summary>
    void startFirstRound() {
        roundInitialied = true;

        bannerController.showRoundFight();


        totalTime = Time.time;
        outputTime();
    }


    /// <summary>
    /// Seconds since the last startFirstRound, measured on the scaled clock, so slow motion slows
    /// the timer and pause stops it.
    /// </summary>
    private float goalTime;
    private float totalTime;
    public Text timerText;

    /// <summary>
    /// Splits the elapsed seconds into minutes and seconds. For example, 125.7 seconds gives 2 and
    /// 5, shown as "02:05"; the "00" format pads to at least two digits and does not cap the
    /// minutes.
    /// </summary>
    void outputTime() {

        goalTime = Time.time - totalTime;
        int time_outputM = Mathf.FloorToInt(goalTime / 60);
        int time_outputS = Mathf.FloorToInt(goalTime % 60);
        timerText.text = string.Format("{0:00}:{1:00}", time_outputM, time_outputS);
    }


    /// <summary>
    /// Reloads whatever scene is active at the time, which throws away all state held by this
    /// object.
    /// </summary>
    public void reinitScene() {

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);


    }


    //RESTART AFTER DEAD
    void resetMyDamage()
    {
        // Restores full health and the alive state; called only from the restart path, before the
        // enemies respawn.
        myDamage = 1;

        myDamageScroll.size = myDamage;
        iAmDead = false;
    }


    /// <summary>
    /// Marks the player dead, replaces any queued banner triggers with the death banner, and after
    /// 8 scaled seconds runs a full reset back to level 1.
    /// </summary>
    void toDead() {

        iAmDead = true;

        bannerController.clearTriggers();

        bannerController.showYouDead();


        Invoke("toDeadRestart", 8f);
    }

    /// <summary>
    /// The true argument makes roundCompleteReStartWithParam reset to level 1 and turn the tutorial
    /// back on, instead of moving to the next level.
    /// </summary>
    void toDeadRestart()
    {
        roundCompleteReStartWithParam(true);

    }

    /// <summary>
    /// The hit sound is picked by index 0 to 5, so this array needs at least six clips.
    /// </summary>
    public Scrollbar myDamageScroll;
    public AudioClip[] sfxToDamageClip;

    AudioSource sfxToDamage;

    /// <summary>
    /// Set by toDead and cleared only by resetMyDamage, so it blocks further damage during the
    /// 8-second death delay.
    /// </summary>
    private bool iAmDead;

    /// <summary>
    /// Called when an enemy hits the player with dmg as a fraction of full health. For example,
    /// with dmg 0.3 the health goes 1 to 0.7, 0.4, 0.1, then -0.2, which is clamped to 0, so the
    /// fourth hit kills. Hits are ignored after death and during the "finish him" phase.
    /// </summary>
    public void myHint(float dmg)
    {

        if (iAmDead || toFinishHim)
        {
            return;
        }

        ToBloodSplatter();
        // In god mode the splatter, sound and tinnitus counting still happen, but health never
        // drops.
        if (!iAmGod)
        {
            myDamage -= dmg;

            myDamageScroll.size = myDamage;
        }

        // Random.Range with integers leaves out the upper bound, so this picks a clip from 0 to 5.
        int sfxRANDOM2_HINT = UnityEngine.Random.Range(0, 6);

        sfxToDamage.clip = sfxToDamageClip[sfxRANDOM2_HINT];
        sfxToDamage.Play();

        BloodSky();

        // The clamp keeps the scrollbar size from going below 0 before the death check.
        if (myDamage < 0)
            myDamage = 0;
        if (!iAmDead && myDamage <= 0f)
        {
            toDead();
        }

    }


    public MeshRenderer skyLow;
    public MeshRenderer skyHigh;
    private Material[] mats;

    private void BloodSky()
    {
    }


    /// <summary>
    /// Returns the angle from the first point to the second in degrees, from -180 to 180. For
    /// example, (0,0) to (0,1) gives 90.
    /// </summary>
    public float Angle2D(float x1, float y1, float x2, float y2)
    {
        return (Mathf.Atan2(y2 - y1, x2 - x1) * 180 / Mathf.PI);
    }


    public BloodSplatter bloodSplatter;
    /// <summary>
    /// Counts hits that come less than 2 scaled seconds apart; ToBloodSplatterUpdate clears it once
    /// 2 seconds pass without a hit.
    /// </summary>
    private int totalHintPerSecond;
    private float totalHintPerSecondTimer;
    private bool isTinnitus;

    /// <summary>
    /// Each hit adds blood and bumps the burst counter. The eighth hit in a burst (counter above 7)
    /// starts tinnitus and resets the count, unless tinnitus is already playing.
    /// </summary>
    public void ToBloodSplatter()
    {
        bloodSplatter.toHintBlood();
        totalHintPerSecond++;
        totalHintPerSecondTimer = Time.time;

        if (totalHintPerSecond > 7 && !isTinnitus)
        {
            toTinnitus();
            totalHintPerSecond = 0;
        }
    }

    /// <summary>
    /// Runs every frame from Update, so a gap of more than 2 scaled seconds between hits starts a
    /// new burst.
    /// </summary>
    private void ToBloodSplatterUpdate()
    {
        if (Time.time - totalHintPerSecondTimer > 2f)
            totalHintPerSecond = 0;
    }

    /// <summary>
    /// The exit is queued on scaled time, so while slowed the 2 seconds last longer in real time.
    /// toPlay cancels this exit and clears isTinnitus itself.
    /// </summary>
    private void toTinnitus()
    {
        isTinnitus = true;
        toSlowMotionTinnitus();
        sfxTinnitus.Play();

        Invoke("toSlowMotionOutTinnitus", 2f);
    }

    /// <summary>
    /// Forcing toSlowMo to false makes toSlowMotionWithoutFX take its slow-down branch whatever the
    /// current state.
    /// </summary>
    public void toSlowMotionTinnitus()
    {
        toSlowMo = false;
        toSlowMotionWithoutFX();
    }

    /// <summary>
    /// Forcing toSlowMo to true makes toSlowMotionWithoutFX take its speed-up branch, so the ramp
    /// back to normal speed starts.
    /// </summary>
    public void toSlowMotionOutTinnitus()
    {
        isTinnitus = false;
        toSlowMo = true;
        toSlowMotionWithoutFX();
    }


    public bool backgroundMusic = false;
    public bool sfxEnabled;

    public AudioClip[] sfxMusicClip;	        // 0..11 zombie mode // 12..15 zombie boss mode //16,17 Win And Lose
    AudioSource sfxMusic;
    AudioSource sfxBanner;

    public AudioClip sfxTinnitusClip;
    AudioSource sfxTinnitus;



    /// <summary>
    /// Index of the round track chosen by playBackgroundMusic; playBackgroundMusicContinue plays it
    /// again after the after-round track.
    /// </summary>
    private int currentMusicID;

    /// <summary>
    /// Objects switched on or off all together by switchSFXenabled to follow sfxEnabled.
    /// </summary>
    public GameObject[] sfxGameObject;

    /// <summary>
    /// Base music volume; every other volume level is a fraction of it and the volume slider
    /// overwrites it.
    /// </summary>
    private float sfxMusicVolume = 0.75f;

    /// <summary>
    /// Flips both flags together, so if they start different from each other they stay different.
    /// </summary>
    public void switchSFX()
    {
        backgroundMusic = !backgroundMusic;
        sfxEnabled = !sfxEnabled;

        switchSFXenabled();
    }

    /// <summary>
    /// Applies the flags without changing them; an empty sfxGameObject array leaves only the music
    /// affected.
    /// </summary>
    public void switchSFXenabled()
    {

        if (backgroundMusic)
            sfxMusic.Play();
        else
            sfxMusic.Stop();


        if (sfxGameObject.Length > 0)
        {
            foreach (GameObject sfxGO in sfxGameObject)
            {
                sfxGO.SetActive(sfxEnabled);
            }

        }
    }

    public float[] videoEvents;

    /// <summary>
    /// Level 3 plays music at one fifth of the base volume, for example 0.75 becomes 0.15; every
    /// other level uses the base volume.
    /// </summary>
    public void setBackgroundVolume()
    {
        if (gameLevel == 3)
            sfxMusic.volume = sfxMusicVolume / 5f;
        else
            sfxMusic.volume = sfxMusicVolume;
    }

    /// <summary>
    /// Picks a random round track by level, using the integer Random.Range that leaves out the
    /// upper bound. Level 4 picks 12 to 15, below 4 picks 0 to 11, and above 4 picks 0 to 15.
    /// Levels 0 to 3 can reach this method through the level-jump buttons and restarts.
    /// </summary>
    public void playBackgroundMusic()
    {
        if (gameLevel == 4)
        {
            currentMusicID = UnityEngine.Random.Range(12, 16);
        }
        else
        {
            if (gameLevel < 4)
                currentMusicID = UnityEngine.Random.Range(0, 12);
            else if (gameLevel > 4)
                currentMusicID = UnityEngine.Random.Range(0, 16);
        }



        // The volume is set before Play, so the new track starts at the level-based volume.
        setBackgroundVolume();
        Debug.Log("playBackgroundMusic " + sfxMusic.volume);

        sfxMusic.clip = sfxMusicClip[currentMusicID];
        sfxMusic.Play();
    }

    /// <summary>
    /// Puts the chosen round track back after playBackgroundMusicAfterRound swapped in a win or
    /// lose clip, without picking a new one.
    /// </summary>
    public void playBackgroundMusicContinue()
    {

        setBackgroundVolume();
        Debug.Log("playBackgroundMusicContinue " + sfxMusic.volume);
        sfxMusic.clip = sfxMusicClip[currentMusicID];
        sfxMusic.Play();

    }


    /// <summary>
    /// Also used by toPlay after a pause. It ignores afterRoundTime, so the music returns to the
    /// normal level-based volume even between rounds.
    /// </summary>
    public void backgroundMusicSetDefaultVolume()
    {
        setBackgroundVolume();

        Debug.Log("backgroundMusicSetDefaultVolume " + sfxMusic.volume);
    }



    /// <summary>
    /// Picks clip 16 or 17 at random, which needs at least 18 clips in sfxMusicClip. The volume
    /// drops to two thirds of the base, for example 0.75 becomes 0.5.
    /// </summary>
    public void playBackgroundMusicAfterRound()
    {
        int sfxRANDOMMusic = UnityEngine.Random.Range(0, 2);
        if (sfxRANDOMMusic == 0)
            sfxMusic.clip = sfxMusicClip[16];
        else
            sfxMusic.clip = sfxMusicClip[17];
        sfxMusic.Play();

        sfxMusic.volume = sfxMusicVolume / 1.5f;
    }



    /// <summary>
    /// Each Update call during a ramp moves timeScale by 0.04. Going down from 1.0 takes 18 steps
    /// and stops at about 0.28, because the step that crosses 0.3 is still applied. Going up ends
    /// snapped to exactly 1.0.
    /// </summary>
    private float currentSlowMoStep = 0.04f;
    private float currentSlowMoMin = 0.3f;
    private float currentSlowMoMax = 1.0f;
    private float sfxSlowMoVolume = 0.4f;

    public AudioClip sfxSlowMoStartClip;
    AudioSource sfxSlowMoStart;
    public AudioClip sfxSlowMoStopClip;
    AudioSource sfxSlowMoStop;

    private bool toSlowMoDown = false;
    private bool toSlowMoUp = false;

    /// <summary>
    /// Runs one step per frame while toSlowMoDown is set. The flag clears on the first call that
    /// finds timeScale at or below the minimum.
    /// </summary>
    public void toSlowMotionDown()
    {
        if (toSlowMoDown)
        {
            if (Time.timeScale > (currentSlowMoMin))
            {
                Time.timeScale -= currentSlowMoStep;
                toPitchSounds();

                // Scaling the physics step with timeScale keeps the number of physics steps per
                // real second the same. For example, at 0.5 the step becomes 0.01.
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
            else
            {
                toSlowMoDown = false;
            }
        }
    }

    /// <summary>
    /// Unlike the ramp down, the last step snaps timeScale and fixedDeltaTime to exact normal
    /// values, so rounding errors from repeated 0.04 steps do not last.
    /// </summary>
    public void toSlowMotionUp()
    {
        if (toSlowMoUp)
        {
            if (Time.timeScale < (currentSlowMoMax))
            {
                Time.timeScale += currentSlowMoStep;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
                toPitchSounds();
            }
            else
            {
                toSlowMoUp = false;
                Time.timeScale = currentSlowMoMax;
                Time.fixedDeltaTime = 0.02f;
                toPitchSounds();
            }
        }
    }

    /// <summary>
    /// Stops any ramp at once and restores normal speed, physics step and pitch; toPlay uses it
    /// when fixedDeltaTime is still below normal.
    /// </summary>
    public void toSlowMotionStop()
    {
        toSlowMo = false;
        toSlowMoDown = false;
        toSlowMoUp = false;
        Time.timeScale = currentSlowMoMax;
        Time.fixedDeltaTime = 0.02f;

        toPitchSounds();
    }

    /// <summary>
    /// True while slowed or ramping down; the toggles below read it to decide which way to go.
    /// </summary>
    private bool toSlowMo = false;
    /// <summary>
    /// Toggles slow motion. Going in starts the ramp down, plays the start sound from 0.3 seconds
    /// into its clip and lowers the music. Going out starts the ramp up, plays the stop sound from
    /// 0.9 seconds in and restores the music.
    /// </summary>
    public void toSlowMotion()
    {
        Debug.Log("toSlowMotion");

        if (!toSlowMo)
        {
            toSlowMo = true;
            toSlowMoUp = false;
            toSlowMoDown = true;
            sfxSlowMoStart.time = 0.3f;
            sfxSlowMoStart.Play();

            toSceneMusicVolumeDown();
        }
        else
        {
            toSlowMo = false;
            toSlowMoUp = true;
            toSlowMoDown = false;
            sfxSlowMoStop.time = 0.9f;
            sfxSlowMoStop.Play();

            toSceneMusicVolumeUp();
        }

    }

    /// <summary>
    /// Same state changes as toSlowMotion, but neither sound is played; only the start offsets are
    /// set.
    /// </summary>
    public void toSlowMotionWithoutFX()
    {
        Debug.Log("toSlowMotionWithoutFX");
        if (!toSlowMo)
        {
            toSlowMo = true;
            toSlowMoUp = false;
            toSlowMoDown = true;
            sfxSlowMoStart.time = 0.3f;
            toSceneMusicVolumeDown();
        }
        else
        {
            toSlowMo = false;
            toSlowMoUp = true;
            toSlowMoDown = false;
            sfxSlowMoStop.time = 0.9f;

            toSceneMusicVolumeUp();
        }

    }

    public AudioSource zmb1Song;
    public AudioSource zmb2Song;

    /// <summary>
    /// Every pitch follows timeScale, so audio slows and deepens with the game. It is called on
    /// each ramp step, and only enabled enemies are told to update.
    /// </summary>
    public void toPitchSounds()
    {
        sfxMusic.pitch = Time.timeScale;
        zmb1Song.pitch = Time.timeScale;
        zmb2Song.pitch = Time.timeScale;
        sfxToDamage.pitch = Time.timeScale;
        if (zombie0enabled)
            zombie0_Zombie.toPitchSounds();
        if (zombie1enabled)
            zombie1_Zombie.toPitchSounds();
        if (zombie2enabled)
            zombie2_Zombie.toPitchSounds();
        if (zombie3enabled)
            zombie3_Zombie.toPitchSounds();
        if (zombieBossenabled)
            zombieBoss_Zombie.toPitchSounds();
        if (zombieBossSubZeroenabled)
            zombieBossSubZero_Zombie.toPitchSounds();
        if (zombieBoss2enabled)
            zombieBoss2_Zombie.toPitchSounds();
        if (redDragonenabled)
            redDragonScript.toPitchSounds();

        sfxBanner.pitch = Time.timeScale;
        weaponManager.toPitchSounds();

    }

    /// <summary>
    /// Lowers the music for slow motion: one fifth of the base between rounds and one third during
    /// a round, for example 0.75 becomes 0.25.
    /// </summary>
    public void toSceneMusicVolumeDown()
    {

        if (afterRoundTime)
        {
            sfxMusic.volume = sfxMusicVolume / 5f;
        }
        else
        {
            sfxMusic.volume = sfxMusicVolume / 3f;
        }
    }

    /// <summary>
    /// Between rounds it keeps the after-round level; during a round it returns to the level-based
    /// volume.
    /// </summary>
    public void toSceneMusicVolumeUp()
    {
        if (afterRoundTime)
        {
            sfxMusic.volume = sfxMusicVolume / 5f;
        }
        else
        {
            setBackgroundVolume();
        }

    }


    /// <summary>
    /// Only tells the weapon manager to play its weapon-switch audio and reset its last weapon.
    /// </summary>
    public void switchSky()
    {
        weaponManager.switchWeaponAudioPlay();
        weaponManager.resetLastWeapon();
    }

    bool enablesky1 = true;
    public bool detectSun = false;

    /// <summary>
    /// Enemy, ramp, timer and round checks run only after startFirstRound. The camera-height pin
    /// runs every frame from scene start.
    /// </summary>
    void Update()
    {

        Debug.Log("Camera.main.fieldOfView " + Camera.main.fieldOfView + " " + Camera.main.orthographic+ " "+ Camera.main.orthographicSize);

        if (roundInitialied)
        {
            if (useZombie)
                zombieFunctions();

            // The ramps advance here once per rendered frame, so how long a ramp takes in real
            // time depends on the frame rate.
            if (toSlowMoDown)
            {
                toSlowMotionDown();
            }

            if (toSlowMoUp)
            {
                toSlowMotionUp();
            }

            outputTime();
            checkRoundEnded();

            ToBloodSplatterUpdate();

            if (displayDebugInfo)
            {
                outputARDebugValue();
            }

        }

        
        // Pins the camera height to 27 when freeze-Y is on and the device has no surface
        // estimation.
        Vector3 cameraPos = ucamera.position;
        if (freezeY && !arKitSupport)
            ucamera.position = new Vector3(cameraPos.x, 27f, cameraPos.z);
        
    }

    /// <summary>
    /// Done in FixedUpdate and in LateUpdate as well as Update, so the height set here holds again
    /// after physics runs and after other scripts' Update calls, before the frame is drawn.
    /// </summary>
    void FixedUpdate() {
        Vector3 cameraPos = ucamera.position;
        if (freezeY && !arKitSupport)
            ucamera.position = new Vector3(cameraPos.x, 27f, cameraPos.z);
    }

    void LateUpdate() {
        Vector3 cameraPos = ucamera.position;
        if (freezeY && !arKitSupport)
            ucamera.position = new Vector3(cameraPos.x, 27f, cameraPos.z);
    }

    /// <summary>
    /// Meteor charge bar filled by kills, 25 kills for a full bar.
    /// </summary>
    public Image superMovieFilledImage;

    /// <summary>
    /// Fill is kills divided by 25; for example, 10 kills gives 0.4. From 25 kills on, every
    /// further kill calls enableMeteorButton again until clearSuperMobieFilledImage resets the
    /// count.
    /// </summary>
    public void updateSuperMobieFilledImage() {



        float filledPR = totalKilledToFill / 25f;
        superMovieFilledImage.fillAmount = filledPR;

        if (filledPR >= 1) {
            weaponManager.enableMeteorButton();
        }

    }

    /// <summary>
    /// Called only in Start here; round and level restarts do not reset the charge count, so charge
    /// carries over between levels.
    /// </summary>
    public void clearSuperMobieFilledImage() {

        superMovieFilledImage.fillAmount = 0;

        totalKilledToFill = 0;
    }


    /// <summary>
    /// Set to 1.5, 1.25 and 1 as rounds two, three and four start; this class only writes it.
    /// </summary>
    public float respownWeaponTime = 1.5f;
    /// <summary>
    /// Totals counted from the start of the level, not per round: round two starts at 10 kills,
    /// round three at 20 and the boss round at 40.
    /// </summary>
    public int roundTwoKilled = 10;
    public int roundThreeKilled = 20;
    public int roundFourKilled = 40;
    public int bossLives = 5;

    /// <summary>
    /// True between the end of a round and the start of the next. It keeps the music at its lowered
    /// volume and is cleared by each roundNStart.
    /// </summary>
    public bool afterRoundTime;
    /// <summary>
    /// True from prefatalityAllZombie until the next restart. While set, player damage is ignored,
    /// bosses stop being driven, and checkRoundEnded watches for all enemies to die.
    /// </summary>
    public bool toFinishHim;
    /// <summary>
    /// At level 3 and above, zombie2enabled and zombie3enabled are already true from the restart,
    /// so these separate flags are what stop rounds two and three from starting twice.
    /// </summary>
    private bool zombie2enabledRND3;
    private bool zombie3enabledRND3;
    private bool allDeadAfterFinishHim;

    /// <summary>
    /// Respawns zombie0 and zombie1 and activates zombie2's object. Only at level 3 and above are
    /// zombie2 and zombie3 respawned and zombie3 activated.
    /// </summary>
    public void roundTwoStart()
    {
        if (clearBloodAfterRound)
            ClearBlood();

        afterRoundTime = false;
        zombie0_Zombie.Respown();
        zombie1_Zombie.Respown();
        zombie2.SetActive(true);
        if(gameLevel >= 3)
        {
            zombie2_Zombie.Respown();
            zombie3_Zombie.Respown();
            zombie3.SetActive(true);
        }

        respownWeaponTime = 1.5f;

        bannerController.showRoundFight2();
        toSceneMusicVolumeUp();
        playBackgroundMusicContinue();

        Debug.Log("roundTwoStart");
    }

    /// <summary>
    /// Both extra zombies are activated. zombie0 to zombie2 respawn, and zombie3 respawns only at
    /// level 3 and above.
    /// </summary>
    public void roundThreeStart()
    {
        if (clearBloodAfterRound)
            ClearBlood();

        afterRoundTime = false;
        zombie2.SetActive(true);
        zombie3.SetActive(true);
        zombie0_Zombie.Respown();
        zombie1_Zombie.Respown();
        zombie2_Zombie.Respown();
        if (gameLevel >= 3)
        {
            zombie3_Zombie.Respown();
        }


        respownWeaponTime = 1.25f;

        bannerController.showRoundFight3();
        toSceneMusicVolumeUp();
        playBackgroundMusicContinue();

        Debug.Log("roundThreeStart");
    }

    /// <summary>
    /// All four regular zombies respawn. The boss set depends on level: 4 and above get two bosses
    /// at once, 3 gets the dragon with the other bosses hidden, 2 gets one boss, and 0 or 1 get the
    /// first boss.
    /// </summary>
    public void roundFourStart()
    {
        if (clearBloodAfterRound)
            ClearBlood();

        afterRoundTime = false;

        zombie2.SetActive(true);
        zombie3.SetActive(true);
        zombie0_Zombie.Respown();
        zombie1_Zombie.Respown();
        zombie2_Zombie.Respown();
        zombie3_Zombie.Respown();

        if (gameLevel >= 4)
        {
            zombieBoss2.SetActive(true);
            zombieBossSubZero.SetActive(true);
            zombieBoss2_Zombie.ResetPosition();
            zombieBossSubZero_Zombie.ResetPosition();
            zombieBoss2_Zombie.Respown();
            zombieBossSubZero_Zombie.Respown();
        }
        else if(gameLevel == 3)
        {
            // The dragon uses its own flying reset instead of ResetPosition.
            redDragon.SetActive(true);
            redDragonScript.ResetPositionFly();
            redDragonScript.Respown();

            zombieBoss2.SetActive(false);
            zombieBossSubZero.SetActive(false);
            zombieBoss.SetActive(false);
        }else if (gameLevel == 2)
        {
            zombieBossSubZero.SetActive(true);
            zombieBossSubZero_Zombie.ResetPosition();
            zombieBossSubZero_Zombie.Respown();
        }
        else
        {
            zombieBoss.SetActive(true);
            zombieBoss_Zombie.ResetPosition();
            zombieBoss_Zombie.Respown();
        }

        respownWeaponTime = 1f;

        bannerController.showRoundFight4();
        toSceneMusicVolumeUp();
        playBackgroundMusicContinue();

        Debug.Log("roundFourStart");
    }

    /// <summary>
    /// Health above 0 counts as a win; at exactly 0 the lose banner is shown instead.
    /// </summary>
    public void afterRoundCheck()
    {
        afterRoundTime = true;

        playBackgroundMusicAfterRound();

        if (myDamage > 0)
        {
            bannerController.showYouWin();
        }
        else
        {
            bannerController.showYouLose();
        }



    }

    /// <summary>
    /// Stops the regular zombies, then opens the given round. With quickstart false, the result
    /// banner shows and the round starts 5 scaled seconds later; with quickstart true it starts at
    /// once with no banner. Any other round number only stops the zombies.
    /// </summary>
    public void stopAllZombie(int round, bool quickstart) {

        zombie0_Zombie.stopZombie();
        zombie1_Zombie.stopZombie();
        // Exceptions from stopping zombie2 or zombie3 are caught and ignored, so round progress
        // goes on.
        try
        {
            zombie2_Zombie.stopZombie();
        }
        catch (Exception ex) { }
        try
        {
            zombie3_Zombie.stopZombie();
        }
        catch (Exception ex) { }

        if (!quickstart)
            afterRoundCheck();

        if (round == 2)
        {
            if (quickstart)
            {
                roundTwoStart();
            }
            else
            {
                Invoke("roundTwoStart", 5f);
            }
        }
        else if (round == 3)
        {
            if (quickstart)
            {
                roundThreeStart();
            }
            else
            {
                Invoke("roundThreeStart", 5f);
            }
        }
        else if (round == 4)
        {
            if (quickstart)
            {
                roundFourStart();
            }
            else
            {
                Invoke("roundFourStart", 5f);
            }
        }
    }

    /// <summary>
    /// Opens the "finish him" phase. All four regular zombies enter prefatality, damage to the
    /// player stops, and a 30-second fallback is queued in case checkRoundEnded never sees all
    /// enemies dead.
    /// </summary>
    public void prefatalityAllZombie()
    {
        zombie0_Zombie.ToPrefatality();
        zombie1_Zombie.ToPrefatality();
        zombie2_Zombie.ToPrefatality();
        zombie3_Zombie.ToPrefatality();

        toFinishHim = true;
        afterRoundTime = true;
        bannerController.showFinishHim();
        playBackgroundMusicAfterRound();

        Invoke("toFinishHimEndedWithoutFatality", 30f);
    }

    /// <summary>
    /// The timeout path: the result banner after 1 second and the next level after 11, with no
    /// fatality banner.
    /// </summary>
    public void toFinishHimEndedWithoutFatality()
    {
        allDeadAfterFinishHim = true;

        Invoke("afterRoundCheck", 1f);
        Invoke("roundCompleteReStart", 11f);
    }

    /// <summary>
    /// The path when all enemies died in the phase: it adds the fatality banner at 3 seconds and
    /// cancels the 30-second fallback so the level does not advance twice.
    /// </summary>
    public void toFinishHimEnded()
    {
        // Setting this first stops checkRoundEnded from calling this method again on the following
        // frames.
        allDeadAfterFinishHim = true;

        Invoke("afterRoundCheck", 1f);
        Invoke("roundFatalityDo2", 3f);
        Invoke("roundCompleteReStart", 11f);
        CancelInvoke("toFinishHimEndedWithoutFatality");
    }

    /// <summary>
    /// Ends the tutorial by turning off both weapon help modes and the detection help on the first
    /// two zombies.
    /// </summary>
    public void closeHowToPlay()
    {
        weaponManager.enableWeaponHelp = false;
        weaponManager.enableSuperWeaponHelp = false;

        zombie0_Zombie.enableZombieDetect = false;
        zombie1_Zombie.enableZombieDetect = false;

        showHowToPlay = false;
    }

    /// <summary>
    /// Kills since the level started; reset to 0 by each restart, and the value every round
    /// threshold is compared with.
    /// </summary>
    private int totalKilled;
    /// <summary>
    /// Kills that count toward the meteor charge bar.
    /// </summary>
    private int totalKilledToFill;
    private int totalKilledForAllTime;
    public Text totalKilledText;
    public Text totalKilledForAllTimeText;
    public Animator totalKilledTextAnimator;
    public Animator totalKilledForAllTimeTextAnimator;
    /// <summary>
    /// Time of the previous kill, used to find kills less than 2 seconds apart for the streak
    /// banners.
    /// </summary>
    private float killedTime;
    public bool doubleKill;
    public bool trippleKill;
    public bool monsterKill;

    /// <summary>
    /// Called once per kill. It updates the counters, saves the all-time total at once, advances
    /// the tutorial, and starts rounds, boss fights or the "finish him" phase when thresholds are
    /// crossed. quickstart skips the round two and three checks and skips every result banner and
    /// delay.
    /// </summary>
    public void addKilledZombie(bool quickstart)
    {
        totalKilled++;

        totalKilledToFill++;

        // Saved on every kill, so the all-time total lasts even if the game stops in the middle of
        // a round.
        totalKilledForAllTime++;
        PlayerPrefs.SetInt("totalKilledForAllTime", totalKilledForAllTime);
        PlayerPrefs.Save();

        // With the defaults, the third kill moves help to the super weapon and the sixth kill ends
        // the tutorial. The larger threshold is checked first, so both stages work only while the
        // super threshold is below the manual one.
        if (showHowToPlay)
        {
            Debug.Log("showHowToPlay " + showManualWhileKilled + " " + showSuperManualWhileKilled + " " + totalKilled);
            if (showManualWhileKilled <= totalKilled)
            {
                closeHowToPlay();
                weaponManager.showHowToPlayFinalText();
                
            }else if (showSuperManualWhileKilled <= totalKilled)
            {
                weaponManager.enableWeaponHelp = false;
                weaponManager.enableSuperWeaponHelp = true;

                
                if (weaponManager.currentHelpStep == 1)
                {
                    weaponManager.helpStep04ToRotateLeft.SetActive(true);
                }
            }

        }

        updateSuperMobieFilledImage();
        weaponManager.addPointToFireAxe();

        if (!quickstart) {

            // Each round can start only once per level, because the guard flag is set before
            // stopAllZombie. For example, kills 10 to 19 all meet this test, but only kill 10
            // starts round two.
            if (totalKilled >= roundTwoKilled)
            {
                if (gameLevel >= 3)
                {
                    if (!zombie2enabledRND3)
                    {
                        zombie2enabledRND3 = true;
                        stopAllZombie(2, quickstart);
                    }
                }
                else
                {
                    if (!zombie2enabled)
                    {
                        zombie2enabled = true;
                        stopAllZombie(2, quickstart);
                    }
                }
            }

            if (totalKilled >= roundThreeKilled)
            {
                if (gameLevel >= 3)
                {
                    if (!zombie3enabledRND3)
                    {
                        zombie3enabledRND3 = true;
                        stopAllZombie(3, quickstart);
                    }
                }
                else
                {
                    if (!zombie3enabled)
                    {
                        zombie3enabled = true;
                        stopAllZombie(3, quickstart);
                    }
                }
            }

        }

        // This check also runs with quickstart, which is how the level-jump buttons reach the boss
        // round straight away.
        if (totalKilled >= roundFourKilled)
        {
            // The first kill at or above 40 enables the level's boss set and opens round four.
            // Later kills check whether each boss's isBossKilled counter has passed bossLives
            // (default 5, so 6 is needed) and, if so, start the "finish him" phase.
            if (gameLevel >= 4)
            {
                if ((!zombieBoss2enabled) && (!zombieBossSubZeroenabled))
                {
                    zombieBoss2enabled = true;
                    zombieBossSubZeroenabled = true;
                    stopAllZombie(4, quickstart);
                }

                // Level 4 and above need both bosses past the limit. The toFinishHim check stops
                // the phase from starting again on later kills.
                if ((zombieBoss2enabled && (zombieBoss2_Zombie.isBossKilled > bossLives)) &&
                    (zombieBossSubZeroenabled && (zombieBossSubZero_Zombie.isBossKilled > bossLives)) && !toFinishHim)
                {
                    prefatalityAllZombie();

                    zombieBoss2_Zombie.ToPrefatality();
                    zombieBossSubZero_Zombie.ToPrefatality();
                }
            }
            else if (gameLevel == 3)
            {
                if (!redDragonenabled)
                {
                    redDragonenabled = true;
                    stopAllZombie(4, quickstart);
                }

                if ((redDragonenabled && (redDragonScript.isBossKilled > bossLives)) && !toFinishHim)
                {
                    prefatalityAllZombie();

                    redDragonScript.ToPrefatality();
                }




            }else if (gameLevel == 2)
            {
                if (!zombieBossSubZeroenabled)
                {
                    zombieBossSubZeroenabled = true;
                    stopAllZombie(4, quickstart);
                }

                if ((zombieBossSubZeroenabled && (zombieBossSubZero_Zombie.isBossKilled > bossLives)) && !toFinishHim)
                {
                    prefatalityAllZombie();

                    zombieBossSubZero_Zombie.ToPrefatality();
                }
            }
            else {
                if (!zombieBossenabled)
                {
                    zombieBossenabled = true;
                    stopAllZombie(4, quickstart);
                }

                if ((zombieBossenabled && (zombieBoss_Zombie.isBossKilled > bossLives)) && !toFinishHim)
                {
                    prefatalityAllZombie();

                    zombieBoss_Zombie.ToPrefatality();
                }
            }
        }

        // The counters are refreshed and animated on every kill, including quick-start ones.
        totalKilledText.text = totalKilled.ToString();
        totalKilledForAllTimeText.text = totalKilledForAllTime.ToString();

        totalKilledTextAnimator.SetTrigger("animate");
        totalKilledForAllTimeTextAnimator.SetTrigger("animate");

        //doubleKill
        if ((Time.time - killedTime) < 2f)
        {
            // Kills less than 2 seconds apart step up the streak once each: double, then triple,
            // then monster. For example, kills at 0, 1.5, 3 and 4 seconds show double, triple and
            // monster.
            if ((!doubleKill) && (!monsterKill) && (!trippleKill))
            {
                doubleKill = true;
                bannerController.SHOW_DOUBLE_KILL();
            }
            else if ((!trippleKill) && (doubleKill) && (!monsterKill))
            {
                trippleKill = true;
                bannerController.SHOW_TRIPPLE_KILL();
            }
            else if ((!monsterKill) && (trippleKill) && (doubleKill))
            {
                // One of two monster banners is chosen at random. After monster, more quick kills
                // show nothing until a gap of 2 seconds or more resets the streak.
                monsterKill = true;

                int rand = UnityEngine.Random.Range(0, 2);

                if(rand == 0)
                    bannerController.SHOW_MONSTER_KILL();
                else
                    bannerController.SHOW_MONSTER_KILL2();
            }
        }
        else {
            doubleKill = false;
            trippleKill = false;
            monsterKill = false;
        }

        // Stored after the comparison, so each kill is measured against the one just before it.
        killedTime = Time.time;

    }


    /// <summary>
    /// Runs every frame from Update. During "finish him" it waits until every regular zombie and
    /// the level's boss or bosses report deadAfterPrefatality, then ends the phase once.
    /// </summary>
    public void checkRoundEnded()
    {
        if (toFinishHim && !allDeadAfterFinishHim)
        {
            if(gameLevel >= 4)
            {
                if ((zombie0_Zombie.deadAfterPrefatality == true) &&
                (zombie1_Zombie.deadAfterPrefatality == true) &&
                (zombie2_Zombie.deadAfterPrefatality == true) &&
                (zombie3_Zombie.deadAfterPrefatality == true) &&
                (zombieBoss2_Zombie.deadAfterPrefatality == true) &&
                (zombieBossSubZero_Zombie.deadAfterPrefatality == true)
                )
                {
                    toFinishHimEnded();
                }
            }
            else if (gameLevel == 3)
            {
                if ((zombie0_Zombie.deadAfterPrefatality == true) &&
                (zombie1_Zombie.deadAfterPrefatality == true) &&
                (zombie2_Zombie.deadAfterPrefatality == true) &&
                (zombie3_Zombie.deadAfterPrefatality == true) &&
                (redDragonScript.deadAfterPrefatality == true)
                )
                {
                    toFinishHimEnded();
                }

            }else if (gameLevel == 2)
            {
                if ((zombie0_Zombie.deadAfterPrefatality == true) &&
                (zombie1_Zombie.deadAfterPrefatality == true) &&
                (zombie2_Zombie.deadAfterPrefatality == true) &&
                (zombie3_Zombie.deadAfterPrefatality == true) &&
                (zombieBossSubZero_Zombie.deadAfterPrefatality == true)
                )
                {
                    toFinishHimEnded();
                }
            }
            else
            {
                if ((zombie0_Zombie.deadAfterPrefatality == true) &&
                (zombie1_Zombie.deadAfterPrefatality == true) &&
                (zombie2_Zombie.deadAfterPrefatality == true) &&
                (zombie3_Zombie.deadAfterPrefatality == true) &&
                (zombieBoss_Zombie.deadAfterPrefatality == true)
                )
                {
                    toFinishHimEnded();
                }
            }
        }

    }

    /// <summary>
    /// Shows the prefatality banner and lowers the music. After 0.6 scaled seconds it enters slow
    /// motion and throws the fatality ball, and at 1.4 seconds it leaves slow motion again.
    /// </summary>
    public void getFatalityModePart() {
        roundFatalityDo1();
        Invoke("toSlowMotionFatlity", 0.6f);
        Invoke("toSlowMotionOutFatlity", 1.4f);
    }

    /// <summary>
    /// Returns true and starts the fatality sequence only during "finish him" and only once all
    /// four regular zombies and the level's boss set report isAfterPrefatality; otherwise it
    /// returns false and does nothing.
    /// </summary>
    public bool getFatalityMode() {
        if (gameLevel >= 4)
        {
            if ((toFinishHim) && (zombie0_Zombie.isAfterPrefatality) && (zombie1_Zombie.isAfterPrefatality) && (zombie2_Zombie.isAfterPrefatality) && (zombie3_Zombie.isAfterPrefatality) && (zombieBoss2_Zombie.isAfterPrefatality) && (zombieBossSubZero_Zombie.isAfterPrefatality))
            {
                getFatalityModePart();
                return true;
            }
            else
                return false;

        }else if (gameLevel == 3)
        {
            if ((toFinishHim) && (zombie0_Zombie.isAfterPrefatality) && (zombie1_Zombie.isAfterPrefatality) && (zombie2_Zombie.isAfterPrefatality) && (zombie3_Zombie.isAfterPrefatality) && (redDragonScript.isAfterPrefatality) )
            {
                getFatalityModePart();
                return true;
            }
            else
                return false;
        }else if (gameLevel == 2)
        {
            if ((toFinishHim) && (zombie0_Zombie.isAfterPrefatality) && (zombie1_Zombie.isAfterPrefatality) && (zombie2_Zombie.isAfterPrefatality) && (zombie3_Zombie.isAfterPrefatality) && (zombieBossSubZero_Zombie.isAfterPrefatality))
            {
                getFatalityModePart();
                return true;
            }
            else
                return false;
        }else
        {
            if ((toFinishHim) && (zombie0_Zombie.isAfterPrefatality) && (zombie1_Zombie.isAfterPrefatality) && (zombie2_Zombie.isAfterPrefatality) && (zombie3_Zombie.isAfterPrefatality) && (zombieBoss_Zombie.isAfterPrefatality))
            {
                getFatalityModePart();
                return true;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// Forcing toSlowMo to false means toSlowMotion always enters slow motion here, whatever state
    /// a tinnitus or manual toggle left behind.
    /// </summary>
    public void toSlowMotionFatlity() {
        toSlowMo = false;
        toSlowMotion();
        weaponManager.throwBallFatality();
    }

    /// <summary>
    /// Forcing toSlowMo to true means toSlowMotion always takes its exit branch.
    /// </summary>
    public void toSlowMotionOutFatlity()
    {
        toSlowMo = true;
        toSlowMotion();
    }


    public void roundFatalityDo2()
    {
        bannerController.showFatality();


    }

    public void roundFatalityDo1() {
        bannerController.preFatality();

        sfxMusic.volume = sfxMusicVolume / 3f;

    }



    /// <summary>
    /// Used through Invoke, which calls methods by name and cannot pass arguments, so this wrapper
    /// sets fullReset to false.
    /// </summary>
    public void roundCompleteReStart() {
        roundCompleteReStartWithParam(false);
    }
    /// <summary>
    /// Resets round state and sets up a level. fullReset true (after death) returns to level 1 with
    /// the tutorial back on; false moves up one level. It ends by calling startFirstRound, so the
    /// timer and fight banner restart here.
    /// </summary>
    public void roundCompleteReStartWithParam(bool fullReset)
    {
        // Turns the tutorial back on, so the help thresholds in addKilledZombie apply again from 0
        // kills.
        if (fullReset)
        {
            showHowToPlay = true;
            weaponManager.enableWeaponHelp = true;
            weaponManager.enableSuperWeaponHelp = false;
            zombie0_Zombie.enableZombieDetect = true;
            zombie1_Zombie.enableZombieDetect = true;
            weaponManager.uiManualNextWeapon();
        }

        // Removes a pending 30-second "finish him" timeout, so it cannot cut into the new level.
        CancelInvoke("toFinishHimEndedWithoutFatality");




        ClearBlood();

        resetMyDamage();
        toFinishHim = false;
        allDeadAfterFinishHim = false;

        doubleKill = false;
        trippleKill = false;
        monsterKill = false;

        afterRoundTime = false;


        zombie2enabled = false;
        zombie3enabled = false;

        // Each boss is turned off and its kill counter cleared; any exception from a single boss
        // is caught so the reset goes on.
        try
        {
            zombieBossenabled = false;
            zombieBoss_Zombie.isBossKilled = 0;
        }catch (System.Exception e) { }
        try
        {
            zombieBossSubZeroenabled = false;
            zombieBossSubZero_Zombie.isBossKilled = 0;
        }
        catch (System.Exception e) { }
        try
        {
            zombieBoss2enabled = false;
            zombieBoss2_Zombie.isBossKilled = 0;
        }
        catch (System.Exception e) { }

        try
        {
            redDragonenabled = false;
            redDragonScript.isBossKilled = 0;

        }
        catch (System.Exception e) { }

        // Clears prefatality on the regular zombies and the three zombie bosses; the dragon keeps
        // its own state.
        zombie0_Zombie.isPrefatality = false;
        zombie1_Zombie.isPrefatality = false;
        zombie2_Zombie.isPrefatality = false;
        zombie3_Zombie.isPrefatality = false;

        try
        {
            zombieBoss_Zombie.isPrefatality = false;
        }
        catch (System.Exception e) { }
        try
        {
            zombieBossSubZero_Zombie.isPrefatality = false;
        }
        catch (System.Exception e) { }
        try
        {
            zombieBoss2_Zombie.isPrefatality = false;
        }
        catch (System.Exception e) { }



        try
        {
            zombieBoss_Zombie.ResetPosition();
        }
        catch (System.Exception e) { }
        try
        {
            zombieBossSubZero_Zombie.ResetPosition();
        }
        catch (System.Exception e) { }
        try
        {
            zombieBoss2_Zombie.ResetPosition();
        }
        catch (System.Exception e) { }

        // The level rises by one per completed boss round, with no upper limit; levels above 4 use
        // the level-4 boss pair and the widest music range.
        if (!fullReset)
        {
            gameLevel++;
        }
        else
        {
            gameLevel = 1;

            // Reads back the value addKilledZombie saved, so the display matches what is stored.
            totalKilledForAllTime = PlayerPrefs.GetInt("totalKilledForAllTime");
            totalKilledForAllTimeText.text = totalKilledForAllTime.ToString();
        }


        // From level 3 on, all four regular zombies are out from round 1. The separate round flags
        // are cleared so rounds two and three can still start once each.
        if (gameLevel >= 3)
        {
            zombie2enabled = true;
            zombie3enabled = true;

            zombie2enabledRND3 = false;
            zombie3enabledRND3 = false;
        }

        // Objects are turned on or off from the flags just reset, so every boss starts hidden
        // until round four turns it on.
        zombie0.SetActive(zombie0enabled);
        zombie1.SetActive(zombie1enabled);
        zombie2.SetActive(zombie2enabled);
        zombie3.SetActive(zombie3enabled);
        zombieBoss.SetActive(zombieBossenabled);
        zombieBossSubZero.SetActive(zombieBossSubZeroenabled);
        zombieBoss2.SetActive(zombieBoss2enabled);
        redDragon.SetActive(redDragonenabled);

        // Every enemy, hidden bosses included, is respawned and reset. Exceptions from zombie2,
        // zombie3 and the bosses are caught and ignored.
        zombie0_Zombie.Respown();
        zombie1_Zombie.Respown();
        try
        {
            zombie2_Zombie.Respown();
        }
        catch (Exception ex) { }
        try
        {
            zombie3_Zombie.Respown();
        }
        catch (Exception ex) { }
        try
        {
            zombieBoss_Zombie.ResetPosition();
            zombieBoss_Zombie.Respown();
        }
        catch (Exception ex) { }
        try
        {
            zombieBossSubZero_Zombie.ResetPosition();
            zombieBossSubZero_Zombie.Respown();
        }
        catch (Exception ex) { }
        try
        {
            zombieBoss2_Zombie.ResetPosition();
            zombieBoss2_Zombie.Respown();
        }
        catch (Exception ex) { }

        try
        {
            redDragonScript.ResetPositionFly();
            redDragonScript.Respown();
        }
        catch (Exception ex) { }

        // Only the level kill count is reset; the all-time total and the meteor charge are kept.
        totalKilled = 0;
        totalKilledText.text = totalKilled.ToString();


        gameLevelText.text = gameLevel.ToString();
        gameLevelTextAnimator.SetTrigger("animate");
        gameLevelTextAnimator.SetTrigger("animate");
        gameLevelTextAnimator.SetTrigger("animate");

        totalKilledForAllTimeText.text = totalKilledForAllTime.ToString();

        playBackgroundMusic();

        // Must come last, since it marks the round as running and resets the timer once the setup
        // above is done.
        startFirstRound();

    }

    /// <summary>
    /// Plays one clip once from its start on the banner source, stopping whatever that source was
    /// playing, so a new banner sound replaces the old one.
    /// </summary>
    public void playSound(AudioClip clip)
    {
        sfxBanner.Stop();
        sfxBanner.clip = clip;
        sfxBanner.loop = false;
        sfxBanner.time = 0;
        sfxBanner.Play();

    }

    /// <summary>
    /// When false, zombieFunctions never runs, so no enemy turns toward the camera or reacts to
    /// distance.
    /// </summary>
    public bool useZombie;
    public GameObject zombie0;
    public GameObject zombie1;
    public GameObject zombie2;
    public GameObject zombie3;
    public GameObject zombieBoss;
    public GameObject zombieBossSubZero;
    public GameObject zombieBoss2;
    public GameObject redDragon;

    /// <summary>
    /// Which enemies exist and are driven. The round and boss logic sets them, restarts clear them,
    /// and they decide which enemies get pitch updates and fatality checks.
    /// </summary>
    public bool zombie0enabled = true;
    public bool zombie1enabled = true;
    public bool zombie2enabled;
    public bool zombie3enabled;
    public bool zombieBossenabled;
    public bool zombieBossSubZeroenabled;
    public bool zombieBoss2enabled;
    public bool redDragonenabled;

    public Text debugDistance;
    private Vector3 lookAtVector;

    /// <summary>
    /// Cached in Start from the matching GameObjects.
    /// </summary>
    private Zombie zombie0_Zombie;
    private Zombie zombie1_Zombie;
    private Zombie zombie2_Zombie;
    private Zombie zombie3_Zombie;
    private Zombie zombieBoss_Zombie;
    private Zombie zombieBossSubZero_Zombie;
    private Zombie zombieBoss2_Zombie;
    private RedDragonCustom redDragonScript;


    /// <summary>
    /// Turns the enemy toward the camera around the vertical axis only.
    /// </summary>
    private void smoothLook(Transform zmb_transform)
    {
        // The target is taken at the enemy's own height, so the enemy never tilts up or down
        // toward a raised camera.
        Vector3 targetDir = new Vector3(ucamera.transform.position.x, zmb_transform.position.y, ucamera.transform.position.z) - zmb_transform.position;

        // Using deltaTime as the blend factor moves the rotation part of the way each frame. At 60
        // fps that is about one sixtieth of the remaining angle, so the turn slows as it closes
        // in.
        zmb_transform.rotation = Quaternion.Lerp(zmb_transform.rotation, Quaternion.LookRotation(targetDir), 1 * Time.deltaTime);

    }

    /// <summary>
    /// Runs once per frame while a round is active. Each living enabled enemy turns toward the
    /// camera; within 32 units (38 for the second boss) it gets toDisabled and toScream on every
    /// frame it stays that close. Bosses out of range get toContinueWalk.
    /// </summary>
    private void zombieFunctions()
    {
        //CUSTOM SCRIPT
        if (zombie0enabled && !zombie0_Zombie.isDead)
        {

            smoothLook(zombie0.transform);

            // Distance is full 3D, so the camera's height counts toward the 32-unit limit.
            if (getDistanceToOponennt0() < 32)
            {
                zombie0_Zombie.toDisabled();
                zombie0_Zombie.toScream();
            }
        }

        //CUSTOM SCRIPT
        if (zombie1enabled && !zombie1_Zombie.isDead)
        {
            smoothLook(zombie1.transform);

            if (getDistanceToOponennt1() < 32)
            {
                zombie1_Zombie.toDisabled();
                zombie1_Zombie.toScream();
            }
        }

        //CUSTOM SCRIPT
        if (zombie2enabled && !zombie2_Zombie.isDead)
        {
            smoothLook(zombie2.transform);

            if (getDistanceToOponennt2() < 32)
            {
                zombie2_Zombie.toDisabled();
                zombie2_Zombie.toScream();
            }
        }
        //CUSTOM SCRIPT
        if (zombie3enabled && !zombie3_Zombie.isDead)
        {
            smoothLook(zombie3.transform);

            if (getDistanceToOponennt3() < 32)
            {
                zombie3_Zombie.toDisabled();
                zombie3_Zombie.toScream();
            }
        }
        //CUSTOM SCRIPT
        if (zombieBossenabled && !zombieBoss_Zombie.isDead && !toFinishHim)
        {
            // Bosses are not driven during "finish him", leaving them to their prefatality
            // behaviour.
            smoothLook(zombieBoss.transform);

            if (getDistanceToOponenntBoss() < 32)
            {
                zombieBoss_Zombie.toDisabled();
                zombieBoss_Zombie.toScream();
            }
            else
            {
                zombieBoss_Zombie.toContinueWalk();
            }
        }
        if (zombieBossSubZeroenabled && !zombieBossSubZero_Zombie.isDead && !toFinishHim)
        {
            smoothLook(zombieBossSubZero.transform);

            if (getDistanceToOponenntBossSubZero() < 38)
            {
                zombieBossSubZero_Zombie.toDisabled();
                zombieBossSubZero_Zombie.toScream();
            }
            else
            {
                zombieBossSubZero_Zombie.toContinueWalk();
            }
        }
        if (zombieBoss2enabled && !zombieBoss2_Zombie.isDead && !toFinishHim)
        {
            smoothLook(zombieBoss2.transform);

            if (getDistanceToOponenntBoss2() < 32)
            {
                zombieBoss2_Zombie.toDisabled();
                zombieBoss2_Zombie.toScream();
            }
            else
            {
                zombieBoss2_Zombie.toContinueWalk();
            }
        }
        // The dragon only turns toward the camera; its isDemo flag also stops this turning.
        if (redDragonenabled && !redDragonScript.isDead && !toFinishHim && !redDragonScript.isDemo)
        {
            smoothLook(redDragon.transform);
        }

        // Position readouts appear only when the developer flag and the debug toggle are both on.
        if (iamDeveloper && displayDebugInfo)
        {
            zmb1POS.text = "zmb1: " + zombie0.transform.position.ToString();
            zmb2POS.text = "zmb2: " + zombie1.transform.position.ToString();
            zmb3POS.text = "zmb3: " + zombie2.transform.position.ToString();
            zmb4POS.text = "zmb4: " + zombie3.transform.position.ToString();
            zmbB1POS.text = "zmbB1: " + zombieBoss.transform.position.ToString();
            zmbB2POS.text = "zmbB2: " + zombieBossSubZero.transform.position.ToString();
            zmbB3POS.text = "zmbB3: " + zombieBoss2.transform.position.ToString();

            zmbDragonPOS.text = "dragon: " + redDragon.transform.position.ToString() + " " + getDistanceToRedDragon().ToString();
            camPOS.text = "cam: " + ucamera.position.ToString();
            surfacePOS.text = "surface: " + surface.position.ToString();
        }
    }

    public float getDistanceToOponennt0()
    {
        return Vector3.Distance(ucamera.transform.position, zombie0.transform.position);
    }
    public float getDistanceToOponennt1()
    {
        return Vector3.Distance(ucamera.transform.position, zombie1.transform.position);
    }
    public float getDistanceToOponennt2()
    {
        return Vector3.Distance(ucamera.transform.position, zombie2.transform.position);
    }
    public float getDistanceToOponennt3()
    {
        return Vector3.Distance(ucamera.transform.position, zombie3.transform.position);
    }
    public float getDistanceToOponenntBoss()
    {
        return Vector3.Distance(ucamera.transform.position, zombieBoss.transform.position);
    }
    public float getDistanceToOponenntBossSubZero()
    {
        return Vector3.Distance(ucamera.transform.position, zombieBossSubZero.transform.position);
    }
    public float getDistanceToOponenntBoss2()
    {
        return Vector3.Distance(ucamera.transform.position, zombieBoss2.transform.position);
    }

    public float getDistanceToRedDragon()
    {
        return Vector3.Distance(ucamera.transform.position, redDragon.transform.position);
    }

    /// <summary>
    /// Blood objects registered by other code so they can be removed together between rounds or on
    /// restart.
    /// </summary>
    private List<GameObject> bloodGameObject = new List<GameObject>();


    public void AddBloodGameObject(GameObject go)
    {
        bloodGameObject.Add(go);
    }


    /// <summary>
    /// Destroys every registered blood object, then empties the list so the same objects are not
    /// destroyed twice.
    /// </summary>
    public void ClearBlood()
    {
        foreach (GameObject blood in bloodGameObject)
        {
            // An exception from one Destroy is caught, so the rest of the list is still processed.
            try
            {
                UnityEngine.Object.Destroy(blood);
            }
            catch (Exception ex) { }
        }

        bloodGameObject.Clear();
    }


    public GameObject debugInfoGroup;

    public Text zmb1POS;
    public Text zmb2POS;
    public Text zmb3POS;
    public Text zmb4POS;
    public Text zmbB1POS;
    public Text zmbB2POS;
    public Text zmbB3POS;
    public Text zmbDragonPOS;
    public Text camPOS;
    public Text surfacePOS;

    public GameObject buttonPause;
    public GameObject buttonPlay;
    public GameObject pauseBack;
    public GameObject cheatCodeBTN;
    public bool isPause;

    public GameObject shadowSlider;
    public GameObject directionalLight;
    public GameObject volumeSlider;

    public GameObject nextSongBTN;
    public GameObject restartGameBTN;
    public GameObject restartGameARBTN;
    public GameObject exitGameBTN;
    public GameObject disableZombieBTN;
    public bool iamDeveloper = false;

    public GameObject toBossButtons;

    /// <summary>
    /// PlayerPrefs key whose value 1 unlocks the boss-level buttons in the pause menu; any other
    /// value, or no saved value, keeps them hidden.
    /// </summary>
    public string inappBosses = "com.jp.zombiexr.bosses";

    public XRLightController xRLightController;
    public XRCameraController xRCameraController;
    public XRController xRController;

    public Text debugTextOutputLightValue;
    public Text debugTextOutputCameraValue;
    public Text debugTextOutputSceneValue;


    public GameObject scenePlane;
    public GameObject godOnTGL;
    public bool iAmGod = false;
    public GameObject bloodIsOnTGL;
    public GameObject displayDebugInfoTGL;
    public bool displayDebugInfo = false;
    public GameObject freezeYTGL;
    public GameObject freezYLabel;
    public bool freezeY = true;
    public bool bloodIsOn = true;
    public GameObject extraBloodTGL;
    public bool extraBloodMode = false;
    public GameObject clearBloodRoundTGL;
    public bool clearBloodAfterRound = false;
    public Transform sunlightControllerTransform;
    /// <summary>
    /// Sun rotation saved in Start and put back when sun detection is switched off.
    /// </summary>
    private Vector3 sunlightControllerTransformStored;

    public GameObject detectSunTGL;
    public GameObject surfaceShowTGL;
    public MeshRenderer surfaceRenderer;
    public GameObject noCameraModeTGL;
    /// <summary>
    /// When true the camera clears to a random skybox and the skybox objects are shown; when false
    /// it clears to a solid colour.
    /// </summary>
    public bool noCameraMode = false;
    public GameObject skyBoxesGO;
    public GameObject changeWorld1GO;
    public GameObject changeWorld2GO;
    public Material sky1;
    public Material sky2;

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log(mode);
    }

    private void OnEnable()
    {
        Debug.Log("OnEnable called");
    }

    /// <summary>
    /// Losing focus pauses the game; regaining focus does not resume it, the player has to press
    /// play.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        Debug.Log("OnApplicationFocus " + hasFocus);
        if (!hasFocus)
        {
            toPause();
        }
    }

    /// <summary>
    /// Hides the pause menu to make room for cheat-code entry. It does not touch timeScale or
    /// isPause, so the game stays frozen; toCheatCodeOut shows the menu again.
    /// </summary>
    public void toCheatCodeIn()
    {
        Debug.Log("toCheatCodeIn");
        clickSound.Play();
        pauseBack.SetActive(false);
        buttonPlay.SetActive(false);
        buttonPause.SetActive(true);
        bannerController.hideUIManual();

        shadowSlider.SetActive(false);
        volumeSlider.SetActive(false);
        nextSongBTN.SetActive(false);
        restartGameBTN.SetActive(false);
        restartGameARBTN.SetActive(false);
        exitGameBTN.SetActive(false);
        bloodIsOnTGL.SetActive(false);
        godOnTGL.SetActive(false);
        detectSunTGL.SetActive(false);
        surfaceShowTGL.SetActive(false);
        displayDebugInfoTGL.SetActive(false);
        freezeYTGL.SetActive(false);
        extraBloodTGL.SetActive(false);
        clearBloodRoundTGL.SetActive(false);
        noCameraModeTGL.SetActive(false);
        toBossButtons.SetActive(false);
        disableZombieBTN.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the same pause menu as toPause without changing time, music or the cheat-code
    /// button.
    /// </summary>
    public void toCheatCodeOut()
    {
        Debug.Log("toCheatCodeOut");
        pauseBack.SetActive(true);
        buttonPlay.SetActive(true);
        buttonPause.SetActive(false);
        bannerController.showUIManual();

        shadowSlider.SetActive(false);
        volumeSlider.SetActive(true);
        nextSongBTN.SetActive(true);
        restartGameBTN.SetActive(false);
        exitGameBTN.SetActive(true);
        // Boss-level buttons appear only when the unlock value stored under inappBosses is 1.
        if (PlayerPrefs.GetInt(inappBosses, 0) == 1)
        {
            toBossButtons.SetActive(true);
        }
        if (iamDeveloper)
        {
            bloodIsOnTGL.SetActive(true);
            godOnTGL.SetActive(true);
            displayDebugInfoTGL.SetActive(true);
            // The freeze-Y toggle is offered only on devices without surface estimation, where the
            // pin takes effect.
            if(!arKitSupport)
                freezeYTGL.SetActive(true);
            extraBloodTGL.SetActive(true);
            surfaceShowTGL.SetActive(true);
        }
        clearBloodRoundTGL.SetActive(true);
        noCameraModeTGL.SetActive(false);
    }

    /// <summary>
    /// Freezes the game, drops the music to one fifth of the base and shows the pause menu with its
    /// controls, including developer toggles when iamDeveloper is set.
    /// </summary>
    public void toPause()
    {
        //REAL PAUSE
        isPause = true;
        clickSound.Play();
        cheatCodeBTN.SetActive(true);
        // timeScale 0 freezes the round timer, slow-motion ramps and every pending Invoke until
        // toPlay. A ramp up is dropped, or it would raise timeScale from 0 while paused.
        Time.timeScale = 0.0f;
        toSlowMoUp = false;

        pauseBack.SetActive(true);
        buttonPlay.SetActive(true);
        buttonPause.SetActive(false);

        // Set directly, so any slow-motion or after-round volume is replaced while paused.
        sfxMusic.volume = sfxMusicVolume / 5f;

        bannerController.showUIManual();

        shadowSlider.SetActive(false);
        volumeSlider.SetActive(true);
        nextSongBTN.SetActive(true);
        restartGameBTN.SetActive(false);
        exitGameBTN.SetActive(true);
        if (PlayerPrefs.GetInt(inappBosses, 0) == 1)
        {
            toBossButtons.SetActive(true);
        }
        if (iamDeveloper)
        {
            bloodIsOnTGL.SetActive(true);
            godOnTGL.SetActive(true);
            displayDebugInfoTGL.SetActive(true);
            if(!arKitSupport)
                freezeYTGL.SetActive(true);
            extraBloodTGL.SetActive(true);
            surfaceShowTGL.SetActive(true);
        }
        clearBloodRoundTGL.SetActive(true);
        noCameraModeTGL.SetActive(false);
    }

    /// <summary>
    /// Unfreezes the game, hides every pause-menu control, and restores the level-based music
    /// volume, which also applies a changed volume slider value.
    /// </summary>
    public void toPlay()
    {
        isPause = false;
        clickSound.Play();
        // Resuming always returns to full speed and forgets slow-motion and tinnitus state. The
        // pending tinnitus exit is cancelled because speed is already reset. Slow motion also
        // left a shorter physics step and lower pitch, which toSlowMotionStop restores.
        Time.timeScale = 1.0f;
        cheatCodeBTN.SetActive(false);
        pauseBack.SetActive(false);
        toSlowMo = false;
        isTinnitus = false;
        if (Time.fixedDeltaTime < 0.02f)
            toSlowMotionStop();

        buttonPlay.SetActive(false);
        buttonPause.SetActive(true);

        // This is the point where a new volume slider value reaches the music.
        backgroundMusicSetDefaultVolume();

        bannerController.hideUIManual();

        shadowSlider.SetActive(false);
        volumeSlider.SetActive(false);
        nextSongBTN.SetActive(false);
        restartGameBTN.SetActive(false);
        restartGameARBTN.SetActive(false);
        exitGameBTN.SetActive(false);
        bloodIsOnTGL.SetActive(false);
        godOnTGL.SetActive(false);
        detectSunTGL.SetActive(false);
        surfaceShowTGL.SetActive(false);
        displayDebugInfoTGL.SetActive(false);
        freezeYTGL.SetActive(false);
        extraBloodTGL.SetActive(false);
        clearBloodRoundTGL.SetActive(false);
        noCameraModeTGL.SetActive(false);
        toBossButtons.SetActive(false);
        disableZombieBTN.SetActive(false);

        CancelInvoke("toSlowMotionOutTinnitus");
    }


    /// <summary>
    /// Copies the slider value straight into the light's shadow strength.
    /// </summary>
    public void onChangeShadowSlider()
    {
        Debug.Log("onChangeShadowSlider " + shadowSlider.GetComponent<Slider>().value);
        directionalLight.GetComponent<Light>().shadowStrength = shadowSlider.GetComponent<Slider>().value;
    }

    /// <summary>
    /// Only stores the new base volume; the music changes when a volume method such as
    /// backgroundMusicSetDefaultVolume runs next, which toPlay does.
    /// </summary>
    public void onChangeVolumeSlider()
    {
        sfxMusicVolume = volumeSlider.GetComponent<Slider>().value;

        Debug.Log("onChangeVolumeSlider " + sfxMusicVolume);
    }

    /// <summary>
    /// Deactivates the four regular zombie objects without clearing their enabled flags, so the
    /// next restart turns them back on from those flags.
    /// </summary>
    public void disableZombieHandler()
    {
        Debug.Log("disableZombieHandler ");
        
        clickSound.Play();
        
        zombie0.SetActive(false);
        zombie1.SetActive(false);
        zombie2.SetActive(false);
        zombie3.SetActive(false);
        

    }

    /// <summary>
    /// Picks a new random track for the current level and resets its volume.
    /// </summary>
    public void NextSong()
    {
        Debug.Log("NextSong ");
        clickSound.Play();
        playBackgroundMusic();
    }


    /// <summary>
    /// toPlay runs first because Time.timeScale is global and would stay at 0 in the reloaded
    /// scene.
    /// </summary>
    public void RestartGame()
    {
        Debug.Log("RestartGame ");
        toPlay();
        SceneManager.LoadScene("Main");
	}


    /// <summary>
    /// Jumps straight to the boss round of level 1. gameLevel is set one below the target because
    /// the restart adds one, then totalKilled is set to 40. A quick-start kill makes it 41, which
    /// crosses the round-four threshold and opens round four at once.
    /// </summary>
    public void toStartLevel14()
    {
        clickSound.Play();
        closeHowToPlay();
        weaponManager.hideUIManual2();
        toPlay();
        gameLevel = 0;
        roundCompleteReStart();

        zombie2enabled = true;
        zombie3enabled = true;

        totalKilled = roundFourKilled;
        bannerController.clearTriggersRounds();
        // This counts as a real kill, so the all-time total goes up by one and is saved.
        addKilledZombie(true);
    }


    /// <summary>
    /// Same jump as toStartLevel14, aimed at the level 2 boss round.
    /// </summary>
    public void toStartLevel24()
    {
        clickSound.Play();
        closeHowToPlay();
        weaponManager.hideUIManual2();
        toPlay();
        gameLevel = 1;
        roundCompleteReStart();

        zombie2enabled = true;
        zombie3enabled = true;

        totalKilled = roundFourKilled;
        bannerController.clearTriggersRounds();
        addKilledZombie(true);
    }


    /// <summary>
    /// Same jump, aimed at level 3. The round flags for levels 3 and up are also set, so the
    /// regular round checks count rounds two and three as done.
    /// </summary>
    public void toStartLevel34()
    {
        clickSound.Play();
        closeHowToPlay();
        weaponManager.hideUIManual2();
        toPlay();
        gameLevel = 2;
        roundCompleteReStart();

        zombie2enabled = true;
        zombie3enabled = true;
        zombie2enabledRND3 = true;
        zombie3enabledRND3 = true;

        totalKilled = roundFourKilled;
        bannerController.clearTriggersRounds();
        addKilledZombie(true);
    }

    /// <summary>
    /// Same jump, aimed at level 4 and its pair of bosses.
    /// </summary>
    public void toStartLevel44()
    {
        clickSound.Play();
        closeHowToPlay();
        weaponManager.hideUIManual2();
        toPlay();
        gameLevel = 3;
        roundCompleteReStart();

        zombie2enabled = true;
        zombie3enabled = true;
        zombie2enabledRND3 = true;
        zombie3enabledRND3 = true;

        totalKilled = roundFourKilled;
        bannerController.clearTriggersRounds();
        addKilledZombie(true);
    }

    /// <summary>
    /// Shows the XR camera position and rotation and the scene plane position in the debug texts;
    /// Update calls it only while debug info is on.
    /// </summary>
    public void outputARDebugValue()
    {
        debugTextOutputCameraValue.text = xRController.GetCameraPosition().ToString() + " " + xRController.GetCameraRotation().ToString();
        debugTextOutputSceneValue.text = scenePlane.transform.position.ToString();
    }

    public void resetARPosition()
    {
    }
    /// <summary>
    /// Restores normal time first, loads the "init" scene, then tries to unload "Main", logging any
    /// exception instead of stopping.
    /// </summary>
    public void ToExitGame()
    {
        toPlay();
        clickSound.Play();
        SceneManager.LoadScene("init");
        
        try
        {
            SceneManager.UnloadSceneAsync("Main");
        }
        catch (System.Exception ex) {
            Debug.Log("ToExitGame UnloadSceneAsync Exception" + ex);
        }
    }

    /// <summary>
    /// The toggle handlers below read their Toggle's current isOn into the matching flag.
    /// </summary>
    public void godOnChange()
    {
        clickSound.Play();
        iAmGod = godOnTGL.GetComponent<Toggle>().isOn;
    }

    public void bloodOnChange()
    {
        clickSound.Play();
        bloodIsOn = bloodIsOnTGL.GetComponent<Toggle>().isOn;
    }

    public void displayDebugInfoOnChange()
    {
        clickSound.Play();
        displayDebugInfo = displayDebugInfoTGL.GetComponent<Toggle>().isOn;
        debugInfoGroup.SetActive(displayDebugInfo);
    }

    /// <summary>
    /// With surface estimation, freeze-Y is always forced back off whatever the toggle shows.
    /// </summary>
    public void freezeYOnChange()
    {
        clickSound.Play();
        freezeY = freezeYTGL.GetComponent<Toggle>().isOn;
        if(!arKitSupport)
            freezYLabel.SetActive(freezeY);
        else
        {
            freezeY = false;
            freezYLabel.SetActive(false);
        }
        
    }


    public void extraBloodModeOnChange()
    {
        clickSound.Play();
        extraBloodMode = extraBloodTGL.GetComponent<Toggle>().isOn;
    }

    public void clearBloodAfterRoundOnChange()
    {
        clickSound.Play();
        clearBloodAfterRound = clearBloodRoundTGL.GetComponent<Toggle>().isOn;
    }

    /// <summary>
    /// Turning sun detection off puts the sun back to the rotation saved in Start.
    /// </summary>
    public void detectSunChange()
    {
        clickSound.Play();
        detectSun = detectSunTGL.GetComponent<Toggle>().isOn;
        if (!detectSun)
        {
            sunlightControllerTransform.eulerAngles = sunlightControllerTransformStored;
        }
    }

    /// <summary>
    /// Turns the dragon off in both its flag and its object, so zombieFunctions and toPitchSounds
    /// stop using it.
    /// </summary>
    public void hideRedDragon()
    {
        redDragonenabled = false;
        redDragon.SetActive(redDragonenabled);
    }

    /// <summary>
    /// Shows or hides the surface mesh by enabling its renderer to match the toggle.
    /// </summary>
    public void surfaceShowChange()
    {
        clickSound.Play();
        surfaceRenderer.enabled = surfaceShowTGL.GetComponent<Toggle>().isOn;
    }

    /// <summary>
    /// Applies the current noCameraMode without flipping it. With it on, one of the two skies is
    /// chosen at random and the camera clears to the skybox; with it off, the camera clears to a
    /// solid colour.
    /// </summary>
    public void noCameraModeOnChange()
    {
        clickSound.Play();





        if (noCameraMode)
        {
            int rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0) {
                RenderSettings.skybox = sky1;
            }
            else {
                RenderSettings.skybox = sky2;
            }
            camera.clearFlags = CameraClearFlags.Skybox;
        }else
        {
            camera.clearFlags = CameraClearFlags.SolidColor;
        }

        skyBoxesGO.SetActive(noCameraMode);
    }

    /// <summary>
    /// Flips noCameraMode and swaps which of the two world-change buttons is shown, then applies
    /// the same camera and skybox setup as noCameraModeOnChange.
    /// </summary>
    public void noCameraModeOnChange2()
    {
        clickSound.Play();

        noCameraMode = !noCameraMode;
        changeWorld1GO.SetActive(!noCameraMode);
        changeWorld2GO.SetActive(noCameraMode);

        if (noCameraMode)
        {
            int rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0)
            {
                RenderSettings.skybox = sky1;
            }
            else
            {
                RenderSettings.skybox = sky2;
            }
            camera.clearFlags = CameraClearFlags.Skybox;
        }
        else
        {
            camera.clearFlags = CameraClearFlags.SolidColor;
        }

        skyBoxesGO.SetActive(noCameraMode);
    }

    /// <summary>
    /// Passes a recenter request to the XRController found in Start.
    /// </summary>
    public void recenterXR() {
        xr.Recenter();
    }
}
