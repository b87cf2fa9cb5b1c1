/*
 * Tilts this pivot from the accelerometer. Each orientation maps the raw axes to a target, which
 * is smoothed toward over frames and then clamped and scaled into angles. The rotation is rebuilt
 * from identity on every frame, so tilt never builds up. Any other orientation, such as face up,
 * leaves the target at zero, so the pivot eases back to level.
 */
using UnityEngine;






public class CameraPivotMove : MonoBehaviour
{

	private Vector3 accel_lerp;

	private Vector3 tilt;

	public float Bezwladnosc = 0.2f;

	private float ClampX = 0.95f;

	private float ClampY = 0.4f;

	private float MultX = 13f;

	private float MultY = 20f;



	// Use this for initialization
	private void Start()
	{

	}
	
	// Update is called once per frame
	private void Update()
	{ 

		
		float clMinX = -this.ClampX;
		float clMaxX = 0f;
		Vector3 accel_target = Vector3.zero;
		
		if (Screen.orientation == ScreenOrientation.Portrait) {
			clMinX = -this.ClampX;
			clMaxX = 0f;
			accel_target.x = iPhoneInput.acceleration.x;
			accel_target.y = iPhoneInput.acceleration.y;
			accel_target.z = iPhoneInput.acceleration.z;
		}

		if (Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			clMinX = -this.ClampX;
			clMaxX = 0f;
			// With the device lying flat, z is about -1, so this x target is about 0.
			accel_target.x = -(1f + iPhoneInput.acceleration.z);
			accel_target.y = iPhoneInput.acceleration.x;
			accel_target.z = iPhoneInput.acceleration.z;
		}
		
		if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
			clMinX = -this.ClampX;
			clMaxX = 0f;
			accel_target.x = iPhoneInput.acceleration.x;
			accel_target.y = iPhoneInput.acceleration.y;
			accel_target.z = iPhoneInput.acceleration.z;
		}

		if (Screen.orientation == ScreenOrientation.LandscapeRight) {
			clMinX = -this.ClampX;
			clMaxX = 0f;
			accel_target.x = -iPhoneInput.acceleration.x;
			accel_target.y = -iPhoneInput.acceleration.y;
			accel_target.z = iPhoneInput.acceleration.z;
		}
		
		
		// Each frame closes Bezwladnosc of the remaining gap, 20% by default, so the response
		// speed depends on frame rate.
		this.accel_lerp = Vector3.Lerp(this.accel_lerp, accel_target, this.Bezwladnosc);
		// x is kept in [-0.95, 0] and y in [-0.4, 0.4] before scaling. For example, y = 0.5 is
		// clamped to 0.4 and becomes 8 degrees, and x = -1 becomes -0.95 × 13 = -12.35 degrees.
		this.tilt = new Vector3(Mathf.Clamp(this.accel_lerp.x, clMinX, clMaxX) * this.MultX, Mathf.Clamp(this.accel_lerp.y, -this.ClampY, this.ClampY) * this.MultY, 0f);
		transform.rotation = Quaternion.identity;


		transform.Rotate(this.tilt.x, this.tilt.y, this.tilt.z);





	}
}
