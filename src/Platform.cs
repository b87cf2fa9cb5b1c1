/*
 * Computes the screen aspect as height over width on every Update and snaps it to a fixed table of
 * ratios. The result is exposed through the static PickedAspect, backed by a singleton found on
 * first use. It also shows the demo or full logo once SaveGame exists.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]  
public class Platform : MonoBehaviour {
	
	public static Platform instance;
	
	public double aspect;
	public double pickedAspect = 0;
	
	public GameObject potteryLogoFull;
	public GameObject potterylogoDemo;

	bool initLogo;
	
	void Awake () 
	{
		initLogo = false;
		CalcAspect();
	}
	
	void InitLogo()
	{
		if (SaveGame.instance) {
			if (potterylogoDemo) 
				potterylogoDemo.SetActiveRecursively(SaveGame.instance.Demo);
			if (potteryLogoFull) 
				potteryLogoFull.SetActiveRecursively(!SaveGame.instance.Demo);
			initLogo =  true;
		}
	}
	
	void Update()
	{
		// Retried every frame until SaveGame.instance exists, then not again.
		if (!initLogo) InitLogo();
		CalcAspect();
	}
	
	void CalcAspect()
	{
		aspect = (double)Screen.height/(double)Screen.width;
		
		pickedAspect = Math.Round(aspect,2);

		Double mod = pickedAspect;
		
		double[] modes = {0.56, 0.5875, 0.62, 0.67, 0.75, 1.33, 1.50, 1.60, 1.67, 1.71, 1.78};
		
		// An ascending scan: pickedAspect follows the largest mode below the value, and the first
		// mode at or above it replaces that only if it is closer. For example, 1.45 becomes 1.50
		// (0.05 < 0.12) and 1.36 becomes 1.33. Anything above 1.78 becomes 1.78, and at or below
		// 0.56 the rounded value itself is kept.
		for (int i = 0; i<modes.Length; i++) {
			Double diff = mod - modes[i];
			if (diff>0) pickedAspect = modes[i];
			else {
				if (Math.Abs(diff) < (mod - pickedAspect)) pickedAspect = modes[i];
				break;
			}
		}
	}
	
	public static Platform Instance
	{
		get
		{
			if (instance==null)
			{
				instance = (Platform)UnityEngine.Object.FindObjectOfType(typeof(Platform));
				if (instance == null)
				{
					// Thrown when no Platform exists in the scene.
					throw new NullReferenceException ("Brak singletonu platformy!");
				}
			}
			return instance;
		}
	}
	
	public static double PickedAspect
	{
		get { return Instance.pickedAspect;	}
		set {
			// Allowed only in the editor, and CalcAspect overwrites the value on the next Update.
			if (UnityEngine.Application.isEditor)
			{
				Instance.pickedAspect = value;
			}
			else
			{
				throw new InvalidOperationException("Tylko w edit mode!");
			}
		}
	}
	
	
}
