using UnityEngine;

/// <summary>
/// Scales the tapped object (set by onClickForScaling) with a two-finger pinch: by the ratio of the
/// fingers' distance now to their distance a frame before.
/// </summary>
public class CSharpscaling : MonoBehaviour
{
    public static Transform ScaleTransform;

    void Update()
    {
        if (ScaleTransform == null || Input.touchCount != 2)
        {
            return;
        }
        Touch touch0 = Input.GetTouch(0);
        Touch touch1 = Input.GetTouch(1);
        float now = Vector2.Distance(touch0.position, touch1.position);
        float before = Vector2.Distance(touch0.position - touch0.deltaPosition, touch1.position - touch1.deltaPosition);
        if (before > 0f)
        {
            ScaleTransform.localScale = ScaleTransform.localScale * (now / before);
        }
    }
}
