/*
 * Slides the object between its IPadTransform position (hidden) and a point 4 units toward -x
 * (shown). Each frame it covers 30% of the remaining distance toward whichever position hide
 * selects.
 */
using UnityEngine;

public class Slider : MonoBehaviour {
	Vector3 CurrPos;
	Vector3 TargPos;
	Vector3 HidePos;
	Vector3 ShowPos;
	Vector3 SpanVec = new Vector3(4.0f,0.0f,0.0f);
	public bool hide = true;
	IPadTransform iPT;
	
	// Use this for initialization
	void Start () 
	{
		iPT = (IPadTransform)GetComponent(typeof(IPadTransform));
		HidePos = iPT.getLocalPos();
		ShowPos = HidePos - SpanVec;
		CurrPos = HidePos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Recomputed every frame, so both targets follow changes to getLocalPos.
		HidePos = iPT.getLocalPos();
		ShowPos = HidePos - SpanVec;
		
		if (hide)
			TargPos = HidePos;
		else
			TargPos = ShowPos;
			
		CurrPos = Vector3.Lerp(CurrPos, TargPos,0.3f);
		transform.localPosition = CurrPos;
	}
}
