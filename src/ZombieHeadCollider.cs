/*
 * Handles collisions on a zombie's head. It spawns blood through the linked Zombie's game tracker,
 * hides the head during a prefatality, sets the zombie on fire for meteor, fireball or burning
 * Pokeball hits, and plays the head-specific hit sound. Start picks the splatter resource path, so
 * it has to run before the first collision. Its single blood method spawns four splatters per
 * call, and a prefatality hit calls it three times. Trigger contacts are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZombieHeadCollider : MonoBehaviour {

	private Rigidbody rbody;
	/// <summary>
	/// Used only in Start. If both flags are true, blue overrides green.
	/// </summary>
	public bool isGreenBlood;
	public bool isBlueBlood;
	private String bloodPath;
	public Zombie zombie;
    /// <summary>
    /// The last fireball explosion time. Because it starts at zero, the first second of play spawns
    /// no explosion.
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
    /// Each call spawns four splatters. The first is aligned by the hitter's yaw, for example a yaw
    /// of 300 gives a rotation of 0 and x + 0.36, and a yaw of 45 gives a rotation of 180 and x -
    /// 0.36. The other three have a random yaw of 90 to 269 and x and z tilts of 25 to 89 degrees.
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
    /// <summary>
    /// Trigger contacts only print a log line; every effect comes from OnCollisionEnter.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        print("ZombieHeadCollider OnTriggerEnter ");
    }
    private void OnCollisionEnter(Collision collision){
        // A collider tagged BodyColliderMy causes no effect at all.
        if (collision.collider.tag != "BodyColliderMy")
        {
            // Rocket hits skip this block; their blood depends on the zombie's rocket flag further
            // down.
            if (zombie.gameTracker.bloodIsOn && collision.collider.tag != "RocketLauncherCollider")
            {
                outputBlood(collision);
                if (zombie.isPrefatality)
                {

                    // Together with the next check, this gives a prefatality hit three calls in
                    // total, which is twelve splatters.
                    outputBlood(collision);
                }
                if (zombie.isPrefatality)
                {

                    outputBlood(collision);
                }
            }
            // The head is hidden on any hit that is not ignored during a prefatality, rocket hits
            // included.
            if (zombie.isPrefatality)
            {
                zombie.HideHead();
            }
            if (collision.collider.tag == "meteor" || collision.collider.tag == "Fireball")
            {

                zombie.playHeadHitSound(true);
                zombie.BeginFireEffect();
                if (collision.collider.tag == "Fireball")
                {
                    zombie.forceBackFireball();
                    // Limits explosions to one per second. For example, after one at 2.0, hits at
                    // 2.5 and 3.0 spawn nothing and a hit at 3.1 spawns one.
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
                    // With this flag off, a rocket hit has no effect beyond the prefatality hiding
                    // above.
                    if (zombie.collideWithRocketLauncher)
                    {
                        if (zombie.gameTracker.bloodIsOn)
                        {
                            outputBlood(collision);
                            if (zombie.isPrefatality)
                            {
                                outputBlood(collision);
                            }
                            if (zombie.isPrefatality)
                            {
                                outputBlood(collision);
                            }
                        }
                        zombie.playHeadHitSound(false);
                    }
                }
                else
                {

                    // An object without a Pokeball component, such as the floor, only plays the hit sound.
                    if (collision.gameObject.GetComponent<Pokeball>() != null && collision.gameObject.GetComponent<Pokeball>().isFire) {

                        zombie.BeginFireEffect();
                        zombie.playHeadHitSound(true);
                    }else{

                        zombie.playHeadHitSound(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Spawns the explosion at the hitting object's position with a random yaw of 0 to 359 degrees,
    /// without registering it with the game tracker.
    /// </summary>
    private void createExplosionParticle(Collision other)
    {
        string path = "Sfx/ExplosionFireScale";
        Instantiate(Resources.Load(path), other.transform.position, Quaternion.Euler(0, 180 + UnityEngine.Random.Range(-180, 180), 0));
    }
    
}
