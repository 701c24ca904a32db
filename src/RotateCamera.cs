/*
 * Turns on-screen axis input into camera orbit: horizontal input yaws this object, vertical input
 * pitches OriginTransform, and both are rebuilt each frame with roll removed.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour {

	public float RotationSpeed = 15.0f;
	public Transform OriginTransform;
	private float rotationY;

	// Update is called once per frame
	void Update () {

		float x = CnControls.CnInputManager.GetAxis ("Horizontal");
		float y = CnControls.CnInputManager.GetAxis ("Vertical");

		// Degrees this frame: input 1, deltaTime 0.02 and speed 15 give 0.3 degrees.
		var rotX = x * Time.deltaTime * RotationSpeed;
		var rotY = y * Time.deltaTime * RotationSpeed;
		// Clamps only this frame's pitch step to ±45 degrees, not the total angle.
		var clampedY = Mathf.Clamp(rotY, -45, 45);

		transform.Rotate (0, rotX, 0);
		OriginTransform.Rotate (-clampedY, 0, 0);

		// Keeping only yaw here, and dropping roll on OriginTransform, stops tilt from building
		// up.
		var updateRotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
		var updateOriginRotation = Quaternion.Euler(OriginTransform.eulerAngles.x, OriginTransform.eulerAngles.y, 0);

		transform.rotation = updateRotation;
		OriginTransform.rotation = updateOriginRotation;

	}
}
