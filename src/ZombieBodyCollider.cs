/*
 * Turns each physics hit on one zombie body part into effects. It spawns blood splatter prefabs,
 * hides the part during a prefatality, starts fire and an explosion for meteor or fireball hits,
 * and plays the zombie's hit sound. Start must run before any collision, because it sets the
 * resource path that both blood methods load. Every splatter is handed to the linked Zombie's game
 * tracker, and every decision reads that Zombie's flags, so the zombie field must be assigned
 * before the first collision.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZombieBodyCollider : MonoBehaviour {

	private Rigidbody rbody;
	/// <summary>
	/// The colour flags are read only in Start. If both are set, blue wins, because its check runs
	/// last.
	/// </summary>
	public bool isGreenBlood;
	public bool isBlueBlood;
	private String bloodPath;
	public Zombie zombie;
	/// <summary>
	/// The name passed to HideBodyPart when this part is hidden during a prefatality.
	/// </summary>
	public string  part;
    /// <summary>
    /// Holds the time of the last fireball explosion. It starts at zero, so no explosion spawns
    /// until more than one second of game time has passed.
    /// </summary>
    private float exploreTime;

    // Use this for initialization
    void Start () {
		rbody =  gameObject.GetComponent<Rigidbody>();
		bloodPath = "Sfx/FX_BloodSplatter_2";
		if (isGreenBlood==true) {
			bloodPath = "Sfx/FX_BloodSplatter_2_Green";
		}
		if (isBlueBlood==true) {
			bloodPath = "Sfx/FX_BloodSplatter_2_Blue";
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Spawns one splatter beside the hitting object, offset 0.36 along x and turned according to
    /// that object's yaw. For example, a yaw of 270 gives a rotation of 0 and x + 0.36, while a yaw
    /// of 90, 180 or 0 gives a rotation of 180 and x - 0.36.
    /// </summary>
    private void outputBlood(Collision other)
    {
        float bx = other.transform.position.x;
        float bz = other.transform.position.z;
        float by = other.transform.position.y;
        float cy = other.transform.eulerAngles.y;
        float ry = 180;
        if ((cy > 180) && (cy < 360))
        {
            ry = 0;
            bx = bx + 0.36f;
        }
        else
        {
            ry = 180;
            bx = bx - 0.36f;
        }
        GameObject clone = Instantiate(Resources.Load(bloodPath), new Vector3(bx, by, bz), Quaternion.Euler(0, ry, 0)) as GameObject;
        zombie.gameTracker.AddBloodGameObject(clone);
    }
    /// <summary>
    /// Spawns the same aligned splatter as outputBlood, then three more at the same point with
    /// random tilts. The integer Range overloads exclude the maximum, so the yaw is 90 to 269
    /// degrees and the x and z tilts are 25 to 89 degrees.
    /// </summary>
    private void outputBloodAdditional(Collision other)
    {
        float bx = other.transform.position.x;
        float bz = other.transform.position.z;
        float by = other.transform.position.y;
        float cy = other.transform.eulerAngles.y;
        float ry = 180;
        if ((cy > 180) && (cy < 360))
        {
            ry = 0;
            bx = bx + 0.36f;
        }
        else
        {
            ry = 180;
            bx = bx - 0.36f;
        }
        GameObject clone = Instantiate(Resources.Load(bloodPath), new Vector3(bx, by, bz), Quaternion.Euler(0, ry, 0)) as GameObject;
        zombie.gameTracker.AddBloodGameObject(clone);
        float rand = 180 + UnityEngine.Random.Range(-90, 90);
        float randz = UnityEngine.Random.Range(25, 90);
        float randx = UnityEngine.Random.Range(25, 90);
        GameObject clone1 = Instantiate(Resources.Load(bloodPath), new Vector3(bx, by, bz), Quaternion.Euler(randx, rand, randz)) as GameObject;
        zombie.gameTracker.AddBloodGameObject(clone1);
        rand = 180 + UnityEngine.Random.Range(-90, 90);
        randz = UnityEngine.Random.Range(25, 90);
        randx = UnityEngine.Random.Range(25, 90);
        GameObject clone2 = Instantiate(Resources.Load(bloodPath), new Vector3(bx, by, bz), Quaternion.Euler(randx, rand, randz)) as GameObject;
        zombie.gameTracker.AddBloodGameObject(clone2);
        rand = 180 + UnityEngine.Random.Range(-90, 90);
        randz = UnityEngine.Random.Range(25, 90);
        randx = UnityEngine.Random.Range(25, 90);
        GameObject clone3 = Instantiate(Resources.Load(bloodPath), new Vector3(bx, by, bz), Quaternion.Euler(randx, rand, randz)) as GameObject;
        zombie.gameTracker.AddBloodGameObject(clone3);
    }
	private void OnCollisionEnter(Collision collision){
        // Hits from another collider tagged BodyColliderMy are ignored entirely.
        if (collision.collider.tag != "BodyColliderMy")
        {
            // Rocket launcher hits are left out here; their blood is spawned only further down,
            // and only when the zombie accepts rocket collisions.
            if (zombie.gameTracker.bloodIsOn && collision.collider.tag != "RocketLauncherCollider")
            {
                outputBlood(collision);
                if (zombie.isPrefatality)
                {

                    outputBloodAdditional(collision);
                }
            }
            // The part is hidden on any hit that is not ignored during a prefatality, including
            // rocket hits that produce no other reaction.
            if (zombie.isPrefatality)
            {
                zombie.HideBodyPart(part);
            }
            if (collision.collider.tag == "meteor" || collision.collider.tag == "Fireball")
            {

                zombie.playHitSound(true);
                zombie.BeginFireEffect();
                if (collision.collider.tag == "Fireball")
                {
                    zombie.forceBackFireball();
                    // Limits explosions to at most one per second for this collider. For example,
                    // hits at 5.0 and 5.6 spawn one explosion, and a hit at 6.2 spawns another.
                    if (UnityEngine.Time.time - exploreTime > 1)
                    {
                        exploreTime = UnityEngine.Time.time;
                        createExplosionParticle(collision);
                    }
                }
            }
            else
            {
                if (collision.collider.tag == "RocketLauncherCollider")
                {
                    // When this flag is off, a rocket hit does nothing here beyond the prefatality
                    // hiding above.
                    if (zombie.collideWithRocketLauncher)
                    {
                        if (zombie.gameTracker.bloodIsOn)
                        {
                            outputBlood(collision);
                            if (zombie.isPrefatality)
                            {
                                outputBloodAdditional(collision);
                            }
                        }
                        zombie.playHitSound(false);
                    }
                }
                else
                {

                    // Any other object burns the zombie only as a burning Pokeball; one without a
                    // Pokeball component, such as the floor, only plays the hit sound.
                    if (collision.gameObject.GetComponent<Pokeball>() != null && collision.gameObject.GetComponent<Pokeball>().isFire) {  

                        zombie.BeginFireEffect();
                        zombie.playHitSound(true);
                    }else{  

                        zombie.playHitSound(false);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Places the explosion at the hitting object's position with a random yaw of 0 to 359 degrees.
    /// Unlike the splatters, it is not registered with the game tracker.
    /// </summary>
    private void createExplosionParticle(Collision other)
    {
        string path = "Sfx/ExplosionFireScale";
        Instantiate(Resources.Load(path), other.transform.position, Quaternion.Euler(0, 180 + UnityEngine.Random.Range(-180, 180), 0));
    }
    
}
