/*
 * Reacts to collisions on one detachable body part of a Zombie. It spawns blood splatter prefabs,
 * cuts off the arm segment named by part while the zombie is in prefatality, and routes the hit to
 * the zombie's sound, damage and fire methods depending on the striker's tag or component. The
 * blood colour is chosen once in Start.
 */
using UnityEngine;

public class ZombieArmCollider : MonoBehaviour {

	private Rigidbody rbody;
	public bool isGreenBlood;
	public bool isBlueBlood;

	/// <summary>
	/// Blue overrides green when both flags are set, because it is checked last.
	/// </summary>
	private string bloodPath;

	public Zombie zombie;
	public string part;

	/// <summary>
	/// Throttles fireball explosions from this collider to at most one per second.
	/// </summary>
	private float exploreTime;

	// Use this for initialization
	void Start () {
		rbody = gameObject.GetComponent<Rigidbody> ();

		bloodPath = "Sfx/FX_BloodSplatter_2";
		if (isGreenBlood){
			bloodPath = "Sfx/FX_BloodSplatter_2_Green";
		}
		if (isBlueBlood){
			bloodPath = "Sfx/FX_BloodSplatter_2_Blue";
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Spawns a splatter at the striking object's position. When the striker's yaw is between 180
	/// and 360, the splatter gets yaw 0 and is shifted 0.36 toward +x; otherwise it gets yaw 180
	/// and is shifted toward -x. Each instance is handed to gameTracker.
	/// </summary>
	private void outputBlood(Collision other){
		float startPositionX = other.transform.position.x;
		float startPositionZ = other.transform.position.z;
		float startPositionY = other.transform.position.y;

		float y = other.transform.eulerAngles.y;
		float yr = 180f;
		if (y > 180f && y < 360f) {
			yr = 0f;
			startPositionX += 0.36f;
		} else {
			yr = 180f;
			startPositionX -= 0.36f;
		}

		GameObject inst = Instantiate(Resources.Load(bloodPath), new Vector3(startPositionX, startPositionY, startPositionZ), Quaternion.Euler(0f, yr, 0f)) as GameObject;
		zombie.gameTracker.AddBloodGameObject(inst);

	}

	private void outputBloodAdditional(Collision other){
		float startPositionX = other.transform.position.x;
		float startPositionZ = other.transform.position.z;
		float startPositionY = other.transform.position.y;

		float y = other.transform.eulerAngles.y;
		float yr = 180f;
		if (y > 180f && y < 360f) {
			yr = 0f;
			startPositionX += 0.36f;
		} else {
			yr = 180f;
			startPositionX -= 0.36f;
		}

		GameObject inst = Instantiate(Resources.Load(bloodPath), new Vector3(startPositionX, startPositionY, startPositionZ), Quaternion.Euler(0f, yr, 0f)) as GameObject; // 1
		zombie.gameTracker.AddBloodGameObject(inst);

		// Three extra sprays each get a yaw from 90 to 269 and x and z tilts from 25 to 89
		// degrees.
		float r1 = 180 + UnityEngine.Random.Range(-90, 90); // y turned
		float r2 = UnityEngine.Random.Range(25, 90); // z turned
		float r3 = UnityEngine.Random.Range(25, 90); // x turned
		GameObject inst2 = Instantiate(Resources.Load(bloodPath), new Vector3(startPositionX, startPositionY, startPositionZ), Quaternion.Euler(r3, r1, r2)) as GameObject; // 1
		zombie.gameTracker.AddBloodGameObject(inst2);

		r1 = 180 + UnityEngine.Random.Range(-90, 90);
		r2 = UnityEngine.Random.Range(25, 90);
		r3 = UnityEngine.Random.Range(25, 90);
		GameObject inst3 = Instantiate(Resources.Load(bloodPath), new Vector3(startPositionX, startPositionY, startPositionZ), Quaternion.Euler(r3, r1, r2)) as GameObject; // 1
		zombie.gameTracker.AddBloodGameObject(inst3);

		r1 = 180 + UnityEngine.Random.Range(-90, 90);
		r2 = UnityEngine.Random.Range(25, 90);
		r3 = UnityEngine.Random.Range(25, 90);
		GameObject inst4 = Instantiate(Resources.Load(bloodPath), new Vector3(startPositionX, startPositionY, startPositionZ), Quaternion.Euler(r3, r1, r2)) as GameObject; // 1
		zombie.gameTracker.AddBloodGameObject(inst4);

	}

	/// <summary>
	/// Colliders tagged BodyColliderMy are ignored entirely. Every other branch calls playHitSound,
	/// which also applies damage through hint. Meteors and fireballs count as fire hits, doubling
	/// the damage. A rocket hit only draws blood and deals damage when collideWithRocketLauncher is
	/// set; otherwise it does nothing beyond cutting the arm in prefatality.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.tag != "BodyColliderMy"){ // reply check	
			if(zombie.gameTracker.bloodIsOn == true){
				if (collision.collider.tag != "RocketLauncherCollider"){ // no blood on rocket part
					outputBlood (collision);
					if (zombie.isPrefatality == true){
						outputBloodAdditional (collision);
					}
				}
			}
			if(zombie.isPrefatality == true){
				zombie.HideArm( part );
			}

			if (collision.collider.tag == "meteor" || collision.collider.tag == "Fireball") {
				zombie.playHitSound(true);
				zombie.BeginFireEffect();

				if(collision.collider.tag == "Fireball"){
					zombie.forceBackFireball();
					if (Time.time - exploreTime > 1.0f) {
						exploreTime = Time.time;
						createExplosionParticle(collision);
					}
				}
			}else if(collision.collider.tag == "RocketLauncherCollider"){
				if (zombie.collideWithRocketLauncher == true){
					if(zombie.gameTracker.bloodIsOn == true){
						outputBlood (collision);
						if (zombie.isPrefatality == true){
							outputBloodAdditional (collision);
						}
					}
					zombie.playHitSound(false);
				}
			}else if(collision.gameObject.GetComponent<Pokeball>() != null && collision.gameObject.GetComponent<Pokeball>().isFire == true){
				zombie.BeginFireEffect();
				zombie.playHitSound(true);
			}else{
				zombie.playHitSound (false);
			}
			

			
		}
	}

	/// <summary>
	/// The explosion yaw is 180 plus a value from -180 to 179, giving 0 to 359 degrees.
	/// </summary>
	private void createExplosionParticle(Collision other){

		Instantiate (Resources.Load ("Sfx/ExplosionFireScale"), other.transform.position, 
			Quaternion.Euler (0, 180 + UnityEngine.Random.Range (-180, 180), 0));
	}

}
