/*
 * Moves the camera between a side pose and a center pose with two clips that hold their last
 * frame. A state field stops Wylot and Wlot from restarting a move that is already complete.
 * Update picks the field of view from the screen's height-to-width ratio, recomputing only when
 * the resolution changes.
 */
using System;
using UnityEngine;






public class CameraMoveControl : MonoBehaviour
{

	private enum CameraState
	{
		None = 0,
		Side = 1,
		Center = 2
	}

	public AnimationClip AnimacjaWlotu;

	public AnimationClip AnimacjaWylotu;

	private CameraState state;

	private int width;

	private int height;



	// Use this for initialization
	private void Awake()
	{

		animation.AddClip(this.AnimacjaWlotu, "wlot");
		animation.AddClip(this.AnimacjaWylotu, "wylot");
		animation["wlot"].wrapMode = WrapMode.ClampForever;
		animation["wylot"].wrapMode = WrapMode.ClampForever;
		this.state = CameraState.None;
		animation.Play("wylot");
		// Starting near the end of the out clip shows the side pose at once. The state stays None,
		// so the first Wylot call still plays.
		animation["wylot"].normalizedTime = 0.99f;


	}
	
	// Update is called once per frame
	private void Update()
	{ 

		
		if (width != Screen.width || height != Screen.height) {
			width = Screen.width;
			height = Screen.height;
			// Rounded to two decimals: 768 wide by 1024 high gives 1.33 and FOV 23, and 640 by
			// 1136 gives 1.78 and FOV 24. Every ratio above 1.51 ends at 24.
			float ratio = (float)Math.Round(height / (float)width, 2);
			
			if (ratio <= 1.34f) { //3:4
				Camera.main.fov = 23;
			} else if (ratio <= 1.51f) {
				Camera.main.fov = 23.5f;
			} else if ( ratio <= 1.61f) { //10:16
				Camera.main.fov = 24;
			} else if (ratio <= 1.68f) {
				Camera.main.fov = 24;
			} else if (ratio <= 1.72f) {
				Camera.main.fov = 24;
			} else if (ratio <= 1.79f) { //9:16
				Camera.main.fov = 24;
			} else {
				Camera.main.fov = 24;	
			}
			
		}
	}
	
	public void Wylot()
	{ 


		if (this.state != CameraState.Side) {
			animation.Play("wylot");

			this.state = CameraState.Side;
		}

	}
	
	public void Wlot()
	{

		if (this.state != CameraState.Center) {
			animation.Play("wlot");
			this.state = CameraState.Center;
		}


	}

	
	
	public void WylotInstant()
	{

		if (this.state != CameraState.Side) {
			// Differs from Wylot only in setting the clip's normalized time to 0.99 before playing
			// it.
			animation["wylot"].normalizedTime = 0.99f;
			animation.Play("wylot");
			
			this.state = CameraState.Side;
		}

	}
	
	public void WlotInstant()
	{

		if (this.state != CameraState.Center) {
			animation["wlot"].normalizedTime = 0.99f;
			animation.Play("wlot");
			
			this.state = CameraState.Center;
		}

	}

	public void WylotEnd()
	{

	}
	

	public void WlotEnd()
	{

	}
}
