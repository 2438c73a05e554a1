/*
 * Stretches and turns a UI bar so it runs from its own position toward a single moving finger
 * while hold is false. Start caches the RectTransform, and each frame with one touch in the Moved
 * phase sets the bar's length and rotation; WeaponManager sets hold to freeze the bar.
 */
using UnityEngine;

public class UILineRenderer : MonoBehaviour
{
    private GameObject gameObject;
    private RectTransform transform;
    public bool hold;

    void Start()
    {
        gameObject = base.gameObject;
        transform = GetComponent<RectTransform>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if( !hold )
        {
            if( Input.touchCount == 1 )
            {
                if( Input.GetTouch (0).phase == TouchPhase.Moved)
                {
                    Vector3 touchPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
                    Vector3 arrowPos = new Vector3(transform.position.x, transform.position.y, 0);
                    Vector3 diff = touchPos - arrowPos;
                    // Width is fixed at 8 and height is the finger distance minus 120, so a finger
                    // 300 units away gives a bar 180 tall; distances under 120 give a negative
                    // height.
                    transform.sizeDelta = new Vector2(8, diff.magnitude-120);
                    // Turns the bar's up axis onto the direction of the finger, so the bar points
                    // at the touch.
                    transform.rotation = Quaternion.FromToRotation(Vector3.up, diff);
                }
            }
        }
    }
}
