using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Copies this renderer's visibility to the zombie every frame, so the flag lags by up to one
/// frame.
/// </summary>
public class ZombieObjectRenderer : MonoBehaviour
{

    private Renderer orenderer;
    public Zombie zombie;
    // Use this for initialization
    void Start () {
		orenderer = this.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
        zombie.rendererIsVisible = orenderer.isVisible;
    }
}
