/*
 * Drives one enemy that moves toward the camera's horizontal position, takes hits that lower a
 * 0-to-1 health value shown on a scrollbar, and plays a death or prefatality animation when health
 * runs out. Movement flags (isWalk, isRun, isCrowl) are kept in step with the Animator bools of
 * the same meaning, and toForced gates the per-frame movement in Update. A death schedules
 * RespownHide and Respown, which move the zombie, restore its cut-off body parts and clear the
 * Animator before picking a new gait. ZombieArmCollider feeds collisions into the hit-sound, fire
 * and dismemberment methods here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Zombie : MonoBehaviour {

	public GameTracker gameTracker;
	private Rigidbody body;
	private float creationTimer;
	/// <summary>
	/// Force pushed along the local z axis once per toEnabled call.
	/// </summary>
	private float movementForce = 50f;
	/// <summary>
	/// Remaining health rather than damage taken: it starts at 1, which also fills the scrollbar,
	/// hint subtracts from it, and Respown sets it back to 1.
	/// </summary>
	private float damage = 1f;

	private GameObject inst;
	/// <summary>
	/// Lets Update move the zombie each frame; toEnabled sets it, while toDisabled and stopZombie
	/// clear it.
	/// </summary>
	private bool toForced;

	public bool rendererIsVisible;

	public AudioClip hitHeadSoundClip1;
	public AudioClip hitHeadSoundClip2;
	public AudioClip hitHeadSoundClip3;
	public AudioClip hitHeadSoundClip4;
	public AudioClip hitHeadSoundClip5;
	private AudioSource hitHeadSound;
	public AudioClip hitSoundClip1;
	public AudioClip hitSoundClip2;
	public AudioClip hitSoundClip3;
	private AudioSource hitSound;

	private AudioSource eventSound;

	private Animator animator;
	private bool isCrowl;
	private bool isRun;
	private bool isWalk;

	/// <summary>
	/// Minimum number of seconds between two screams; toScream lowers it to 2 for isBossSubZero.
	/// </summary>
	private float toScreamCreationTimeMax = 5f;
	public bool isDead;

	/// <summary>
	/// Captured in Awake; ResetPosition keeps only its y and replaces x and z.
	/// </summary>
	private Vector3 respownPosition;

	public bool isBoss;
	public bool isBossSubZero;

	// подбитые части тела
	// 4 сустава - ноги
	// на каждую ногу есть два сегмента которые можно отбить
	public bool isFourWayFoot; // данный зомби имеет четыре члеска
	public GameObject footDownR; // первый сегмент ноги R (real)
	public GameObject footMiddleR; // второй сегмент ноги R (real)
	public GameObject footDownL; // первый сегмент ноги L (real)
	public GameObject footMiddleL; // второй сегмент ноги L (real)
	// кровь
	public GameObject footDownRBlood;
	public GameObject footMiddleRBlood;
	public GameObject footDownLBlood;
	public GameObject footMiddleLBlood;
	// 2 сустава - ноги
	public bool isTwoWayFoot;
	public GameObject footDown;
	public GameObject footMiddle;
	public GameObject footDownBlood;
	public GameObject footDownBlood2;

	// 8 суставов - тело и голова
	public bool isHaveABodyParts; // данный зомби имеет тело и голову
	public GameObject head;
	public GameObject headBlood;
	public GameObject forearmL;
	public GameObject upperarmL;
	public GameObject handL;
	public GameObject spine1L;
	public GameObject spine2L;
	public GameObject pelvisL;
	public GameObject forearmR;
	public GameObject upperarmR;
	public GameObject handR;
	public GameObject spine1R;
	public GameObject spine2R;
	public GameObject pelvisR;
	// кровь
	public GameObject forearmLBlood;
	public GameObject upperarmLBlood;
	public GameObject forearmRBlood;
	public GameObject upperarmRBlood;

	private Transform zombieTransform;

	// может ли данный блок взаимодействовать с ракетной установкой
	public bool collideWithRocketLauncher;

	private bool isDisabled;

	private float toScreamCreationTime;
	private bool isScreamTime;

	public bool isWakeUp;// можно ли пробудить зомби

	public GameObject arrowLeft; // for detect move out screen
	public GameObject arrowRight;
	public GameObject hudTarget;
	public bool enableZombieDetect;

	public Scrollbar damageScroll;
	public GameObject damageScrollGO;

	/// <summary>
	/// Counts the boss's deaths; hint compares it with gameTracker.bossLives to choose between a
	/// normal death and prefatality.
	/// </summary>
	public int isBossKilled;

	public bool isAfterPrefatality;
	public bool deadAfterPrefatality;
	public bool isPrefatality;

	private DigitalRuby.PyroParticles.FireBaseScript currentPrefabScript;
	private GameObject currentPrefabObject;

	public GameObject firePrefabs;

	public bool isFiredZombie;
	/// <summary>
	/// Time the fire last started; Update stops the fire 11 seconds later.
	/// </summary>
	private float fireCreationTimer;

	void Awake(){
		respownPosition = transform.position;
	}

	// Use this for initialization
	void Start () {

		// Each AudioSource plays one clip at a time, so separate sources let head hits, body hits
		// and delayed event sounds play over each other.
		hitHeadSound = gameObject.AddComponent<AudioSource> ();
		hitHeadSound.spatialBlend = 0.7f;
		hitHeadSound.volume = 1f;

		eventSound = gameObject.AddComponent<AudioSource> ();
		eventSound.spatialBlend = 0.7f;

		hitSound = gameObject.AddComponent<AudioSource> ();
		hitSound.spatialBlend = 0.7f;
		hitSound.volume = 1f;

		animator = GetComponent<Animator> ();
		zombieTransform = GetComponent<Transform>();

		creationTimer = Time.time;

		// Hides the fire prefab at start and clears isFiredZombie.
		StopFireEffect ();

		// Bosses begin moving 3 seconds after they start; other zombies wait for Respown or for a
		// hit.
		if (isBoss) {
			Invoke ("isBossStart",3f);
		}

		ResetBodyParts ();

		hideLifeUI ();

		// If any of these references is unassigned, the exception is swallowed and the rest of the
		// block is skipped.
		try{
			arrowLeft.SetActive(false);
			arrowRight.SetActive(false);
			hudTarget.SetActive(false);
		}catch(Exception e) {
		}

	}

	/// <summary>
	/// Random.Range(0, 2) returns 0 or 1, giving an even split between walking and running; the
	/// local isWalk hides the field of the same name, so the field is set through this.
	/// </summary>
	void isBossStart(){
		int isWalk = UnityEngine.Random.Range(0, 2);
		if(isWalk == 0){
			try{
				animator.SetBool ("walk", true);
			}catch(Exception e) {
			}
			this.isWalk = true;
			toEnabled ();
		}else{
			try{
				animator.SetBool ("run", true);
			}catch(Exception e) {
			}
			this.isRun = true;
			toEnabled ();
		}
	}

	void OnMouseDown(){
	}

	/// <summary>
	/// Applies one force and sets toForced so that Update starts moving the zombie; clearing
	/// isDisabled keeps toContinueWalk from restarting it again.
	/// </summary>
	public void toEnabled(){
		body = GetComponent<Rigidbody>();
		body.AddRelativeForce(new Vector3(0f, 0f, movementForce));
		toForced = true;
		isDisabled = false;
	}

	/// <summary>
	/// Stops the animation and movement and sets isDisabled, which toContinueWalk needs before it
	/// will restart the zombie.
	/// </summary>
	public void toDisabled(){
		animator = GetComponent<Animator> ();
		animator.SetBool ("walk", false);
		animator.SetBool ("run", false);
		toForced = false;
		isRun = false;
		isWalk = false;
		isCrowl = false;
		isDisabled = true;
	}

	/// <summary>
	/// Does nothing while the zombie is crawling or until toScreamCreationTimeMax seconds have
	/// passed since the last scream. Walk and run bools are switched off, but the movement flags
	/// stay set. isScreamTime blocks toContinueWalk for max/1.5 seconds: about 3.33 s by default,
	/// or about 1.33 s for the sub-zero boss.
	/// </summary>
	public void toScream(){ // boss subzero only
		if(animator.GetBool("crowl") == false){
			// 0 atack
			// 1 scream
			// 2 combo 1
			// 3 combo 2
			// 4 combo 3
			// 5 hit
			
			// for subzero part only
			if (isBossSubZero == true){
				toScreamCreationTimeMax = 2f;
			}
			
			if (Time.time - toScreamCreationTime > toScreamCreationTimeMax){
				animator.SetBool("run", false);
				animator.SetBool("walk", false);
				
				// for subzero part only
				if (isBossSubZero == true){
					// Picks one of the five triggers listed above with equal chance.
					int screamToggle = UnityEngine.Random.Range(0, 5);
					if (screamToggle == 0){
						animator.SetTrigger("attackTrigger");
					}else if (screamToggle == 1){
						animator.SetTrigger("scream");
					}else if (screamToggle == 2){
						animator.SetTrigger("toCombo1");
					}else if (screamToggle == 3){
						animator.SetTrigger("toCombo2");
					}else if (screamToggle == 4){
						animator.SetTrigger("toCombo3");
					}
				}else{
					animator.SetTrigger("scream");
				}
				
				toScreamCreationTime = Time.time;
				
				isScreamTime = true;
				Invoke("clearIsScreamTime", toScreamCreationTimeMax / 1.5f);
			}
		}
	}

	public void clearIsScreamTime(){
		isScreamTime = false;
	}

	/// <summary>
	/// Restarts movement only when the zombie is alive, not screaming, and has been stopped through
	/// toDisabled; it chooses walk or run with equal chance.
	/// </summary>
	public void toContinueWalk(){
		if(isDead == false && isScreamTime == false && isDisabled){
			int walkVariation = UnityEngine.Random.Range(0, 2);
			if(walkVariation == 0){
				isWalk = true;
			}else{
				isRun = true;
			}
			try{
				animator.SetBool ("run", isRun);
			}catch(Exception e) {
			}
			try{
				animator.SetBool ("walk", isWalk);
			}catch(Exception e) {
			}
			toEnabled ();
		}
	}

	/// <summary>
	/// Unlike toDisabled, this leaves isDisabled unchanged, so toContinueWalk will not restart a
	/// zombie that was only stopped here.
	/// </summary>
	public void stopZombie(){
		animator.SetBool ("walk", false);
		animator.SetBool ("run", false);
		animator.SetBool ("attack", false);
		isCrowl = false;
		isRun = false;
		isWalk = false;
		toForced = false;
	}

	// Update is called once per frame
	void Update () {

		// The fire effect is turned off 11 seconds after BeginFireEffect last started it.
		if(firePrefabs.activeSelf == true){
			if (Time.time - fireCreationTimer > 11f){ // max fire effect time 11f
				StopFireEffect();
			}
		}

		// Steps toward the camera's x and z while keeping the zombie's own y. Speeds are in units
		// per second: walk 2.8, sub-zero boss walk 8.5, crawl 2.8, run 31.4. At 60 fps a run
		// covers about 0.52 units per frame. Walk is checked first, so it wins if several flags
		// are set; with no flag set the step is 0.
		if(toForced == true && isPrefatality == false && isDead == false && isWakeUp == false){
			float totalVelocity = 0f;
			if (isWalk){
				totalVelocity = 2.8f * Time.deltaTime; // 2.8f speed default
				if (isBossSubZero == true){
					totalVelocity = 8.5f * Time.deltaTime; // boss speed
				}
			}else if (isCrowl){
				totalVelocity = 2.8f * Time.deltaTime;
			}else if (isRun){
				totalVelocity = 31.4f * Time.deltaTime;
			}
			Vector3 targetPos = new Vector3(gameTracker.camera.transform.position.x, transform.position.y, gameTracker.camera.transform.position.z);
			transform.position = Vector3.MoveTowards(transform.position, targetPos, totalVelocity);
		}

		if(enableZombieDetect == true){
			checkDetectedZombie();
		}else{
			try{
				arrowLeft.SetActive(false);
				arrowRight.SetActive(false);
				hudTarget.SetActive(false);
			}catch(Exception e) {
			}
		}
	}

	/// <summary>
	/// When the zombie is visible, only the target marker is shown. Otherwise the y of the cross
	/// product of the camera's forward and the zombie's forward, passed through Asin, gives a
	/// signed angle; only its sign is used. A positive angle shows the left arrow, a negative one
	/// the right arrow, and exactly 0 shows neither.
	/// </summary>
	private void checkDetectedZombie(){
		// поиск зомби за экраном
		if(rendererIsVisible == true){
			arrowLeft.SetActive(false);
			arrowRight.SetActive(false);
			hudTarget.SetActive(true);
			gameTracker.weaponManager.zombieFinded();
		}else{
			hudTarget.SetActive(false);
			float dirNum = Mathf.Asin(Vector3.Cross(gameTracker.ucamera.forward, zombieTransform.forward).y) * Mathf.Rad2Deg;
			arrowLeft.SetActive(false);
			arrowRight.SetActive(false);
			if (dirNum > 0f){
				arrowLeft.SetActive(true);
			}else if(dirNum < 0f){
				arrowRight.SetActive(true);
			}
		}

	}

	/// <summary>
	/// A negative maxDistanceDelta makes MoveTowards move away from the target. Each call pushes
	/// the zombie back by one frame's worth of 200.4 units per second, about 3.3 units at 60 fps,
	/// which is twice the push of forceBack.
	/// </summary>
	public void forceBackFireball(){ // for huge fireball explose
		float forceBackCoeff = 200.4f * Time.deltaTime;
		Vector3 targetPos = new Vector3(gameTracker.camera.transform.position.x, transform.position.y, gameTracker.camera.transform.position.z);
		transform.position = Vector3.MoveTowards(transform.position, targetPos, -forceBackCoeff);
	}

	/// <summary>
	/// Called once per hit from hint, so each hit pushes the zombie about 1.7 units away from the
	/// camera at 60 fps.
	/// </summary>
	private void forceBack(){
			float forceBackCoeff = 100.4f * Time.deltaTime;
			Vector3 targetPos = new Vector3(gameTracker.camera.transform.position.x, transform.position.y, gameTracker.camera.transform.position.z);
			transform.position = Vector3.MoveTowards(transform.position, targetPos, -forceBackCoeff);
	}

	void OnCollisionEnter(Collision col){
	}

	/// <summary>
	/// Ties sound pitch to Time.timeScale so that slowed time also lowers the sounds; a timeScale
	/// of 0.5 halves the pitch.
	/// </summary>
	public void toPitchSounds(){
		hitSound.pitch = Time.timeScale;
		hitHeadSound.pitch = Time.timeScale;
		eventSound.pitch = Time.timeScale;
		firePrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().toPitchSounds();
	}

	/// <summary>
	/// Picks one of three clips. The damage passed to hint is Random.Range(3, 8)/10, which is 0.3
	/// to 0.7, and doubled for fire hits gives 0.6 to 1.4.
	/// </summary>
	public void playHitSound(bool isFireAxe){
		// random step audio
		int r = UnityEngine.Random.Range(0, 3);
		if(r == 0){
			hitSound.clip = hitSoundClip1 ;
		}else if(r == 1){
			hitSound.clip = hitSoundClip2 ;
		}else if(r == 2){
			hitSound.clip = hitSoundClip3 ;
		}
		hitSound.Play ();
		float hintValue = UnityEngine.Random.Range(3, 8) / 10.0f;
		if(isFireAxe == true){
			hintValue *= 2;
		}
		hint (hintValue);
	}

	/// <summary>
	/// Dead zombies are ignored. Damage is 1.2 to 1.4, so one head hit takes a normal zombie from
	/// full health of 1 below 0; a boss takes a tenth, 0.12 to 0.14. The headshot banner is skipped
	/// while any multi-kill flag is set.
	/// </summary>
	public void playHeadHitSound(bool isFireAxe){
		if(isDead == false){
			int r = UnityEngine.Random.Range(0, 5);
			if(r == 0){
				hitHeadSound.clip = hitHeadSoundClip1 ;
			}else if(r == 1){
				hitHeadSound.clip = hitHeadSoundClip2 ;
			}else if(r == 2){
				hitHeadSound.clip = hitHeadSoundClip3 ;
			}else if(r == 3){
				hitHeadSound.clip = hitHeadSoundClip4 ;
			}else if(r == 4){
				hitHeadSound.clip = hitHeadSoundClip5 ;
			}
			hitHeadSound.Play ();

			float hintValue = UnityEngine.Random.Range(12, 15) / 10.0f;
			if(isFireAxe == true){
				hintValue *= 2;
			}
			hint(hintValue);

			if(gameTracker.doubleKill == false && gameTracker.trippleKill == false && gameTracker.monsterKill == false){
				gameTracker.bannerController.showHeadshot();
			}

		}
	}

	public void hideLifeUI(){
		damageScrollGO.SetActive(false);
	}

	/// <summary>
	/// The push-back runs first on every hit. A boss loses a tenth of dmg; for example, 0.5 lowers
	/// a boss from 1 to 0.95.
	/// </summary>
	public void hint(float dmg){
		forceBack();

		if (isBoss == true){
			damage -= dmg/10;
		}else{
			damage -= dmg;
		}

		damageScroll.size = damage;
		// Below zero, health is clamped to 0 and the bar hidden. Otherwise CancelInvoke and Invoke
		// restart the 4-second hide timer, so the bar stays up until 4 seconds after the last hit.
		if (damage < 0){
			damage = 0;
			hideLifeUI();
		}else{
			try{
				CancelInvoke("hideLifeUI");
			}catch(Exception e) {
			}
			damageScrollGO.SetActive(true);
			Invoke("hideLifeUI", 4f);
		}

		// While in prefatality, a hit changes the animation only after isAfterPrefatality is set;
		// it then switches to the death-after-fatality animation and stops every gait.
		if (isPrefatality == true){
			if (isAfterPrefatality == true){
				animator.SetBool ("deadAfterFatality", true);
				deadAfterPrefatality = true;
				animator.SetBool ("crowl", false);
				animator.SetBool("walk", false);
				animator.SetBool ("run", false);
				isCrowl = false;
				isRun = false;
				isWalk = false;
			}
		}else{
			// 0 dead
			// 1 dead2
			// 2 dead3
			// 3 dead4
			// 4 dead crowl
			// 5 hit
			
			if (damage <= 0 && animator.GetBool("dead") == false && animator.GetBool("dead2") == false && animator.GetBool("dead3") == false && animator.GetBool("dead4") == false && animator.GetBool("dead_crowl") == false) {
				// Health at 0 with no death bool set yet, so further hits on a dead body do not
				// kill it again. Respawn is scheduled only during the round: non-bosses are hidden
				// at 6 s and reappear at 7.5 s, while bosses only reappear.
				isDead = true;
				toDisabled ();
				if (gameTracker.afterRoundTime == false){
					if (isBoss == false){
						Invoke ("RespownHide",6.0f);
					}
					Invoke ("Respown",7.5f);
				}
				
				if (isBoss == true){
					isBossKilled++;
				}
				
				// For example, with bossLives at 2, the boss's first and second deaths play a
				// death animation and the third starts prefatality.
				if (isBossKilled <= gameTracker.bossLives) {
					gameTracker.addKilledZombie (false);
					if (animator.GetBool ("crowl") == true) {
						animator.SetBool ("dead_crowl", true);
					} else {
						int random = UnityEngine.Random.Range (0, 4);
						if (random == 0) {
							animator.SetBool ("dead", true);
						} else if (random == 1) {
							animator.SetBool ("dead2", true);
						} else if (random == 2) {
							animator.SetBool ("dead3", true);
						} else if (random == 3) {
							animator.SetBool ("dead4", true);
						}
					}
				}else{ // только если босс!! in release
					gameTracker.addKilledZombie (false);
					animator.SetBool ("prefatality", true);
					isAfterPrefatality = true;
				}
				
			} else if (damage > 0 && isDead == false && animator.GetBool ("crowl") == false) {
				animator.SetTrigger ("hit");
			}
			
			// A standing zombie still above 0 but below 0.8 starts walking; for example, a hit of
			// 0.3 from full health leaves 0.7 and wakes it.
			if (damage < 0.8 && animator.GetBool ("walk") == false && damage > 0 && isCrowl == false && isRun == false && isDead == false) {
				isWalk = true;
				animator.SetBool ("walk", true);
				toEnabled ();
			}
		}
	}

	/// <summary>
	/// ClearAnimator resets isPrefatality and isAfterPrefatality, so it must run before they are
	/// set here. Health is forced to 0 so the bar shows empty.
	/// </summary>
	public void ToPrefatality(){
		ClearAnimator ();
		isPrefatality = true;
		stopZombie ();
		damage = 0f;
		hideLifeUI();
		damageScroll.size = damage;

		animator.SetBool ("prefatality", true);
		isAfterPrefatality = true;

		ResetBodyParts ();
	}

	/// <summary>
	/// Also resets the matching movement flags and isDead, so the Animator and the fields agree
	/// afterwards.
	/// </summary>
	public void ClearAnimator(){ // отменяем все триггеры анимаций
		animator.SetBool ("dead", false);
		animator.SetBool ("dead2", false);
		animator.SetBool ("dead3", false);
		animator.SetBool ("dead4", false);
		animator.SetBool ("dead_crowl", false);
		animator.SetBool("crowl", false);
		animator.SetBool ("walk", false);
		animator.SetBool ("run", false);
		animator.SetBool ("attack", false);
		animator.SetBool ("prefatality", false);
		animator.SetBool ("deadAfterFatality", false);

		animator.ResetTrigger("hit");
		animator.ResetTrigger("scream");
		animator.ResetTrigger("attackTrigger");
		animator.ResetTrigger("deadTrigger");

		isCrowl = false;
		isRun = false;
		isWalk = false;
		isDead = false;

		isPrefatality = false;
		isAfterPrefatality = false;
		deadAfterPrefatality = false;
	}

	/// <summary>
	/// x and z are whole numbers from -75 to 74. When x falls between -55 and 55, z is moved to a
	/// band about 75 to 85 away on a randomly chosen side, which keeps spawns out of the central
	/// strip. The zombie is then turned to face the camera horizontally.
	/// </summary>
	public void ResetPosition(){
		
		float randX = UnityEngine.Random.Range(-75, 75);
		float randY = respownPosition.y;
		float randZ = UnityEngine.Random.Range(-75, 75);
		
		if (randX < 55 && randX > -55){
			if (UnityEngine.Random.Range(0, 2) == 0){
				randZ = UnityEngine.Random.Range(75, 85);
			}else{
				randZ = UnityEngine.Random.Range(-75, -85);
			}
		}

		respownPosition = new Vector3(randX, randY, randZ);
		transform.position = respownPosition;

		Vector3 camPos = new Vector3(gameTracker.ucamera.transform.position.x, transform.position.y, gameTracker.ucamera.transform.position.z);
		transform.LookAt (camPos);
	}

	/// <summary>
	/// A zombie in prefatality stays in it: ClearAnimator clears isPrefatality, so it is set again.
	/// The zombie is relocated only if RespownHide had parked it, and the method returns before
	/// health is refilled, so health stays at 0.
	/// </summary>
	public void Respown(){
		
		hideLifeUI();
		if(isPrefatality == true){
			try{
				ClearAnimator();
			}catch(Exception e) {
			}
			
			isPrefatality = true;
			if (transform.position == new Vector3 (-2000f, -1000f, -2000f)) { // when kill and respown in prefatalty
				ResetPosition();
			}
			stopZombie();
			damage = 0f;
			damageScroll.size = damage;
			
			animator.SetBool ("prefatality", true);
			isAfterPrefatality = true;
			return;
		}

		damage = 1f;
		damageScroll.size = damage;

		// Bosses keep their position and their fire effect when they respawn.
		if (isBoss == false){
			StopFireEffect();
			ResetPosition();
		}

		try{
			ClearAnimator();
		}catch(Exception e) {
		}
		ResetBodyParts ();
		if (gameTracker.afterRoundTime == false){
			if (isBoss == true) {
				toDisabled();
				isWalk = false;
				isRun = false;
				Invoke ("isBossStart",3.0f);
			} else {
				// && binds tighter than ||, so this branch runs when both zombie kinds are
				// enabled, or at any game level of 3 or above. With r from 0 to 3, r = 3 leaves
				// the zombie standing until a hit wakes it; while any boss is enabled, r only goes
				// up to 2, so the zombie always moves.
				if (gameTracker.zombie2enabled == true && gameTracker.zombie3enabled == true || gameTracker.gameLevel >= 3) {
					int r = UnityEngine.Random.Range (0, 4);
					if (gameTracker.zombieBoss2enabled == true || gameTracker.zombieBossSubZeroenabled == true || gameTracker.zombieBossenabled == true) {
						r = UnityEngine.Random.Range (0, 3);
					}
					try {
						if (r == 0) {
							animator.SetBool ("walk", true);
							isWalk = true;
							toEnabled ();
						} else if (r == 1) {
							animator.SetBool ("run", true);
							isRun = true;
							toEnabled ();
						} else if (r == 2) {
							animator.SetBool ("crowl", true);
							isCrowl = true;
							HideRandomFootParts ();
							toEnabled ();
						}
					} catch (Exception e) {
					}
				} else if (gameTracker.zombie2enabled == true) {
					// r = 3 leaves the zombie standing; crawlers also lose leg parts first.
					int r = UnityEngine.Random.Range (0, 4);
					if (r == 0) {
						animator.SetBool ("walk", true);
						isWalk = true;
						toEnabled ();
					} else if (r == 1) {
						animator.SetBool ("crowl", true);
						isCrowl = true;
						HideRandomFootParts ();
						toEnabled ();
					} else if (r == 2) {
						animator.SetBool ("run", true);
						isRun = true;
						toEnabled ();
					} else {
					}
				} else {
					// Half of these zombies stand still until hit.
					if (UnityEngine.Random.Range (0, 2) == 0) {
						animator.SetBool ("walk", true);
						isWalk = true;
						toEnabled ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Re-shows every detachable part and stops its blood effect, for each body layout this zombie
	/// is flagged with.
	/// </summary>
	private void ResetBodyParts(){ // запускаем отбитые части тела

		if (isTwoWayFoot == true){
			footDown.SetActive(true);
			footMiddle.SetActive(true);
			footDownBlood.GetComponent<BloodBodyPart>().toStopBlood();
			footDownBlood2.GetComponent<BloodBodyPart>().toStopBlood();
		}

		if (isFourWayFoot == true){
			footDownR.SetActive(true);
			footMiddleR.SetActive(true);
			footDownL.SetActive(true);
			footMiddleL.SetActive(true);

			footDownRBlood.GetComponent<BloodBodyPart>().toStopBlood();
			footMiddleRBlood.GetComponent<BloodBodyPart>().toStopBlood();
			footDownLBlood.GetComponent<BloodBodyPart>().toStopBlood();
			footMiddleLBlood.GetComponent<BloodBodyPart>().toStopBlood();
		}

		if (isHaveABodyParts == true){
			head.SetActive(true);
			headBlood.GetComponent<BloodBodyPartHead>().toStopBlood();

			forearmLBlood.GetComponent<BloodBodyPart>().toStopBlood();
			upperarmLBlood.GetComponent<BloodBodyPart>().toStopBlood();
			forearmRBlood.GetComponent<BloodBodyPart>().toStopBlood();
			upperarmRBlood.GetComponent<BloodBodyPart>().toStopBlood();

			forearmL.SetActive(true);
			upperarmL.SetActive(true);
			handL.SetActive(true);
			spine1L.SetActive(true);
			spine2L.SetActive(true);
			pelvisL.SetActive(true);
			
			forearmR.SetActive(true);
			upperarmR.SetActive(true);
			handR.SetActive(true);
			spine1R.SetActive(true);
			spine2R.SetActive(true);
			pelvisR.SetActive(true);
		}
	}

	/// <summary>
	/// On a two-way leg only the lower segment is removed. On a four-way leg, one leg is chosen;
	/// its lower segment is always removed, and half the time the middle one as well. Blood appears
	/// on the highest removed segment.
	/// </summary>
	private void HideRandomFootParts(){ // срезаем суставы у осуществляющих ползти
		// босса не проверяем
		if (isTwoWayFoot == true){
			footDown.SetActive(false);
			footDownBlood.GetComponent<BloodBodyPart>().toBlood();
			footDownBlood2.GetComponent<BloodBodyPart>().toBlood();
		}

		if (isFourWayFoot == true){ // только играбельные зомби
			int r1 = UnityEngine.Random.Range (0, 2);
			if (r1 == 0) { // R
				footDownR.SetActive (false);
				int r2 = UnityEngine.Random.Range (0, 2);
				if (r2 == 0) {
					footMiddleR.SetActive (false);
					footMiddleRBlood.GetComponent<BloodBodyPart> ().toBlood ();
				} else {
					footDownRBlood.GetComponent<BloodBodyPart> ().toBlood ();
				}
			} else { // L
				footDownL.SetActive (false);
				int r2 = UnityEngine.Random.Range (0, 2);
				if (r2 == 0) {
					footMiddleL.SetActive (false);
					footMiddleLBlood.GetComponent<BloodBodyPart> ().toBlood ();
				} else {
					footDownLBlood.GetComponent<BloodBodyPart> ().toBlood ();
				}
			}
		}
	}

	public void HideHead(){
		if (isHaveABodyParts == true){
			head.SetActive(false);
			headBlood.GetComponent<BloodBodyPartHead>().toBlood();
		}
	}

	/// <summary>
	/// Cutting a segment also hides every segment below it on that arm, but only forearm and
	/// upper-arm cuts start blood. part must match these strings exactly, such as "foraarmR"; any
	/// other string changes nothing.
	/// </summary>
	public void HideArm(string part){
		if (isHaveABodyParts == true){
			if (part == "handR"){
				handR.SetActive(false);
			}else if (part == "foraarmR"){
				forearmR.SetActive(false);
				handR.SetActive(false);
				forearmRBlood.GetComponent<BloodBodyPart>().toBlood();
			}else if (part == "upperarmR"){
				upperarmR.SetActive(false);
				forearmR.SetActive(false);
				handR.SetActive(false);
				upperarmRBlood.GetComponent<BloodBodyPart>().toBlood();
			}else if (part == "handL"){
				handL.SetActive(false);
			}else if (part == "foraarmL"){
				forearmL.SetActive(false);
				handL.SetActive(false);
				forearmLBlood.GetComponent<BloodBodyPart>().toBlood();
			}else if (part == "upperarmL"){
				upperarmL.SetActive(false);
				forearmL.SetActive(false);
				handL.SetActive(false);
				upperarmLBlood.GetComponent<BloodBodyPart>().toBlood();
			}
		}
	}

	/// <summary>
	/// Works only on four-way legs; the "footUp" names remove the middle segment together with the
	/// lower one below it.
	/// </summary>
	public void HideFoot(string part){
		if (isFourWayFoot == true){
			if (part == "footDownR"){
				footDownR.SetActive(false);
				footDownRBlood.GetComponent<BloodBodyPart>().toBlood();
			}else if (part == "footUpR"){
				footMiddleR.SetActive(false);
				footDownR.SetActive(false);
				footMiddleRBlood.GetComponent<BloodBodyPart>().toBlood();
			}else if (part == "footDownL"){
				footDownL.SetActive(false);
				footDownLBlood.GetComponent<BloodBodyPart>().toBlood();
			}else if (part == "footUpL"){
				footDownL.SetActive(false);
				footMiddleL.SetActive(false);
				footMiddleLBlood.GetComponent<BloodBodyPart>().toBlood();
			}
		}
	}

	/// <summary>
	/// Hides one of the two upper spine segments, chosen with equal chance.
	/// </summary>
	public void HideBodyPart(string part){
		if (isHaveABodyParts == true){
			// select random spine part
			if (UnityEngine.Random.Range (0, 2) == 0) {
				spine1L.SetActive (false);
			} else {
				spine1R.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Parks the body far out of view; Respown checks for this exact vector to tell a parked
	/// prefatality zombie apart.
	/// </summary>
	private void RespownHide(){
		transform.position = new Vector3 (-2000f, -1000f, -2000f);
	}

	// MAIN SOUND PART

	public void playSoundWithDelay(AudioClip soundEffect, float delay){
		StartCoroutine(playSoundWithDelayCoroutine (soundEffect, delay));
	}

	/// <summary>
	/// Uses the shared eventSound, so a later delayed clip replaces one that is still playing.
	/// </summary>
	private IEnumerator playSoundWithDelayCoroutine (AudioClip soundEffect, float delay) {
		
		yield return new WaitForSeconds(delay);

		eventSound.clip = soundEffect;
		eventSound.Play();
	}
	// END MAIN SOUND PART

	// runs when animation connected to script and works rigth
	public void RemoveObjectFromAnimator(GameObject gameObject){ // works
	}

	/// <summary>
	/// Restarting the timer means each new fire hit extends the 11-second burn. There is an even
	/// chance to switch to running 2 seconds later, but only if the zombie is alive, not crawling
	/// and not in a fatality state.
	/// </summary>
	public void BeginFireEffect(){
		fireCreationTimer = Time.time;
		firePrefabs.SetActive(true);
		firePrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().PlayFire();

		if (UnityEngine.Random.Range (0, 2) == 0 && isDead == false && animator.GetBool ("crowl") == false && animator.GetBool("prefatality") == false && animator.GetBool("deadAfterFatality") == false) { // toggle to run
			Invoke("toFiredRun", 2f);
		}

		isFiredZombie = true;
	}

	/// <summary>
	/// The state is checked again because the zombie may have died or started crawling during the
	/// 2-second delay.
	/// </summary>
	public void toFiredRun(){
		if (isDead == false && animator.GetBool ("crowl") == false) {
			animator.SetBool ("walk", false);
			isWalk = false;
			animator.SetBool ("run", true);
			isRun = true;
			toEnabled ();
		}
	}

	public void StopFireEffect(){
		firePrefabs.SetActive(false);
		firePrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().Stop();
		isFiredZombie = false;
	}
}
