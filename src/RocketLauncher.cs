/*
 * Fires rocket effects from a launcher attached to the main camera whenever a single touch begins,
 * unless that touch lands on a selected UI element. Start adds the no-ammo audio source and calls
 * Reset, which places the launcher and parents it to the camera. Each accepted tap goes to
 * ThrowBall, which checks the WeaponManager's rocket count and a half-second cooldown.
 * StartCurrent then stops the previous effect, fires the animator's shoot trigger, and has
 * BeginEffect spawn the normal or fatality prefab in front of the launcher. One rocket is spent
 * per shot through WeaponManager.decreaseRockets.
 */
using UnityEngine;

public class RocketLauncher : MonoBehaviour
{
    private Vector3 newPosition;
    /// <summary>
    /// Holds the most recently spawned effect and its script so StopCurrent can stop it before the
    /// next shot; StopCurrent clears both.
    /// </summary>
    private GameObject currentPrefabObject;
    private DigitalRuby.PyroParticles.FireBaseScript currentPrefabScript;

    public GameObject rocket;
    public GameObject rocketFatality;
    public WeaponManager weaponManager;

    private Animator animator;
    private AudioSource noAmmoAudio;
    public AudioClip  noAmmoAudioClip;
    /// <summary>
    /// Time.time of the last accepted shot; ThrowBall ignores taps less than 0.5 seconds after it.
    /// It starts at 0, so a tap is only accepted once more than 0.5 seconds of game time have
    /// passed.
    /// </summary>
    private float shotTime;

    // Start is called before the first frame update
    void Start()
    {
        // The AudioSource is added at runtime, and its clip comes from the inspector field.
        noAmmoAudio = gameObject.AddComponent<AudioSource>();
        noAmmoAudio.clip = noAmmoAudioClip;
        animator = gameObject.GetComponent<Animator>();
        this.Reset();
    }

    public void Reset()
    {
        // Viewport values outside 0..1 place the launcher beyond the screen edges, and z 3 is the
        // distance in front of the camera. SetParent is called afterwards with its default of
        // keeping the world position, so the launcher keeps this spot and then follows the camera.
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, -5.2f, 3));
        this.newPosition = transform.position;
        transform.SetParent(Camera.main.transform);
        transform.localRotation = Quaternion.Euler(-10, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Only single-finger touches count; a touch with two or more fingers fires nothing.
        if( Input.touchCount == 1 )
        {
            if( Input.GetTouch (0).phase == TouchPhase.Began)
            { 
                if( IsPointerOverGameObject(Input.GetTouch(0).fingerId) )
                {
                    return;
                }
                this.ThrowBall();
            }
        }
    }

    private bool IsPointerOverGameObject(int fingerId)
    {
        UnityEngine.EventSystems.EventSystem eventSys = UnityEngine.EventSystems.EventSystem.current;
        // Both conditions must hold: the finger is over an EventSystem object and some object is
        // currently selected. If nothing is selected, the tap still fires.
        return (eventSys.IsPointerOverGameObject(fingerId) && eventSys.currentSelectedGameObject != null);
    }

    public  void ThrowBall()
    {
        Debug.Log("ROCKET FIRE");
        // With zero or fewer rockets the tap only plays the no-ammo sound, and neither the
        // cooldown nor the count changes.
        if( weaponManager.currentRocketCounts <= 0 )
        {
            noAmmoAudio.Play();
        }
        else
        {
            // Example: a shot at Time.time 3.2 sets shotTime to 3.2; a tap at 3.6 gives 0.4 and is
            // dropped, while one at 3.8 gives 0.6 and fires.
            if( Time.time - shotTime > 0.5f )
            {
                if (weaponManager.gameTracker.getFatalityMode())
                {
                    this.StartCurrent(true);
                }
                else
                {
                    this.StartCurrent(false);
                }
                
                shotTime = Time.time;
                // Ammo is spent only after an effect is spawned, so taps dropped during the
                // cooldown cost nothing.
                weaponManager.decreaseRockets();
            }
        }
    }

    public void ThrowBallFatality()
    {
    }
    
    private void BeginEffect(bool fatality)
    {
        Vector3 worldPos;

        // Only the yaw is used, so non-projectile effects are placed 10 units ahead on the
        // horizontal plane whatever the camera's pitch or roll.
        float rotY = this.transform.rotation.eulerAngles.y;

        Vector3 rotatedDir = Quaternion.Euler(0f, rotY, 0f) * Vector3.forward;
        // For projectiles the spawn point is 10 units along the launcher's forward axis, 0.25 to
        // its left and 1 up, all in the launcher's tilted axes.
        Vector3 projectilePosition =  this.transform.forward * 10;
        Vector3 projectileRightPos = this.transform.right * -0.25f;
        Vector3 projectileUpPos = this.transform.up;
        Quaternion rot = Quaternion.identity;
        
        if (fatality)
        {
            currentPrefabObject = Instantiate(rocketFatality);
        }
        else
        {
            currentPrefabObject = Instantiate(rocket);
        }
        currentPrefabScript = currentPrefabObject.GetComponent<DigitalRuby.PyroParticles.FireConstantBaseScript>();

        currentPrefabObject.tag = "fireball";

        Debug.Log("forward " + projectilePosition.ToString());
        Debug.Log("right " + projectileRightPos.ToString());
        Debug.Log("up " + projectileUpPos.ToString());

        currentPrefabScript = currentPrefabObject.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>();
        // IsProjectile decides placement: projectiles take the launcher's rotation and offset
        // position, while other effects sit 10 units ahead with identity rotation.
        if (currentPrefabScript.IsProjectile)
        {
            
            rot = transform.rotation;
            worldPos = transform.position + projectilePosition + projectileRightPos + projectileUpPos;
            
        }
        else
        {
            worldPos = transform.position + rotatedDir * 10;
        }
        var projSoft = currentPrefabObject.GetComponentInChildren<DigitalRuby.PyroParticles.FireProjectileScript>();
		if(projSoft != null)
       	{
    		// Clears the FriendlyLayer bit from the projectile's collision mask, so it does not
    		// collide with objects on that layer.
    		projSoft.ProjectileCollisionLayers &= ~ (1 << LayerMask.NameToLayer ("FriendlyLayer"));
    	}	
        currentPrefabObject.transform.position = worldPos;
        currentPrefabObject.transform.rotation = rot;
    }

    

    public void StartCurrent(bool fatality)
    {
        // The previous effect is handled first because only one effect reference is kept, and
        // BeginEffect overwrites it.
        this.StopCurrent();
        animator.SetTrigger("shoot");
        this.BeginEffect(fatality);
    }

    private void StopCurrent()
    {
        // Only effects whose Duration exceeds 10000 are stopped here; the references are dropped
        // in either case.
        if (currentPrefabScript != null && currentPrefabScript.Duration > 10000.0f)
        {
            currentPrefabScript.Stop();
        }
        currentPrefabObject = null;
        currentPrefabScript = null;
    }
}
