/*
 * Plays a click and switches from the init scene to Main: it marks the camera view unavailable,
 * loads Main and tries to unload init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlaceRing : MonoBehaviour {
    public PlaceRingCamera placeRingcamera;
    private AudioSource clickSound;
    public AudioClip clickSoundClip;
    // Use this for initialization
    void Start () {
        clickSound = gameObject.AddComponent<AudioSource>();
        clickSound.clip = clickSoundClip;

    }
    
    // Update is called once per frame
    void Update () {
		
	}

    public void ToPlaceRing()
    {
        clickSound.Play();
        placeRingcamera.camAvailable = false;
        SceneManager.LoadScene("Main");

        try
        {
            // Any exception from unloading init is only logged, so the scene change still goes
            // ahead.
            SceneManager.UnloadSceneAsync("init");
        } catch (System.Exception e)
        {
            Debug.Log("ToPlaceRing UnloadSceneAsync Exception" + e);
        }
     
    }
}
