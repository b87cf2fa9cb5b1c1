/*
 * Fades a full-screen renderer's color. Each mode sets start and end colors, a zero fade value and
 * a per-frame step. Update lerps the color, and the mode ends once the fade value passes 1.
 * FadeOut goes from opaque to clear black in about 34 frames, then hides the renderer. FadeIn goes
 * from clear to opaque black in about 5 frames and stays visible. Flash goes from white to black
 * in about 20 frames and then, after 0.5 seconds, sends GalleryMenu to the collection.
 */
using UnityEngine;

public class GalleryScreenFader : MonoBehaviour
{
	public enum eFadeState
	{
		none,
		FadeIn,
		FadeOut,
		Flash
	}
	
	
	
	private eFadeState state;
	
	private float fade;
	
	private float fade_dir;
	
	private Color c_start;
	
	private Color c_end;
	
	
	private void Start()
	{
		this.state = eFadeState.none;
		renderer.enabled = false;
	}
	
	
	private void Update()
	{
		if (this.state != eFadeState.none)
		{
			// The color is applied before the step is added.
			Color color = Color.Lerp(this.c_start, this.c_end, this.fade);
			renderer.material.SetColor("_Color", color);
			this.fade += this.fade_dir;
			if (this.fade > 1f)
			{
				if (this.state == eFadeState.FadeOut)
				{
					renderer.enabled = false;
				}
				if (this.state == eFadeState.Flash)
				{
					Invoke("DelayedGotoCollection", 0.5f);
				}
				this.state = eFadeState.none;
			}
		}
	}
	
	private void DelayedGotoCollection()
	{
		GalleryMenu.instance.GotoCollection();
	}
	
	public void FadeOut()
	{
		this.c_start = Color.black;
		this.c_start.a = 1f;
		this.c_end = Color.black;
		this.c_end.a = 0f;
		this.fade = 0f;
		this.fade_dir = 0.03f;
		this.state = eFadeState.FadeOut;
		renderer.material.SetColor("_Color", this.c_start);
		renderer.enabled = true;
	}
	public void FadeIn()
	{
		this.c_start = Color.black;
		this.c_start.a = 0f;
		this.c_end = Color.black;
		this.c_end.a = 1f;
		this.fade = 0f;
		this.fade_dir = 0.2f;
		this.state = eFadeState.FadeIn;
		renderer.material.SetColor("_Color", this.c_start);
		renderer.enabled = true;
	}
	
	public void Flash()
	{
		this.c_start = Color.white;
		this.c_start.a = 1f;
		this.c_end = Color.black;
		this.c_end.a = 1f;
		this.fade = 0f;
		this.fade_dir = 0.05f;
		this.state = eFadeState.Flash;
		renderer.material.SetColor("_Color", c_start);
		renderer.enabled = true;
	}
}
