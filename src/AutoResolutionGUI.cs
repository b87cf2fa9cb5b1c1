/*
 * Each frame, puts this object at its starting position moved along x by StrechX. StrechX is then
 * reset to the screen width divided by 1024, so the 0.9 set for 320-pixel screens applies only to
 * the first placement.
 */
using UnityEngine;

public class AutoResolutionGUI : MonoBehaviour {
	
	public Transform Root;
	private Vector3 orginal_position;
	public float StrechX = 1;
	public float StrechY = 1;
	
	void Awake(){
		orginal_position = transform.position;
		
		if (Screen.width==320){
			StrechX = .9f;
		}
		
		UpdatePos();
	}
	
	// Update is called once per frame
	void Update () {
		UpdatePos();
	}
	
	void UpdatePos(){
		Vector3 result = orginal_position - Root.position;
		
		result.x += StrechX;
		
		transform.position = result + Root.position;
		StrechX = Screen.width / 1024f;
		
	}
	
}
