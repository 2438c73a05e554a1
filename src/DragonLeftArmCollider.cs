using UnityEngine;

/*
 * DragonLeftArmCollider - обработчик каждой запчасти Дракона
 * - устанавливает, является ли кровь зеленой, или синей
 * - при ударе выводит кровь
 * - различает снаряд камень, или огнешар, и в зависимостии включает эффекты горения, либо взрыва
 * - обрабатывает звуки при попадании в дракона
 */
public class DragonLeftArmCollider : MonoBehaviour {

	private Rigidbody rbody;

    public bool isGreenBlood = false;
    public bool isBlueBlood = false;

    private string bloodPath;

    public RedDragonCustom dragon;
    public string part;

    private float exploreTime;

	void Start () {
        rbody = this.gameObject.GetComponent<Rigidbody>();

        bloodPath = "Sfx/FX_BloodSplatter_2";
        if (isGreenBlood) {
            bloodPath = "Sfx/FX_BloodSplatter_2_Green";
        }
        // Checked after green, so blue wins when both flags are set. If neither is set, the red
        // splatter is used.
        if (isBlueBlood) {
            bloodPath = "Sfx/FX_BloodSplatter_2_Blue";
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    // создать эффект пролитой крови
    private void outputBlood(Collision other) {
        
        float newX = other.transform.position.x;
        float newZ = other.transform.position.z;
        float newY = other.transform.position.y;

        float rot = other.transform.eulerAngles.y;
        float deg = 180;

        // Euler y always lies in 0 to 360, so yaw exactly 0 or 180 falls to the else branch.
        // Example: a projectile at x 5.0 with yaw 200 gives a splatter at x 5.36 facing 0.
        if (rot > 180 && rot < 360) {
            deg = 0;
            newX = newX + 0.36f;
        } else {
            deg = 180;
            newX = newX - 0.36f;
        }

        GameObject blood = Instantiate(Resources.Load(bloodPath), new Vector3(newX, newY, newZ), Quaternion.Euler(0, deg, 0)) as GameObject;
        dragon.gameTracker.AddBloodGameObject(blood);
    }

    // создать эффект пролитой крови в виде брызгов
    private void outputBloodAdditional(Collision other) {

        float newX = other.transform.position.x;
        float newZ = other.transform.position.z;
        float newY = other.transform.position.y;

        float rot = other.transform.eulerAngles.y;
        float deg = 180;

        if (rot > 180 && rot < 360) {
            deg = 0;
            newX = newX + 0.36f;
        } else {
            deg = 180;
            newX = newX - 0.36f;
        }

        GameObject blood = Instantiate(Resources.Load(bloodPath), new Vector3(newX, newY, newZ), Quaternion.Euler(0, deg, 0)) as GameObject;
        dragon.gameTracker.AddBloodGameObject(blood);

        // Integer Random.Range excludes the upper bound, so yaw spans 90 to 269 and the tilt
        // angles span 25 to 89. Three random sprays join the base one here.
        float rot2 = 180 + Random.Range(-90, 90);
        float rot3 = Random.Range(25, 90);
        float rot4 = Random.Range(25, 90);
        GameObject blood1 = Instantiate(Resources.Load(bloodPath), new Vector3(newX, newY, newZ), Quaternion.Euler(rot4, rot2, rot3)) as GameObject;
        dragon.gameTracker.AddBloodGameObject(blood1);

        rot2 = 180 + Random.Range(-90, 90);
        rot3 = Random.Range(25, 90);
        rot4 = Random.Range(25, 90);
        GameObject blood2 = Instantiate(Resources.Load(bloodPath), new Vector3(newX, newY, newZ), Quaternion.Euler(rot4, rot2, rot3)) as GameObject;
        dragon.gameTracker.AddBloodGameObject(blood2);

        rot2 = 180 + Random.Range(-90, 90);
        rot3 = Random.Range(25, 90);
        rot4 = Random.Range(25, 90);
        GameObject blood3 = Instantiate(Resources.Load(bloodPath), new Vector3(newX, newY, newZ), Quaternion.Euler(rot4, rot2, rot3)) as GameObject;
        dragon.gameTracker.AddBloodGameObject(blood3);
    }    

    /// <summary>
    /// A BodyColliderMy hit does nothing. Every other tag apart from meteor and Fireball burns only
    /// from a burning Pokeball; an object without one, such as the floor, only plays the hit sound.
    /// dragon and dragon.gameTracker must be set.
    /// </summary>
    void OnCollisionEnter(Collision collision) {

        // если не мячом, то кровь
        if (collision.collider.tag != "BodyColliderMy") {            

            // выводить кровь
            if (dragon.gameTracker.bloodIsOn) {
                outputBlood(collision);
                // Added on top of the plain splatter, so a prefatality hit spawns five splatters.
                if (dragon.isPrefatality) {
                    outputBloodAdditional(collision);
                }
            }

            // если снаряд огнетар
            if (collision.collider.tag == "meteor" || collision.collider.tag == "Fireball") {

                dragon.playHitSound(true);  // воспроизвести звук попадания
                dragon.BeginFireEffectLeftArm(); // создать эффект горения на левой лапе

                // если попадание огненным снарядом
                if (collision.collider.tag == "Fireball") {
                    // At most one explosion per second per part. Because exploreTime starts at 0,
                    // there is no explosion until play time exceeds one second.
                    if (Time.time - exploreTime > 1f) {

                        exploreTime = Time.time;

                        // ... создать эффект взрыва ...
                        createExplosionParticle(collision);
                    }
                }
            } else {
                
                // ... или поджечь при огненном снаряде, иначе только звук попадания ...
                if (collision.gameObject.GetComponent<Pokeball>() != null && collision.gameObject.GetComponent<Pokeball>().isFire) {
                    dragon.BeginFireEffectLeftArm();
                    dragon.playHitSound(true);
                } else {
                    dragon.playHitSound(false);
                }
            }
        }
    }

    // создать эффект взрыва
    private void createExplosionParticle(Collision other) {
        
        // Yaw is random from 0 to 359 degrees.
        Instantiate(Resources.Load("Sfx/ExplosionFireScale"), other.transform.position, Quaternion.Euler(0, 180 + Random.Range(-180, 180), 0));
    }
}
