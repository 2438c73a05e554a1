/*
 * Shows a live rear camera feed on a RawImage and corrects its aspect, mirroring and rotation
 * every frame. camAvailable gates that per-frame work, and other code can also clear it.
 */
using UnityEngine;

public class PlaceRingCamera : MonoBehaviour
{
    public bool camAvailable;
    private WebCamTexture backCam;
    private Texture defaultBackground;
    public UnityEngine.UI.RawImage background;
    public UnityEngine.UI.AspectRatioFitter fit;


    // Start is called before the first frame update
    void Start()
    {
        defaultBackground = background.texture;
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
            camAvailable = false;
            return;
        }

        for (int i = 0; i < devices.Length; i++)
        {
            // There is no break, so the last rear-facing device wins. With only front cameras,
            // backCam stays null.
            if (!devices[i].isFrontFacing)
            {
                backCam = new WebCamTexture(devices[i].name, Screen.width, Screen.height);
            }
        }

        if (backCam == null)
        {
            return;
        }

        backCam.Play();
        background.texture = backCam;

        camAvailable = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (!camAvailable)
        {
            return;
        }

        // A 1280x720 feed gives a ratio of about 1.78.
        float ratio = (float)backCam.width / (float)backCam.height;
        fit.aspectRatio = ratio;

        float scaleY = backCam.videoVerticallyMirrored ? -1f : 1f;
        background.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

        // Turns the image against the reported rotation, so a feed at 90 degrees is rotated by -90
        // to stand upright.
        int orient = -backCam.videoRotationAngle;
        background.rectTransform.localEulerAngles = new Vector3(0, 0, orient);

    }

    // The device camera is released when the init scene goes.
    void OnDestroy()
    {
        if (backCam != null)
            backCam.Stop();
    }
}
