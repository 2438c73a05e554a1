/*
 * Handles physics hits on the dragon's right arm. Hitters tagged BodyColliderMy are ignored; any
 * other hitter spawns blood splatters when the tracker's blood setting is on, then sets the hit
 * sound and right-arm fire effect by tag or Pokeball. Start must run before any collision because
 * it fills bloodPath, which every splatter load uses. Each splatter is passed to
 * dragon.gameTracker.
 */
using UnityEngine;

public class DragonRightArmCollider : MonoBehaviour {
	
	Rigidbody rbody;
	public bool isGreenBlood,isBlueBlood;
	string bloodPath;
	public RedDragonCustom dragon;
	public string part;
	/// <summary>
	/// Last fireball explosion time, compared against Time.time so that at most one explosion
	/// happens per second.
	/// </summary>
	float exploreTime;

	// Use this for initialization
	void Start () {
		rbody = gameObject.GetComponent<Rigidbody> ();
		bloodPath = "Sfx/FX_BloodSplatter_2";

		if(isGreenBlood)
		{
			bloodPath = "Sfx/FX_BloodSplatter_2_Green";
		}

		// Blue overrides green when both are ticked, since it is checked last.
		if(isBlueBlood)
		{
			bloodPath = "Sfx/FX_BloodSplatter_2_Blue";
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void outputBlood(Collision other)
	{
		float x1 = other.transform.position.x;
		float z1 = other.transform.position.z;
		float y1 = other.transform.position.y;

		float yaw = other.transform.eulerAngles.y;
		float bloodYaw = 180;

		// Example: a hitter at x 5 with yaw 200 puts the splatter at x 5.36 facing yaw 0. With yaw
		// 0, it goes at x 4.64 facing 180.
		if(yaw > 180 && yaw < 360)
		{
			bloodYaw = 0;
			x1 = x1 + 0.36f;
		}else
		{
			bloodYaw = 180;
			x1 = x1 - 0.36f;
		}

		GameObject bloodInstance = Instantiate(Resources.Load(bloodPath), new Vector3(x1,y1,z1) , Quaternion.Euler(0,bloodYaw,0)) as GameObject;
		dragon.gameTracker.AddBloodGameObject(bloodInstance);

	}

	void outputBloodAdditional(Collision other)
	{
		float x1 = other.transform.position.x;
		float z1 = other.transform.position.z;
		float y1 = other.transform.position.y;
		
		float yaw = other.transform.eulerAngles.y;
		float bloodYaw = 180;
		
		if(yaw > 180 && yaw < 360)
		{
			bloodYaw = 0;
			x1 = x1 + 0.36f;
		}else
		{
			bloodYaw = 180;
			x1 = x1 - 0.36f;
		}
		
		GameObject bloodInstance = Instantiate(Resources.Load(bloodPath), new Vector3(x1,y1,z1) , Quaternion.Euler(0,bloodYaw,0)) as GameObject;
		dragon.gameTracker.AddBloodGameObject(bloodInstance);

		// Yaw comes out 90 to 269 because integer Random.Range never returns 90; pitch and roll
		// likewise stay within 25 to 89.
		float yaw1 = 180 + Random.Range(-90,90);
		float roll1 = Random.Range(25,90);
		float pitch1 = Random.Range(25,90);
		
		GameObject bloodInstance1 = Instantiate(Resources.Load(bloodPath), new Vector3(x1,y1,z1) , Quaternion.Euler(pitch1,yaw1,roll1)) as GameObject;
		dragon.gameTracker.AddBloodGameObject(bloodInstance1);

		yaw1 = 180 + Random.Range(-90,90);
		roll1 = Random.Range(25,90);
		pitch1 = Random.Range(25,90);
		
		GameObject bloodInstance2 = Instantiate(Resources.Load(bloodPath), new Vector3(x1,y1,z1) , Quaternion.Euler(pitch1,yaw1,roll1)) as GameObject;
		dragon.gameTracker.AddBloodGameObject(bloodInstance2);

		yaw1 = 180 + Random.Range(-90,90);
		roll1 = Random.Range(25,90);
		pitch1 = Random.Range(25,90);
		
		GameObject bloodInstance3 = Instantiate(Resources.Load(bloodPath), new Vector3(x1,y1,z1) , Quaternion.Euler(pitch1,yaw1,roll1)) as GameObject;
		dragon.gameTracker.AddBloodGameObject(bloodInstance3);
		
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.tag != "BodyColliderMy")
		{
			if(dragon.gameTracker.bloodIsOn == true)
			{
				outputBlood(collision);

				// Adds four more splatters on top of outputBlood's one, and the first of them
				// repeats its exact pose.
				if(dragon.isPrefatality == true)
				{
					outputBloodAdditional(collision);
				}
			}


			if(collision.collider.tag == "meteor" || collision.collider.tag == "Fireball" )
			{
				dragon.playHitSound(true);
				dragon.BeginFireEffectRightArm();

				// Only Fireball explodes, not meteor, and only when more than a second has passed
				// since the last explosion.
				if(collision.collider.tag == "Fireball" && Time.time - exploreTime >1.0f)
				{
					exploreTime = Time.time;
					createExplosionParticle(collision);
				}

			}else
			{
				// A hitter without a Pokeball component, such as the floor, only plays the hit sound.
				if(collision.gameObject.GetComponent<Pokeball>() != null && collision.gameObject.GetComponent<Pokeball>().isFire == true)
				{
					dragon.BeginFireEffectRightArm();
					dragon.playHitSound(true);
				}else
				{
					dragon.playHitSound(false);
				}
			}
		}

	}

	void createExplosionParticle(Collision other)
	{
		
		Instantiate(Resources.Load("Sfx/ExplosionFireScale"), other.transform.position , Quaternion.Euler(0,180+Random.Range(-180,180),0));
	}
}
