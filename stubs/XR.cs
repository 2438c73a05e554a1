// Stand-in for the AR SDK's device types (XRController, XRCapabilities, XRLightController,
// XRCameraController). There is no AR device: the camera pose it reports is the main camera's
// transform, and by default it reports no surface estimation.
using UnityEngine;

public class XRCapabilities
{
    public bool horizontalOnly, horizontalAndVertical;
    public bool IsSurfaceEstimationHorizontalOnly() => horizontalOnly;
    public bool IsSurfaceEstimationHorizontalAndVertical() => horizontalAndVertical;
}

public class XRController : MonoBehaviour
{
    /// <summary>What the device can do; a device with surface estimation sets a flag here.</summary>
    public XRCapabilities capabilities = new XRCapabilities();
    public XRCapabilities GetCapabilities() => capabilities;
    public Quaternion GetCameraRotation() => Camera.main.transform.rotation;
    public Vector3 GetCameraPosition() => Camera.main.transform.position;

    /// <summary>Tracking starts afresh: the camera is back at the origin, facing ahead.</summary>
    public void Recenter()
    {
        Camera.main.transform.position = Vector3.zero;
        Camera.main.transform.rotation = Quaternion.identity;
    }
}

public class XRLightController : MonoBehaviour { }

public class XRCameraController : MonoBehaviour { }
