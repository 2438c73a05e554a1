/*
 * Dispatches particle collisions by the tag of the other GameObject. BodyColliderMy burns the
 * player through myHealthCollider and calls gameTracker.myHint, while each zombie tag burns and
 * calls hint on its own Zombie field. Every call also writes a debug log line.
 */
using UnityEngine;

public class FireParticleCollider : MonoBehaviour {
	public Zombie zombie0_Zombie;
	public Zombie zombie1_Zombie;
	public Zombie zombie2_Zombie;
	public Zombie zombie3_Zombie;
	public Zombie zombieBoss_Zombie;
	public Zombie zombieBossSubZero_Zombie;
	public Zombie zombieBoss2_Zombie;
	public MyHealthCollider myHealthCollider;
	public GameTracker gameTracker;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnParticleCollision(GameObject other) {
		Debug.Log ("OnParticleCollision " + other.tag + " " +  other.name);
		  
		if(other.tag == "BodyColliderMy")
		{
			myHealthCollider.BeginFireEffectFromDragon();
			// The player takes 0.005 per call against 0.5 for a zombie, and both repeat on every
			// collision message.
			gameTracker.myHint(0.005f);
		}

		// These are separate ifs, but a tag can match only one branch, so at most one target
		// reacts per call.
		if(other.tag == "Zombie01Collider")
		{
			zombie0_Zombie.BeginFireEffect();
			zombie0_Zombie.hint(0.5f);
		}

		if(other.tag == "Zombie02Collider")
		{
			zombie1_Zombie.BeginFireEffect();
			zombie1_Zombie.hint(0.5f);
		}

		if(other.tag == "Zombie03Collider")
		{
			zombie2_Zombie.BeginFireEffect();
			zombie2_Zombie.hint(0.5f);
		}

		if(other.tag == "Zombie04Collider")
		{
			zombie3_Zombie.BeginFireEffect();
			zombie3_Zombie.hint(0.5f);
		}

		if(other.tag == "ZombieBoss1Collider")
		{
			zombieBoss_Zombie.BeginFireEffect();
			zombieBoss_Zombie.hint(0.5f);
		}

		if(other.tag == "SubZeroCollider")
		{
			zombieBossSubZero_Zombie.BeginFireEffect();
			zombieBossSubZero_Zombie.hint(0.5f);
		}

		if(other.tag == "ZombieBoss02Collider")
		{
			zombieBoss2_Zombie.BeginFireEffect();
			zombieBoss2_Zombie.hint(0.5f);
		}

	}
}
