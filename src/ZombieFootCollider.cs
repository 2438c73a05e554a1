/*
 * Turns each collision on a zombie foot into effects. It spawns splatter prefabs from a path
 * chosen in Start, hides the foot through the linked Zombie during a prefatality, starts fire and
 * a throttled explosion for meteor or fireball hits, and plays the zombie's hit sound. Rocket
 * launcher hits count only while the Zombie's collideWithRocketLauncher flag is on. Each spawned
 * splatter is registered with the zombie's game tracker; explosions are not.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZombieFootCollider : MonoBehaviour {

	private Rigidbody rbody;
	/// <summary>
	/// Only Start reads these flags. With both true, the blue path is chosen, because it is
	/// assigned after the green one.
	/// </summary>
	public bool isGreenBlood;
	public bool isBlueBlood;
	private String bloodPath;
	public Zombie zombie;
	/// <summary>
	/// The identifier handed to HideFoot once a prefatality hit lands.
	/// </summary>
	public string  part;
    /// <summary>
    /// Stores the game time of the last fireball explosion. Its initial zero blocks explosions
    /// during the first second of play.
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
    /// Places one splatter 0.36 units to one side on x, depending on the hitter's yaw. For example,
    /// a yaw of 200 gives a rotation of 0 and x + 0.36, while a yaw of exactly 180 falls to the
    /// else branch and gives a rotation of 180 and x - 0.36.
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
    /// Adds three randomly tilted splatters to the aligned one, all at the same point. Because
    /// these Range calls use integers with an exclusive maximum, the yaw falls between 90 and 269
    /// and each tilt between 25 and 89.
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
        // Contacts from colliders tagged BodyColliderMy produce no reaction at all.
        if (collision.collider.tag != "BodyColliderMy")
        {
            // Rocket hits are excluded so their blood can instead depend on the zombie's rocket
            // flag below.
            if (zombie.gameTracker.bloodIsOn && collision.collider.tag != "RocketLauncherCollider")
            {
                outputBlood(collision);
                if (zombie.isPrefatality)
                {

                    outputBloodAdditional(collision);
                }
            }
            // Hiding runs on every hit that is not ignored once the zombie is in prefatality, even
            // a rocket hit that the flag otherwise rejects.
            if (zombie.isPrefatality)
            {
                zombie.HideFoot(part);
            }
            if (collision.collider.tag == "meteor" || collision.collider.tag == "Fireball")
            {

                zombie.playHitSound(true);
                zombie.BeginFireEffect();
                if (collision.collider.tag == "Fireball")
                {
                    zombie.forceBackFireball();
                    // Allows one explosion per second for this foot. For example, after one at
                    // 3.0, a hit at 3.9 spawns none and a hit at 4.1 spawns one.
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

                    // Non-rocket, non-fire hits burn only from a burning Pokeball; without one, as
                    // from the floor, only the hit sound plays.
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
    /// The explosion gets a random yaw of 0 to 359 degrees at the hitter's position and is not
    /// passed to the game tracker.
    /// </summary>
    private void createExplosionParticle(Collision other)
    {
        string path = "Sfx/ExplosionFireScale";
        Instantiate(Resources.Load(path), other.transform.position, Quaternion.Euler(0, 180 + UnityEngine.Random.Range(-180, 180), 0));
    }
    
}
