using UnityEngine;

public class PlaneCollider : MonoBehaviour
{
    public Pokeball weapon;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("PlaneCollider OnTriggerEnter ");
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("PlaneCollider OnCollisionEnter ");
        // Any collision plays the sound, so weapon must always be assigned.
        weapon.playDropWeaponSound();
    }

}
