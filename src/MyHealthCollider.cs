/*
 * Reacts to hits on this object by reporting 0.005 to the game tracker for every trigger and every
 * collision except the floor plane. Contact with any zombie part marked as fired starts a fire
 * effect, and that contact also refreshes a timestamp that Update checks to switch the effect off
 * after four seconds.
 */
using DigitalRuby.PyroParticles;
using UnityEngine;

public class MyHealthCollider : MonoBehaviour
{
    public GameTracker gameTracker;

    public GameObject firePrefabs;
    public GameObject ignoredCollider1;
    public GameObject ignoredCollider2;
    public GameObject ignoredCollider3;
    public GameObject ignoredCollider4;

    private float creationTimer;

    private bool isFire = false;

    void Awake()
    {
        // Physics ignores contacts with these four colliders, so they never reach
        // OnCollisionEnter.
        Physics.IgnoreCollision(ignoredCollider1.GetComponent<UnityEngine.Collider>(), this.GetComponent<UnityEngine.Collider>());
        Physics.IgnoreCollision(ignoredCollider2.GetComponent<UnityEngine.Collider>(), this.GetComponent<UnityEngine.Collider>());
        Physics.IgnoreCollision(ignoredCollider3.GetComponent<UnityEngine.Collider>(), this.GetComponent<UnityEngine.Collider>());
        Physics.IgnoreCollision(ignoredCollider4.GetComponent<UnityEngine.Collider>(), this.GetComponent<UnityEngine.Collider>());

    }

    // Use this for initialization
    void Start()
    {
        // The effect starts hidden with the flag false, whatever state the prefab has in the
        // scene.
        StopFireEffect();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("MyHealthCollider OnTriggerEnter ");

        gameTracker.myHint(0.005f);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("MyHealthCollider OnCollisionEnter " + collision.gameObject.tag + " " + collision.gameObject.name);

        // Objects tagged PlaneCollider return here, before the report and the fire checks.
        if (collision.gameObject.tag == "PlaneCollider")
        {
            return;
        }


        gameTracker.myHint(0.005f);


        try
        {
            // Each body part type is tried in turn. When the hit object lacks that component,
            // reading zombie throws and the empty catch moves on to the next type.
            if (collision.gameObject.GetComponent<ZombieBodyCollider>().zombie.isFiredZombie)
            {
                BeginFireEffect();
                // Each fired hit renews the timestamp, so the burn lasts four seconds after the
                // latest contact.
                creationTimer = Time.time;
            }
        }
        catch (System.Exception e)
        {

        }

        try
        {
            if (collision.gameObject.GetComponent<ZombieArmCollider>().zombie.isFiredZombie)
            {
                BeginFireEffect();
                creationTimer = Time.time;
            }
        }
        catch (System.Exception e)
        {

        }

        try
        {
            if (collision.gameObject.GetComponent<ZombieFootCollider>().zombie.isFiredZombie)
            {
                BeginFireEffect();
                creationTimer = Time.time;
            }
        }
        catch (System.Exception e)
        {

        }

        try
        {
            if (collision.gameObject.GetComponent<ZombieHeadCollider>().zombie.isFiredZombie)
            {
                BeginFireEffect();
                creationTimer = Time.time;
            }
        }
        catch (System.Exception e)
        {

        }
    }

    public void BeginFireEffectFromDragon()
    {
        creationTimer = Time.time;
        BeginFireEffect();
    }

    public void BeginFireEffect()
    {
        Debug.Log("MyHealthCollider BeginFireEffect " + isFire);
        // The flag stops repeated calls from reactivating and replaying an effect that is already
        // running.
        if (!isFire)
        {
            firePrefabs.SetActive(true);
            firePrefabs.GetComponent<FireBaseScript>().PlayFire();
            isFire = true;
        }
   
    }

    public void StopFireEffect()
    {
        firePrefabs.SetActive(false);
        firePrefabs.GetComponent<FireBaseScript>().Stop();
        isFire = false;
   }

    private void Update()
    {
        // creationTimer starts at zero, so this holds four seconds into play even with no hit.
        // After that, StopFireEffect runs every frame until a fired hit arrives.
        if (Time.time - creationTimer > 4)
        {
            StopFireEffect();
        }
    }
}
