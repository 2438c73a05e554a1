using UnityEngine;

/// <summary>
/// Destroys its own game object once it has existed longer than life seconds.
/// </summary>
public class Explosion : MonoBehaviour {

	float creationTimer;
	public int life =5;
	// Use this for initialization
	void Start () {
		creationTimer = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

		// The comparison is strict, so with life 5 the object is destroyed on the first frame
		// after more than 5 seconds.
		if (Time.time - creationTimer > life)
		{
			Destroy(gameObject);
		}
	}
}
