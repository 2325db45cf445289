using UnityEngine;

/// <summary>
/// On the VR camera: each frame the camera stands at the player's dinosaur, and the dinosaur turns to the
/// camera's heading, so it goes where the head looks.
/// </summary>
public class RotAsVR : MonoBehaviour {
	public Transform trans;

	void Update () {
		if (trans != null) {
			transform.position = trans.position;
			trans.rotation = Quaternion.Euler (0, transform.eulerAngles.y, 0);
		}
	}
}
