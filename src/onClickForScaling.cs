/*
 * Clicking this object's collider stores its transform in CSharpscaling.ScaleTransform.
 */
using UnityEngine;

public class onClickForScaling : MonoBehaviour {

	void OnMouseDown(){
		CSharpscaling.ScaleTransform=transform;
	}

}
