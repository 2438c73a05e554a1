/*
 * A boss dragon's whole cycle runs through an Animator's boolean parameters, a timed chain of
 * Invoke calls and per-frame movement in Update. Respown resets state and starts a flight toward a
 * point offset from the camera. Once the dragon has come within 400 units of the camera and then
 * moved beyond 400, Update starts a landing that begins the chain: battle stance, bite, fire
 * breath, aggressive idle, take-off, then flight to the opposite target. Hits go through hint,
 * which drains a health bar from 1 to 0, reports each death to gameTracker and schedules a respawn
 * until the kills pass gameTracker.bossLives. Every Invoke name in the chain must also be listed
 * in isDeadStopAllInvoke.
 */
using UnityEngine;
using System.Collections;
using DigitalRuby.PyroParticles;
using UnityEngine.UI;
using System;

public class RedDragonCustom : MonoBehaviour {

    private Animator anim;  
    /// <summary>
    /// Animator parameter hashes. Start computes them once, so each SetBool call skips a string
    /// lookup.
    /// </summary>
    int IdleSimple;
    int IdleAgressive;
    int IdleRestless;
    int Walk;
    int BattleStance;
    int Bite;
    int Drakaris;
    int FlyingFWD;
    int FlyingAttack;
    int Hover;
    int Lands;
    int TakeOff;
    int Die;
    bool isDisabled;
    /// <summary>
    /// True from the lethal hit until respownDragon or Respown runs. It stops hint from repeating
    /// death handling, and it makes Update steer the dragon straight down to ground height.
    /// </summary>
    public bool isDead;

    public bool isFly;
    public GameTracker gameTracker;

    Rigidbody body;

    private float creationTimer;
    private GameObject inst;
    private bool toForced;

    public AudioClip hitHeadSoundClip1;
    public AudioClip hitHeadSoundClip2;
    public AudioClip hitHeadSoundClip3;
    public AudioClip hitHeadSoundClip4;
    public AudioClip hitHeadSoundClip5;
    AudioSource hitHeadSound;
    public AudioClip hitSoundClip1;
    public AudioClip hitSoundClip2;
    public AudioClip hitSoundClip3;
    AudioSource hitSound;

    AudioSource eventSound;
    AudioSource eventSound2;

    Transform dragonTransform;
    /// <summary>
    /// The last spawn point chosen by ResetPositionWalk or ResetPositionFly.
    /// </summary>
    Vector3 respownPosition;

    FireBaseScript currentPrefabScript;
    GameObject currentPrefabObject;

    public bool isFired;

    public GameObject fireDragon;
    /// <summary>
    /// fireDragonCreationTimer and dragonFireLifeTime are set together by BeginFireDrgonEffect, and
    /// checkFirePrefabDragon compares them every frame.
    /// </summary>
    private float fireCreationTimer;
    private float fireDragonCreationTimer;
    private float dragonFireLifeTime;

    public GameObject noiseSmoke1;
    public GameObject noiseSmoke2;
    public GameObject headSmoke;
    public GameObject dragonWind;
    public GameObject dragonWindToPlace;

    /// <summary>
    /// Each body-part timer holds the Time.time of its Begin call. checkFirePrefabDragon stops that
    /// part 15 seconds later.
    /// </summary>
    private float bodyFireDragonCreationTimer;
    public GameObject bodyFirePrefabs;
    private float sheyaFireDragonCreationTimer;
    public GameObject sheyaFirePrefabs;
    private float hvostFireDragonCreationTimer;
    public GameObject hvostFirePrefabs;
    private float headFireDragonCreationTimer;
    public GameObject headFirePrefabs;
    private float leftArmFireDragonCreationTimer;
    public GameObject leftArmFirePrefabs;
    private float rightArmFireDragonCreationTimer;
    public GameObject rightArmFirePrefabs;
    private float leftFootFireDragonCreationTimer;
    public GameObject leftFootFirePrefabs;
    private float rightFootFireDragonCreationTimer;
    public GameObject rightFootFirePrefabs;

    public Scrollbar damageScroll;
    public GameObject damageScrollGO;
    /// <summary>
    /// Remaining health as a fraction, from 1 (full) down to 0. The same value is used directly as
    /// the scrollbar size.
    /// </summary>
    float damage = 1f;

    public bool isWalk = true;

    /// <summary>
    /// Counts deaths. While it is at most gameTracker.bossLives, each death schedules a respawn;
    /// above that, the dragon stays in its final restless state.
    /// </summary>
    public int isBossKilled = 0;

    /// <summary>
    /// isAfterPrefatality and isPrefatality send the next hit in hint to the Die animation instead
    /// of normal damage. deadAfterPrefatality records that this has happened.
    /// </summary>
    public bool isAfterPrefatality = false;
    public bool deadAfterPrefatality = false;
    public bool isPrefatality = false;

    /// <summary>
    /// The flight target for Update. setOponentPosition1 and setOponentPosition2 set it, and while
    /// dead it is overwritten with the point directly below the dragon.
    /// </summary>
    Vector3 oponentPosition;

    public float flyForce = 100f;
    public float walkForce = 30f;

    /// <summary>
    /// Ground height and flight height. The 109.2-unit gap between them is what the landing and
    /// take-off movement covers.
    /// </summary>
    float walkY = -0.1f;
    float flyY = 109.1f;

    public bool isDemo = false;
    float stepMovie;

    /// <summary>
    /// Phase flags for Update. isDemoStepOnPlaceShow stops the landing descent,
    /// isDemoOnceUpperPlayer records that the dragon came within 400 units, isDemoStepToFlyOut
    /// starts the climb, and onceRandomToFlyAttack limits the attack roll to one per pass.
    /// </summary>
    bool isDemoStepToPlace = false;
    bool isDemoStepOnPlaceShow = false;
    bool isDemoOnceUpperPlayer = false;
    bool isDemoStepToFlyOut = false;
    bool onceRandomToFlyAttack = false;
    bool flyToPosition1 = false;

    /// <summary>
    /// True from 4 seconds after death until respownDragon runs; Update does nothing in that
    /// period.
    /// </summary>
    bool isDeadStopAnimation = false;
    /// <summary>
    /// True during the flight toward oponentPosition, and false once the landing starts.
    /// </summary>
    bool flyToBack = true;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        IdleSimple = Animator.StringToHash("IdleSimple");
        IdleAgressive = Animator.StringToHash("IdleAgressive");
        IdleRestless = Animator.StringToHash("IdleRestless");
        Walk = Animator.StringToHash("Walk");
        BattleStance = Animator.StringToHash("BattleStance");
        Bite = Animator.StringToHash("Bite");
        Drakaris = Animator.StringToHash("Drakaris");
        FlyingFWD = Animator.StringToHash("FlyingFWD");
        FlyingAttack = Animator.StringToHash("FlyingAttack");
        Hover = Animator.StringToHash("Hover");
        Lands = Animator.StringToHash("Lands");
        TakeOff = Animator.StringToHash("TakeOff");
        Die = Animator.StringToHash("Die");
        // Adds four separate AudioSources so that hit, head-hit and the two delayed event sounds
        // can play at the same time without cutting each other off.
        hitHeadSound = gameObject.AddComponent<AudioSource>();
        hitHeadSound.spatialBlend = 0.7f;
        hitHeadSound.volume = 1f;
        eventSound = gameObject.AddComponent<AudioSource>();
        eventSound.spatialBlend = 0.7f;
        eventSound2 = gameObject.AddComponent<AudioSource>();
        eventSound2.spatialBlend = 0.7f;
        hitSound = gameObject.AddComponent<AudioSource>();
        hitSound.spatialBlend = 0.7f;
        hitSound.volume = 1f;
        dragonTransform = this.GetComponent<Transform>();
        creationTimer = Time.time;
        fireDragon.SetActive(false);
        // Respown needs gameTracker, the scrollbar and every effect object assigned in the
        // inspector, because it touches each of them directly.
        isBossStart();
    }
    private void isBossStart()
    {
        Respown();
    }
    public void Respown()
    {
        // Resets animation, health, pending Invoke steps and every fire effect before placing the
        // dragon at a new flight spawn point.
        clearAnimation();
        damage = 1f;
        damageScroll.size = damage;
        hideLifeUI();
        isDeadStopAllInvoke();
        disableHeadFX();
        dragonWind.SetActive(false);
        dragonWindToPlace.SetActive(false);
        StopFireDrgonEffect();
        StopFireEffectBody();
        StopFireEffectSheya();
        StopFireEffectHvost();
        StopFireEffectHead();
        StopFireEffectLeftArm();
        StopFireEffectRightArm();
        StopFireEffectLeftFoot();
        StopFireEffectRightFoot();
        fireDragon.SetActive(false);
        ResetPositionFly();
        isDemoStepToPlace = false;
        isDemoStepOnPlaceShow = false;
        isDemoOnceUpperPlayer = false;
        isDemoStepToFlyOut = false;
        flyToBack = true;
        onceRandomToFlyAttack = false;
        deadAfterPrefatality = false;
        isDeadStopAnimation = false;
        isAfterPrefatality = false;
        isPrefatality = false;
        isDead = false;
        toForced = true;
        isWalk = false;
        isFly = true;
        // Errors from the Animator are swallowed here, so Respown can finish even if the Animator
        // is not ready.
        try {
            anim.SetBool(FlyingFWD, true);
        }
        catch (Exception)
        {
        }
        // Setting isDemo lets Update start moving the dragon. The first target is 600 units along
        // x and 250 along z from the camera.
        isDemo = true;
        setOponentPosition1();
    }

    public void ResetPositionWalk()
    {
        // Coordinates come from the integer overload of Random.Range between the two bounds given,
        // so x lies around -900 to -1100 and z around -1007 to 1007.
        float x = UnityEngine.Random.Range(-900, -1100);
        float y = walkY;
        float z = UnityEngine.Random.Range(1007, -1007);

        respownPosition = new Vector3(x, y, z);
        transform.position = respownPosition;
        // The look target is placed at walk height, so the dragon turns to face the camera
        // horizontally without pitching.
        Vector3 target = new Vector3(gameTracker.ucamera.transform.position.x, walkY, gameTracker.ucamera.transform.position.z);
        transform.LookAt(target);
    }

    public void ResetPositionFly()
    {
        // This uses the same x band as ResetPositionWalk, with a narrower z band of about ±207 at
        // flight height.
        float x = UnityEngine.Random.Range(-900, -1100);
        float y = flyY;
        float z = UnityEngine.Random.Range(207, -207);

        respownPosition = new Vector3(x, y, z);
        transform.position = respownPosition;
        // The dragon faces a point 150 units past the camera on both x and z, not the camera
        // itself.
        Vector3 target = new Vector3(gameTracker.ucamera.transform.position.x + 150, flyY, gameTracker.ucamera.transform.position.z + 150);
        transform.LookAt(target);
    }

    public float getDistanceToRedDragon() {
        // This is a full 3D distance, so the 109-unit height of flight counts toward the 300 and
        // 400 thresholds in Update.
        return Vector3.Distance(gameTracker.ucamera.transform.position, transform.position);
    }

    public void toDisabled() {
        anim.SetBool(IdleSimple, false);
        anim.SetBool(IdleAgressive, false);
        anim.SetBool(IdleRestless, false);
        anim.SetBool(Walk, false);
        anim.SetBool(BattleStance, false);
        anim.SetBool(Bite, false);
        anim.SetBool(Drakaris, false);
        anim.SetBool(FlyingFWD, false);
        anim.SetBool(FlyingAttack, false);
        anim.SetBool(Hover, false);
        anim.SetBool(Lands, false);
        anim.SetBool(TakeOff, false);
        anim.SetBool(Die, false);
        isDisabled = true;
    }
    /// <summary>
    /// This does the same as toDisabled, except that exceptions are swallowed and isDisabled is
    /// left unchanged.
    /// </summary>
    public void clearAnimation()
    {
        try {
            anim.SetBool(IdleSimple, false);
            anim.SetBool(IdleAgressive, false);
            anim.SetBool(IdleRestless, false);
            anim.SetBool(Walk, false);
            anim.SetBool(BattleStance, false);
            anim.SetBool(Bite, false);
            anim.SetBool(Drakaris, false);
            anim.SetBool(FlyingFWD, false);
            anim.SetBool(FlyingAttack, false);
            anim.SetBool(Hover, false);
            anim.SetBool(Lands, false);
            anim.SetBool(TakeOff, false);
            anim.SetBool(Die, false);
        }
        catch (Exception)
        {
        }
    }
    public void doDeafultIDLE()
    {
        anim.SetBool(IdleSimple, true);
    }
    public void toPitchSounds()
    {
        // Sound pitch follows the game speed. For example, a timeScale of 0.5 gives a pitch of
        // 0.5, so slow motion also slows the audio. The call is forwarded to each body-part fire
        // script, but not to fireDragon.
        hitSound.pitch = Time.timeScale;
        hitHeadSound.pitch = Time.timeScale;
        eventSound.pitch = Time.timeScale;
        eventSound2.pitch = Time.timeScale;
        bodyFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        sheyaFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        hvostFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        headFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        leftArmFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        rightArmFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        leftFootFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
        rightFootFirePrefabs.GetComponent<FireBaseScript>().toPitchSounds();
    }
    public void enableHeadFX()
    {
        noiseSmoke1.SetActive(true);
        noiseSmoke2.SetActive(true);
        headSmoke.SetActive(true);
    }
    public void disableHeadFX()
    {
        noiseSmoke1.SetActive(false);
        noiseSmoke2.SetActive(false);
        headSmoke.SetActive(false);
    }
    public void BeginFireEffectBody()
    {
        // The start time is stamped first so that checkFirePrefabDragon can turn the effect off
        // after 15 seconds. The same pattern holds for each body part below.
        bodyFireDragonCreationTimer = Time.time;
        bodyFirePrefabs.SetActive(true);
        bodyFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectBody()
    {
        // Deactivates the object and calls Stop on its fire script; Respown relies on this to
        // clear every body part.
        bodyFirePrefabs.SetActive(false);
        bodyFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    public void BeginFireEffectSheya()
    {
        sheyaFireDragonCreationTimer = Time.time;
        sheyaFirePrefabs.SetActive(true);
        sheyaFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectSheya()
    {
        sheyaFirePrefabs.SetActive(false);
        sheyaFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    public void BeginFireEffectHvost()
    {
        hvostFireDragonCreationTimer = Time.time;
        hvostFirePrefabs.SetActive(true);
        hvostFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectHvost()
    {
        hvostFirePrefabs.SetActive(false);
        hvostFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    public void BeginFireEffectHead()
    {
        headFireDragonCreationTimer = Time.time;
        headFirePrefabs.SetActive(true);
        headFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectHead()
    {
        headFirePrefabs.SetActive(false);
        headFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    public void BeginFireEffectLeftArm()
    {
        leftArmFireDragonCreationTimer = Time.time;
        leftArmFirePrefabs.SetActive(true);
        leftArmFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectLeftArm()
    {
        leftArmFirePrefabs.SetActive(false);
        leftArmFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    public void BeginFireEffectRightArm()
    {
        rightArmFireDragonCreationTimer = Time.time;
        rightArmFirePrefabs.SetActive(true);
        rightArmFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectRightArm()
    {
        rightArmFirePrefabs.SetActive(false);
        rightArmFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }
   
    public void BeginFireEffectLeftFoot()
    {
        leftFootFireDragonCreationTimer = Time.time;
        leftFootFirePrefabs.SetActive(true);
        leftFootFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectLeftFoot()
    {
        leftFootFirePrefabs.SetActive(false);
        leftFootFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    public void BeginFireEffectRightFoot()
    {
        rightFootFireDragonCreationTimer = Time.time;
        rightFootFirePrefabs.SetActive(true);
        rightFootFirePrefabs.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireEffectRightFoot()
    {
        rightFootFirePrefabs.SetActive(false);
        rightFootFirePrefabs.GetComponent<FireBaseScript>().Stop();
    }

    private void checkFirePrefabDragon()
    {
        // Runs every frame. fireDragon uses the lifetime passed to BeginFireDrgonEffect.
        // StopFireDrgonEffect does not deactivate it, so its Stop call repeats every frame until
        // dragonFlyFireStop or demoShow021 turns it off.
        if (fireDragon.activeSelf) {
            if (Time.time - fireDragonCreationTimer > dragonFireLifeTime)
            {
                StopFireDrgonEffect();
            }
        }

        // Each body-part fire has a fixed 15-second lifetime, measured from its own Begin call.
        if (bodyFirePrefabs.activeSelf)
        {
            if (Time.time - bodyFireDragonCreationTimer > 15f)
            {
                StopFireEffectBody();
            }
        }
        if (sheyaFirePrefabs.activeSelf)
        {
            if (Time.time - sheyaFireDragonCreationTimer > 15f)
            {
                StopFireEffectSheya();
            }
        }
        if (hvostFirePrefabs.activeSelf)
        {
            if (Time.time - hvostFireDragonCreationTimer > 15f)
            {
                StopFireEffectHvost();
            }
        }
        if (headFirePrefabs.activeSelf)
        {
            if (Time.time - headFireDragonCreationTimer > 15f)
            {
                StopFireEffectHead();
            }
        }
        if (leftArmFirePrefabs.activeSelf)
        {
            if (Time.time - leftArmFireDragonCreationTimer > 15f)
            {
                StopFireEffectLeftArm();
            }
        }
        if (rightArmFirePrefabs.activeSelf)
        {
            if (Time.time - rightArmFireDragonCreationTimer > 15f)
            {
                StopFireEffectRightArm();
            }
        }
        if (leftFootFirePrefabs.activeSelf)
        {
            if (Time.time - leftFootFireDragonCreationTimer > 15f)
            {
                StopFireEffectLeftFoot();
            }
        }
        if (rightFootFirePrefabs.activeSelf)
        {
            if (Time.time - rightFootFireDragonCreationTimer > 15f)
            {
                StopFireEffectRightFoot();
            }
        }
    }

    /// <summary>
    /// Stores the lifetime before stamping the start time, so the expiry check in
    /// checkFirePrefabDragon sees both values together.
    /// </summary>
    public void BeginFireDrgonEffect(float lifeTime)
    {
        dragonFireLifeTime = lifeTime;
        fireDragonCreationTimer = Time.time;
        fireDragon.SetActive(true);
        fireDragon.GetComponent<FireBaseScript>().PlayFire();
    }
    public void StopFireDrgonEffect()
    {
        fireDragon.GetComponent<FireBaseScript>().Stop();
    }

    public void playHitSound(bool isFireAxe)
    {
        // The integer Range excludes 3, so the result is 0, 1 or 2 and one of the three hit clips
        // is chosen.
        int val1 = UnityEngine.Random.Range(0, 3);
        if (val1 == 0)
        {
            hitSound.clip = hitSoundClip1;
        }
        else if (val1 == 1)
        {
            hitSound.clip = hitSoundClip2;
        }
        else if (val1 == 2)
        {
            hitSound.clip = hitSoundClip3;
        }
        hitSound.Play();

        // Range(3, 8) gives 3 to 7, so damage is 0.3 to 0.7, or 0.6 to 1.4 with the fire axe. hint
        // divides this by 30, so a 0.5 hit removes about 0.017 of the bar, roughly 60 such hits
        // from full.
        float dmg = UnityEngine.Random.Range(3, 8) / 10f;
        if (isFireAxe)
        {
            dmg *= 2f;
        }
        hint(dmg);
    }
    public void playHeadHitSound(bool isFireAxe)
    {
        // The result is 0 to 4, picking one of five head-hit clips.
        int val1 = UnityEngine.Random.Range(0, 5);
        if (val1 == 0)
        {
            hitHeadSound.clip = hitHeadSoundClip1;
        }
        else if (val1 == 1)
        {
            hitHeadSound.clip = hitHeadSoundClip2;
        }
        else if (val1 == 2)
        {
            hitHeadSound.clip = hitHeadSoundClip3;
        }
        else if (val1 == 3)
        {
            hitHeadSound.clip = hitHeadSoundClip4;
        }
        else if (val1 == 4)
        {
            hitHeadSound.clip = hitHeadSoundClip5;
        }
        hitHeadSound.Play();

        // Head hits deal 1.2 to 1.4, or 2.4 to 2.8 with the fire axe. For example, 1.3 takes the
        // bar from 1 to about 0.957.
        float dmg = UnityEngine.Random.Range(12, 15) / 10f;
        if (isFireAxe)
        {
            dmg *= 2f;
        }

        hint(dmg);
        // The headshot banner is shown only when none of the multi-kill banners is active.
        if ((!gameTracker.doubleKill) && (!gameTracker.trippleKill) && (!gameTracker.monsterKill))
        {
            gameTracker.bannerController.showHeadshot();
        }
    }

    public void hideLifeUI() {
        damageScrollGO.SetActive(false);
    }

    private void hint(float dmg)
    {
        // Damage is scaled by 1/30 before being subtracted. The scrollbar is updated before the
        // clamp below.
        damage -=  dmg/30f;
        damageScroll.size = damage;
        if (damage < 0) {
            damage = 0;
            hideLifeUI();
        } else {
            try
            {
                // Cancelling first restarts the 4-second hide timer, so the bar stays visible
                // until 4 seconds after the latest hit.
                CancelInvoke("hideLifeUI");
            }
            catch (Exception)
            {
            }
            damageScrollGO.SetActive(true);
            Invoke("hideLifeUI", 4f);
        }

        // After ToPrefatality, or after the final death, any hit plays Die and sets
        // deadAfterPrefatality, whatever the damage.
        if (isPrefatality)
        {
            if (isAfterPrefatality) {
                anim.SetBool(Die, true);
                deadAfterPrefatality = true;
            }
        }
        else if (damage <= 0f)
        {
            // The isDead guard makes sure that further hits on a dead dragon do not count the kill
            // again or restart the death timers.
            if (!isDead) {
                isDead = true;
                isDeadStopAllInvoke();

                // 4 seconds after death, isDeadStopAnimationInvoke freezes Update's movement and
                // may schedule the respawn.
                Invoke("isDeadStopAnimationInvoke", 4f);

                clearAnimation();
                anim.SetBool(Die, true);
                disableHeadFX();  
                StopFireDrgonEffect();
                fireDragon.SetActive(false);    
                isBossKilled++;
                // Both branches report the kill. For example, with bossLives of 2, the first two
                // deaths respawn, while the third leaves the dragon in IdleRestless with
                // isAfterPrefatality set, so the next hit takes the prefatality branch.
                if (isBossKilled <= gameTracker.bossLives)
                {
                    gameTracker.addKilledZombie(false);
                }
                else
                {
                    gameTracker.addKilledZombie(false);
                    anim.SetBool(IdleRestless, true);
                    isAfterPrefatality = true;                    
                }
          
            }
        }
    }

    /// <summary>
    /// Cancels every step of the landing and display chain and the fly-attack timers. Wind timers,
    /// hideLifeUI, stopToLandAnimationShort and respownDragon are not cancelled here.
    /// </summary>
    private void isDeadStopAllInvoke() {
        try { CancelInvoke("stopToLandAnimation"); } catch (Exception) { }
        try { CancelInvoke("demoShow01"); } catch (Exception) { }
        try { CancelInvoke("demoShow02"); } catch (Exception) { }
        try { CancelInvoke("demoShowFireDragon"); } catch (Exception) { }
        try { CancelInvoke("demoShow021"); } catch (Exception) { }
        try { CancelInvoke("demoShow03"); } catch (Exception) { }
        try { CancelInvoke("demoShow031"); } catch (Exception) { }
        try { CancelInvoke("demoShow032"); } catch (Exception) { }
        try { CancelInvoke("demoShow04"); } catch (Exception) { }
        try { CancelInvoke("demoShow0221"); } catch (Exception) { }
        try { CancelInvoke("playDragonFlyAttackFireDelay"); } catch (Exception) { }
        try { CancelInvoke("randomToFlyAttackEnded"); } catch (Exception) { }
        try { CancelInvoke("dragonFlyFireStop"); } catch (Exception) { }
    }
    private void isDeadStopAnimationInvoke()
    {
        isDeadStopAnimation = true;
        // Combined with the 4-second delay in hint, the respawn comes about 9 seconds after the
        // lethal hit, and only while kills are within bossLives.
        if (isBossKilled <= gameTracker.bossLives)
        {
            Invoke("respownDragon", 5f);
        } 
    }
    private void respownDragon()
    {
        // Unlike Respown, this keeps the current position and leaves the prefatality flags
        // unchanged. With flyToBack and isDemoStepOnPlaceShow false, Update takes the ground
        // branch, so the dragon sinks to walk height until stopToLandAnimationShort ends the
        // descent after 5 seconds.
        isDeadStopAnimation = false;
        isDead = false;
        flyToBack = false;
        isDemoStepOnPlaceShow = false;
        damage = 1f;
        damageScroll.size = damage;
        hideLifeUI();
        toForced = true;
        isWalk = false;
        isFly = true;
        isDemo = true;
        deadAfterPrefatality = false;
        isDemoStepToFlyOut = false;
        Invoke("stopToLandAnimationShort", 5f);
        // This starts the chain at the aggressive idle, so take-off follows 9 to 11 seconds later
        // without the bite and fire steps.
        demoShow03();
    }

    /// <summary>
    /// Puts the dragon straight into the final state: zero health, bar hidden and restless idle.
    /// The next hit in hint then plays Die.
    /// </summary>
    public void ToPrefatality() {
        clearAnimation();
        isPrefatality = true;
        stopDragon();
        damage = 0;
        hideLifeUI();
        damageScroll.size = damage;
        anim.SetBool(IdleRestless, true);
        isAfterPrefatality = true;
    }

    public void stopDragon() {
        clearAnimation();
        isWalk = false;
        toForced = false;
    }

    public void playDragonFlyAttackFire(float delay)
    {
        // Each enableDragonWind call restarts the 2-second timer that turns the wind off. Calls at
        // 0, 2 and 3 seconds therefore keep the wind on for about 5 seconds.
        enableDragonWind();
        Invoke("enableDragonWind", 2f);
        Invoke("enableDragonWind", 3f);
        Invoke("playDragonFlyAttackFireDelay", delay);
    }

    /// <summary>
    /// The breath effect has a 2.2-second lifetime, and the fire object is deactivated at 2.8
    /// seconds.
    /// </summary>
    public void playDragonFlyAttackFireDelay()
    {
        fireDragon.SetActive(true);
        BeginFireDrgonEffect(2.2f);
        Invoke("dragonFlyFireStop", 2.8f);
    }

    private void dragonFlyFireStop()
    {
        fireDragon.SetActive(false);
    }

    private void randomToFlyAttack()
    {
        // The flag is set before the roll, so each flight pass gets a single 50% chance. Respown
        // and demoShow04 reset it.
        onceRandomToFlyAttack = true;
        if (UnityEngine.Random.Range(0,2) == 0) {
            anim.SetBool(FlyingAttack, true);
            try { enableHeadFX(); } catch (Exception) { }
            // While FlyingAttack is true, Update skips all flying movement, so the dragon holds
            // its position for these 7 seconds.
            Invoke("randomToFlyAttackEnded", 7f);
        }
    }

    public void randomToFlyAttackEnded()
    {
        anim.SetBool(FlyingAttack, false);
        try { disableHeadFX(); } catch (Exception) { }
    }


    public void enableDragonWindToPlaceDelay(float delay)
    {
        // Cancelling any pending call means only the most recent delay takes effect.
        try { CancelInvoke("enableDragonWindToPlace"); }catch (Exception) { }
        Invoke("enableDragonWindToPlace", delay);
    }

    public void enableDragonWindToPlace()
    {
        // Each call restarts the 3.1-second window before the wind-to-place effect is turned off.
        try { CancelInvoke("disableDragonWindToPlace"); } catch (Exception) { }
        dragonWindToPlace.SetActive(true);
        Invoke("disableDragonWindToPlace", 3.1f);
    }
    private void disableDragonWindToPlace()
    {
        dragonWindToPlace.SetActive(false);
    }
    public void enableDragonWindDelay2() {
        Invoke("enableDragonWind", 2f);
    }
    public void enableDragonWindDelay3()
    {
        Invoke("enableDragonWind", 3f);
    }
    public void enableDragonWind()
    {
        try { CancelInvoke("disableDragonWind"); } catch (Exception) { }
        dragonWind.SetActive(true);
        Invoke("disableDragonWind", 2f);
    }
    private void disableDragonWind()
    {
        dragonWind.SetActive(false);
    }

    private void stopToLandAnimationShort()
    {
        isDemoStepOnPlaceShow = true;
    }
    /// <summary>
    /// Invoked 3.5 seconds after Lands is set. From here on, each step is timed relative to this
    /// call: head effects at 0.8 s, bite at 5 s, breath at 7 s, fire at 8.4 s to 10 s, aggressive
    /// idle at 11 s, TakeOff at 20 s, climb at 21 s and new flight at 22 s.
    /// </summary>
    private void stopToLandAnimation()
    {
        isDemoStepOnPlaceShow = true;

        enableDragonWind();
        anim.SetBool(BattleStance, true);
        Invoke("demoShow0221", 0.8f);
        Invoke("demoShow01", 5f);
    }

    private void demoShow01() {
        clearAnimation();
        anim.SetBool(Bite, true);
        Invoke("demoShow02", 2f);
    }
    private void demoShow0221()
    {
        try { enableHeadFX(); } catch (Exception) { }
    }

    private void demoShow02()
    {
        clearAnimation();
        anim.SetBool(Drakaris, true);
        // The fire starts 1.4 seconds into Drakaris with a 1.8-second lifetime, and demoShow021
        // turns it off at 3 seconds.
        Invoke("demoShowFireDragon", 1.4f);
        Invoke("demoShow021", 3f);
        Invoke("demoShow03", 4f);
    }
    private void demoShowFireDragon()
    {
        fireDragon.SetActive(true);
        BeginFireDrgonEffect(1.8f);
    }
    private void demoShow021()
    {
        anim.SetBool(Drakaris, false);
        fireDragon.SetActive(false);
    }

    private void demoShow03()
    {
        // Each call is wrapped, because respownDragon also enters here and the step has to run
        // through even if one call fails.
        try { clearAnimation(); } catch (Exception) { }
        try { anim.SetBool(IdleAgressive, true); }catch(Exception){ }
        try { enableHeadFX(); } catch (Exception) { }
        Invoke("demoShow031", 9f);
        Invoke("demoShow032", 10f);
        Invoke("demoShow04", 11f);
        Debug.Log("IdleAgressive");
    }
    private void demoShow031()
    {
        anim.SetBool(TakeOff, true);
    }
    private void demoShow032()
    {
        isDemoStepToFlyOut = true;
        Debug.Log("isDemoStepToFlyOut");
    }
    private void demoShow04()
    {
        // The target switches sides on each pass, between +600/+250 and -600/-250 from the camera,
        // so the dragon crosses over the player.
        if (flyToPosition1)
        {
            setOponentPosition2();
        }
        else
        {
            setOponentPosition1();
        }
        anim.SetBool(IdleAgressive, false);
        anim.SetBool(FlyingFWD, true);
        anim.SetBool(TakeOff, false);
        // Clearing these flags puts Update back into the flying branch with a new
        // approach-and-pass check and a new attack roll.
        isDemoOnceUpperPlayer = false;
        flyToBack = true;
        isDemoStepToPlace = false;
        isDemoStepOnPlaceShow = false;
        isDemoStepToFlyOut = false;
        onceRandomToFlyAttack = false;
        try
        {
            disableHeadFX();
            Debug.Log("TakeOff1");
        }
        catch (Exception)
        {
        }
        Debug.Log("FlyingFWD");
    }

    private void smoothLook()
    {
        // The target keeps the dragon's own height, so only yaw changes. Using deltaTime as the
        // Lerp factor turns the dragon about 1/60 of the remaining angle per frame at 60 fps.
        var targetDir = new Vector3(gameTracker.ucamera.transform.position.x,
                        this.transform.position.y,
                        gameTracker.ucamera.transform.position.z)
                        - transform.position;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetDir), 1f * Time.deltaTime);
    }

    private void setOponentPosition1()
    {
        flyToPosition1 = true;
        // This uses gameTracker.camera, while the distance and look code use gameTracker.ucamera.
        oponentPosition = new Vector3(gameTracker.camera.transform.position.x + 600, flyY, gameTracker.camera.transform.position.z +250);
    }

    private void setOponentPosition2()
    {
        flyToPosition1 = false;
        oponentPosition = new Vector3(gameTracker.camera.transform.position.x - 600, flyY, gameTracker.camera.transform.position.z - 250);
    }

    // Update is called once per frame
    void Update () {
        // The fire lifetimes are checked even when demo movement is paused.
        checkFirePrefabDragon();
        if ((isDemo) && (!isDeadStopAnimation)) {
            try
            {
                // The wind effects follow the dragon's position on the ground plane.
                dragonWind.transform.position = new Vector3(transform.position.x, walkY, transform.position.z);
            }
            catch (Exception)
            {
            }

            try
            {
                dragonWindToPlace.transform.position = new Vector3(transform.position.x, walkY, transform.position.z);
            }
            catch (Exception)
            {
            }

            if ((!flyToBack) && (!isDemoStepOnPlaceShow)) {
                smoothLook();
            }

            if (flyToBack)
            {
                // Movement pauses while the flying attack animation is active.
                if (!anim.GetBool("FlyingAttack")) {
                    if (getDistanceToRedDragon() > 400f)
                    {
                        // Landing happens only after the dragon has first come within 400 units
                        // and then moved beyond 400 again, so it lands after passing the camera.
                        if (isDemoOnceUpperPlayer)
                        {
                            flyToBack = false;
                            isDemoStepToPlace = true;
                            anim.SetBool(Lands, true);
                            Invoke("stopToLandAnimation", 3.5f);
                        }
                    }
                    else
                    {
                        isDemoOnceUpperPlayer = true;
                    }

                    if ((getDistanceToRedDragon() < 300f) && (!onceRandomToFlyAttack))
                    {
                        randomToFlyAttack();
                    }

                    // With the default flyForce of 100 at 60 fps, the dragon moves about 1.67
                    // units per frame toward the target.
                    stepMovie = flyForce * Time.deltaTime;

                    if (isDead)
                    {
                        oponentPosition = new Vector3(transform.position.x, walkY, transform.position.z);
                    }

                    transform.position = Vector3.MoveTowards(transform.position, oponentPosition, stepMovie);
                }
            }
            else
            {
                if (!isDemoStepOnPlaceShow)
                {
                    // This descends vertically at 71.4 units per second. The 109.2-unit drop from
                    // flight height takes about 1.5 seconds, well before the 3.5-second stop.
                    stepMovie = 71.4f * Time.deltaTime;
                    oponentPosition = new Vector3(transform.position.x, walkY, transform.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, oponentPosition, stepMovie);
                }

                if (isDemoStepToFlyOut)
                {
                    // This climbs at 251.4 units per second back to flight height, or sinks to the
                    // ground if the dragon died during the climb.
                    stepMovie = 251.4f * Time.deltaTime;
                    if (isDead)
                    {
                        oponentPosition = new Vector3(transform.position.x, walkY, transform.position.z);
                    }
                    else
                    {
                        oponentPosition = new Vector3(transform.position.x, flyY, transform.position.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, oponentPosition, stepMovie);
                }


            }
        }
    }

    public void playSoundWithManualDelay(AudioClip soundEffect, float delay)
    {
        // Same as playSoundWithDelay. Both share eventSound, so a later clip replaces the one
        // playing.
        StartCoroutine(playSoundWithDelayCoroutine(soundEffect, delay));
    }

    /** WAIT FOR SECONDS DELAY **/
    public void playSoundWithDelay(AudioClip soundEffect, float delay)
    {
        StartCoroutine(playSoundWithDelayCoroutine(soundEffect, delay));
    }

    IEnumerator playSoundWithDelayCoroutine(AudioClip soundEffect, float delay)
    {
        // WaitForSeconds uses scaled time, so the delay stretches when timeScale is reduced.
        yield return new WaitForSeconds(delay);
        eventSound.clip = soundEffect;
        eventSound.Play();
    }

    public void playSoundWithDelay2(AudioClip soundEffect, float delay)
    {
        // Uses the second event source, so this clip can overlap with one started through
        // playSoundWithDelay.
        StartCoroutine(playSoundWithDelay2Coroutine(soundEffect, delay));
    }

    IEnumerator playSoundWithDelay2Coroutine(AudioClip soundEffect, float delay)
    {
        yield return new WaitForSeconds(delay);
        eventSound2.clip = soundEffect;
        eventSound2.Play();
    }

}
