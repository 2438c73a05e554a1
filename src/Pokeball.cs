using UnityEngine;

/// <summary>
/// A throwing axe. It waits in hand in front of the camera; a finger that goes down on the screen
/// (not on the UI) takes it, and lifting the finger after a swipe up the screen throws it, aimed by
/// the camera and as fast as the swipe was long. After GameTracker.respownWeaponTime the next axe
/// comes to hand, and the thrown one is hidden some seconds later.
/// </summary>
public class Pokeball : MonoBehaviour
{
    public bool isFire;
    public WeaponManager weaponManager;
    public GameObject firePrefabs;
    public AudioClip dropWeaponSoundClip;

    /// <summary>Swipe pixels up the screen below which nothing is thrown.</summary>
    public float minSwipe = 50f;
    /// <summary>Throw speed per swipe pixel, and its bounds.</summary>
    public float speedPerPixel = 0.1f;
    public float minSpeed = 20f;
    public float maxSpeed = 80f;
    public float hideAfterThrow = 4f;

    private Rigidbody rbody;
    private PlayLengthLoop loop;
    private AudioSource dropWeaponSound;
    private bool thrown;
    private bool holding;
    private Vector2 touchStart;

    void Awake()
    {
        rbody = GetComponent<Rigidbody>();
        loop = GetComponent<PlayLengthLoop>();
        dropWeaponSound = gameObject.AddComponent<AudioSource>();
        dropWeaponSound.clip = dropWeaponSoundClip;
    }

    // An axe that comes back to hand is ready to throw.
    void OnEnable()
    {
        Reset();
        NextWeapon();
    }

    public void Reset()
    {
        // A fresh axe: what an earlier throw still had pending is dropped.
        CancelInvoke("nextAxe");
        CancelInvoke("hideAxe");
        rbody.velocity = Vector3.zero;
        loop.stopAudioLoop();
        isFire = false;
        firePrefabs.SetActive(false);
        firePrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().Stop();
        toHand();
    }

    public void NextWeapon()
    {
        thrown = false;
        holding = false;
    }

    private void toHand()
    {
        Transform cam = Camera.main.transform;
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.15f, 2f));
        transform.rotation = cam.rotation;
    }

    void Update()
    {
        if (thrown)
        {
            // Spins while it flies.
            transform.rotation = transform.rotation * Quaternion.Euler(720f * Time.deltaTime, 0f, 0f);
            return;
        }
        toHand();
        if (Input.touchCount != 1)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            UnityEngine.EventSystems.EventSystem eventSys = UnityEngine.EventSystems.EventSystem.current;
            if (eventSys.IsPointerOverGameObject(touch.fingerId) && eventSys.currentSelectedGameObject != null)
            {
                return;
            }
            holding = true;
            touchStart = touch.position;
            weaponManager.uiManualStep2();
        }
        else if (holding && touch.phase == TouchPhase.Moved)
        {
            weaponManager.uiManualStep3();
        }
        else if (holding && touch.phase == TouchPhase.Ended)
        {
            holding = false;
            Vector2 swipe = touch.position - touchStart;
            if (swipe.y >= minSwipe)
            {
                Quaternion aim = Quaternion.Euler(weaponManager.getCameraRotationX(), weaponManager.getCameraRotationY(), weaponManager.getCameraRotationZ());
                throwTo(aim * Vector3.forward, Mathf.Clamp(swipe.magnitude * speedPerPixel, minSpeed, maxSpeed));
            }
        }
    }

    private void throwTo(Vector3 direction, float speed)
    {
        thrown = true;
        holding = false;
        rbody.velocity = direction * speed;
        loop.playAudioLoop(0f, 0.5f);
        weaponManager.arrowDelayShow();
        Invoke("nextAxe", weaponManager.gameTracker.respownWeaponTime);
        Invoke("hideAxe", hideAfterThrow);
    }

    private void nextAxe()
    {
        weaponManager.next();
    }

    private void hideAxe()
    {
        weaponManager.hide(System.Array.IndexOf(weaponManager.pokeballgo, gameObject));
    }

    void OnCollisionEnter(Collision collision)
    {
        // It stops where it hits; the part it hits takes the damage.
        if (thrown)
        {
            rbody.velocity = Vector3.zero;
            loop.stopAudioLoop();
        }
    }

    /// <summary>
    /// In the fatality slow motion the axe in hand flies by itself at the nearest enemy that is
    /// being finished.
    /// </summary>
    public void ThrowBallFatality()
    {
        if (thrown)
        {
            return;
        }
        GameTracker tracker = weaponManager.gameTracker;
        GameObject[] enemies = { tracker.zombie0, tracker.zombie1, tracker.zombie2, tracker.zombie3, tracker.zombieBoss, tracker.zombieBossSubZero, tracker.zombieBoss2, tracker.redDragon };
        GameObject target = null;
        foreach (GameObject enemy in enemies)
        {
            if (enemy.activeInHierarchy && (target == null || Vector3.Distance(enemy.transform.position, transform.position) < Vector3.Distance(target.transform.position, transform.position)))
            {
                target = enemy;
            }
        }
        if (target != null)
        {
            throwTo((target.transform.position - transform.position).normalized, maxSpeed);
        }
    }

    public void toFireAxe()
    {
        isFire = true;
        firePrefabs.SetActive(true);
        firePrefabs.GetComponent<DigitalRuby.PyroParticles.FireBaseScript>().PlayFire();
    }

    public void toPitchSounds()
    {
        dropWeaponSound.pitch = Time.timeScale;
    }

    public void playDropWeaponSound()
    {
        dropWeaponSound.Play();
    }
}
