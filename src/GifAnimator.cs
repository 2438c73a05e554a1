/*
 * Cycles an Image through the sprite array on a repeating timer, wrapping from the last sprite
 * back to the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GifAnimator : MonoBehaviour
{
    public Sprite[] frames;
    public float frameRate = 0.1f;
    public UnityEngine.UI.Image explosion;
    private int currentImage;

    void Start()
    {
        currentImage = 0;
        // The interval is read only once here, so changing frameRate later has no effect.
        InvokeRepeating("ChangeImage", 0.1f, frameRate);
    }

    void ChangeImage()
    {

        if(currentImage == frames.Length-1)
        {
            // The increment below brings it back to frame 0.
            currentImage = -1;
        }
            
        currentImage ++;
        explosion.sprite = frames[currentImage];
    }

}
