using UnityEngine;

/// <summary>
/// The bleeding at a severed body part: shown while it bleeds.
/// </summary>
public class BloodBodyPart : MonoBehaviour
{
    public void toBlood()
    {
        gameObject.SetActive(true);
    }

    public void toStopBlood()
    {
        gameObject.SetActive(false);
    }
}
