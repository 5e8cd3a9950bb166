/*
 * Turns this object by device tilt. Accelerometer x and y are added to yaw and pitch each frame,
 * clamped, and applied on top of the rotation captured in Start. The axes setting picks both
 * angles, yaw only, or pitch only.
 */
using UnityEngine;

[AddComponentMenu("iPhone/Camera-Control/Mouse Look")]
public class MouseLookiPhone : MonoBehaviour {
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	float rotationX = 0F;
	float rotationY = 0F;

	private Quaternion originalRotation;

	void Update () {
		if (axes == RotationAxes.MouseXAndY) {
			rotationX += iPhoneInput.acceleration.x * sensitivityX;
			rotationY += iPhoneInput.acceleration.y * sensitivityY;
			
			// Clamping the stored angles means holding a tilt past a limit builds up no extra
			// angle.
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			
			Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			
			// Yaw comes before pitch, so pitch turns about the already-yawed left axis.
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		} else if (axes == RotationAxes.MouseX) {
			rotationX += iPhoneInput.acceleration.x * sensitivityX;
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			
			Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			transform.localRotation = originalRotation * xQuaternion;
		} else {
			rotationY += iPhoneInput.acceleration.y * sensitivityY;
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			
			Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			transform.localRotation = originalRotation * yQuaternion;
		}
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
		// Captured once, so every Update rotates relative to this and not to the current rotation.
		originalRotation = transform.localRotation;
	}
	
	/// <summary>
	/// Wraps by 360 once, then clamps; for example, -370 becomes -10, which is inside ±60 and is
	/// kept.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
