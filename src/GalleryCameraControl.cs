/*
 * Orbits a camera around a point. This transform turns by CamRotation, and the child camera slides
 * along local z for distance. Mouse drags add to a rotation speed that loses 5% per frame. Pitch
 * is clamped to [MinYAngle, MaxYAngle] while yaw runs free. The scroll wheel moves a target
 * distance that the camera eases toward by 10% per frame.
 */
using UnityEngine;

public class GalleryCameraControl : MonoBehaviour {
	
	public float MinYAngle = 10;
	public float MaxYAngle = 30;
	
	public float DistanceMin = 5;
	public float DistanceMax = 15;
	public float DistanceChangeSpeed=3;
	float distance;
	float distance_target;
	
	float zoom=1;
	float touch_distance; //dystans pomiędzy dwoma fingerami
	
	
	bool mouse_pressed; //czy mouse jest wciśnięty
	Vector3 prev_mouse_point; //poprzednia pozycja myszy
	
	
	
	public Vector3 CamRotation; //kąt obrotu dla kamery
	[HideInInspector]
    public Vector3 CamRotationDelta; //delta obrotu dla kamery
	
	
	
	public GameObject TheCamera;
	
	
	
	bool twoTouches;
	
	// Use this for initialization
	void Start () {
		
		distance = TheCamera.transform.localPosition.z;
		
		distance_target = -DistanceMax;
		
		// Starts at a random pitch between half and all of MaxYAngle, a random yaw, and a spin of
		// 2 to 5 degrees per frame in a random direction.
		CamRotation.x=Random.Range(MaxYAngle/2,MaxYAngle);
		CamRotation.y=Random.Range(0,360f);
		
		CamRotationDelta.x = 1f;
		CamRotationDelta.y = Random.Range(2f,5f)*Mathf.Sign(Random.Range(-1f,1f));
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!twoTouches) {
			if (Input.GetMouseButtonDown(0)) {
				prev_mouse_point = Input.mousePosition;
				mouse_pressed = true;
			}
				  
		
			if (Input.GetMouseButton(0) && mouse_pressed) {
				
				Vector3 diff = Input.mousePosition-prev_mouse_point;
				
				// Dragging 100 pixels to the right adds 1 degree per frame to the yaw speed.
				// Vertical motion is inverted for pitch.
				CamRotationDelta.x+=  (-diff.y)*0.01f;
				CamRotationDelta.y+= (diff.x)*0.01f;
				
				prev_mouse_point = Input.mousePosition;
			}
			
			if (Input.GetMouseButtonUp(0)) {
				mouse_pressed = false;
			}
		}

		CamRotation+=CamRotationDelta;
		
		CamRotation.x=Mathf.Clamp(CamRotation.x,MinYAngle,MaxYAngle);
		
		CamRotationDelta = Vector3.Lerp(CamRotationDelta,Vector3.zero,0.05f);
		
		
		transform.localRotation = Quaternion.identity;
		transform.Rotate(CamRotation);
		
		
		//przeliczanie odległości
		distance_target += Input.GetAxis("Mouse ScrollWheel")*DistanceChangeSpeed;
		// Distances are negative z offsets, so the defaults keep the camera between -15 and -5.
		distance_target = Mathf.Clamp(distance_target,-DistanceMax,-DistanceMin);
		distance = Mathf.Lerp(distance,distance_target,0.1f);
		
		Vector3 position = TheCamera.transform.localPosition;
		position.z = distance;
		
		TheCamera.transform.localPosition = position;
		
	}

}
