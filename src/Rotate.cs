using UnityEngine;

/// <summary>
/// Component with no behaviour.
/// </summary>
public class Rotate : MonoBehaviour
{
	// Update is called once per frame
	void Update () {
	}
}
