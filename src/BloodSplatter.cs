using UnityEngine;

/// <summary>
/// Blood on the screen when the player is hit, gone again a moment after the last hit.
/// </summary>
public class BloodSplatter : MonoBehaviour
{
    public GameObject bloodImage;
    public float showTime = 1f;

    void Start()
    {
        bloodImage.SetActive(false);
    }

    public void toHintBlood()
    {
        bloodImage.SetActive(true);
        CancelInvoke("hideBlood");
        Invoke("hideBlood", showTime);
    }

    private void hideBlood()
    {
        bloodImage.SetActive(false);
    }
}
