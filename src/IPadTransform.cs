/*
 * Keeps one local position and scale per screen aspect bucket and applies the one matching
 * Platform.PickedAspect, in edit mode as well. On its first Update it copies the current transform
 * into every Data slot, unless the serialized first_time flag shows this was already done. After
 * that, whenever the picked aspect differs from the last one applied, SwitchTo writes the matching
 * slot to the transform and sends RefreshAspectRatio to the GameObject. Save stores the current
 * transform into the slot for the current aspect, and getLocalPos reads that slot's position.
 */
using UnityEngine;

[ExecuteInEditMode]  
public class IPadTransform : MonoBehaviour {

	/// <summary>
	/// The aspect last passed to SwitchTo. It starts at 0.0, which differs from every table value,
	/// so the first Update after Initialize applies the slot for any table aspect.
	/// </summary>
	double current_aspect = 0.0;
	
	[System.Serializable]  
	public class Data
	{
		public Vector3 origScale;
		public Vector3 origPosition;
		
	}
	

	public Data Aspect_0_56;
	public Data Aspect_0_5875;
	public Data Aspect_0_62;
	public Data Aspect_0_67;
	public Data Aspect_0_75;
	public Data Aspect_1_33;
	public Data Aspect_iPad_1_33;
	public Data Aspect_1_50;
	public Data Aspect_iPod_1_50;
	public Data Aspect_1_60;
	public Data Aspect_1_67;
	public Data Aspect_1_71;
	public Data Aspect_1_78;
	
	[HideInInspector]
	public bool first_time = false;
	/// <summary>
	/// Private and not serialized, so it is false again after each load and Initialize runs once
	/// more.
	/// </summary>
	bool initialized = false;

	void Awake()
	{
	}
	
	void Initialize()
	{
		if (!first_time) 
		{
			first_time = true;

			Aspect_0_56.origPosition = this.transform.localPosition;
			Aspect_0_56.origScale = this.transform.localScale;
			
			Aspect_0_5875.origPosition = this.transform.localPosition;
			Aspect_0_5875.origScale = this.transform.localScale;

			Aspect_0_62.origPosition = this.transform.localPosition;
			Aspect_0_62.origScale = this.transform.localScale;

			Aspect_0_67.origPosition = this.transform.localPosition;
			Aspect_0_67.origScale = this.transform.localScale;

			Aspect_0_75.origPosition = this.transform.localPosition;
			Aspect_0_75.origScale = this.transform.localScale;

			Aspect_1_33.origPosition = this.transform.localPosition;
			Aspect_1_33.origScale = this.transform.localScale;

			Aspect_iPad_1_33.origPosition = this.transform.localPosition;
			Aspect_iPad_1_33.origScale = this.transform.localScale;

			Aspect_1_50.origPosition = this.transform.localPosition;
			Aspect_1_50.origScale = this.transform.localScale;

			Aspect_iPod_1_50.origPosition = this.transform.localPosition;
			Aspect_iPod_1_50.origScale = this.transform.localScale;

			Aspect_1_60.origPosition = this.transform.localPosition;
			Aspect_1_60.origScale = this.transform.localScale;

			Aspect_1_67.origPosition = this.transform.localPosition;
			Aspect_1_67.origScale = this.transform.localScale;

			Aspect_1_71.origPosition = this.transform.localPosition;
			Aspect_1_71.origScale = this.transform.localScale;

			Aspect_1_78.origPosition = this.transform.localPosition;
			Aspect_1_78.origScale = this.transform.localScale;

		}
		// Set even when the copy is skipped, so SwitchTo and Save work from the first Update on.
		initialized = true;
	}
	
	void Update()
	{
		if (!initialized)
			Initialize();
		
		// An exact double comparison. Values Platform copies from its table are the same doubles
		// as the literals used here, so == matches them.
		if (current_aspect != Platform.PickedAspect)
			SwitchTo(Platform.PickedAspect);
	}
	
	public Vector3 getLocalPos()
	{
		double aspect = Platform.PickedAspect;
		if (aspect == 0.56) return Aspect_0_56.origPosition;
		if (aspect == 0.5875) return Aspect_0_5875.origPosition;
		if (aspect == 0.62) return Aspect_0_62.origPosition;
		if (aspect == 0.67) return Aspect_0_67.origPosition;
		if (aspect == 0.75) return Aspect_0_75.origPosition;
		if (aspect == 1.33) return Aspect_1_33.origPosition;
		if (aspect == 1.5) return Aspect_1_50.origPosition;
		if (aspect == 1.6) return Aspect_1_60.origPosition;
		if (aspect == 1.67) return Aspect_1_67.origPosition;
		if (aspect == 1.71) return Aspect_1_71.origPosition;
		if (aspect == 1.78) return Aspect_1_78.origPosition;
		
		// Returned when the aspect matches no bucket, such as a ratio of 0.56 or less that
		// Platform keeps as its rounded value.
		return Vector3.zero;
	}
	
	void Apply(Data data)
	{
		this.transform.localPosition = data.origPosition;
		this.transform.localScale = data.origScale;
		// DontRequireReceiver lets objects without a RefreshAspectRatio method ignore the message
		// instead of logging an error.
		this.gameObject.SendMessage("RefreshAspectRatio", SendMessageOptions.DontRequireReceiver);
	}
	
	void SwitchTo(double pickedAspect)
	{
		if (initialized)
		{
			if (pickedAspect == 0.56) Apply(Aspect_0_56);
			else if (pickedAspect == 0.5875) Apply(Aspect_0_5875);
			else if (pickedAspect == 0.62) Apply(Aspect_0_62);
			else if (pickedAspect == 0.67) Apply(Aspect_0_67);
			else if (pickedAspect == 0.75) Apply(Aspect_0_75);
			else if (pickedAspect == 1.33) Apply(Aspect_1_33);
			else if (pickedAspect == 1.5) Apply(Aspect_1_50);
			else if (pickedAspect == 1.6) Apply(Aspect_1_60);
			else if (pickedAspect == 1.67) Apply(Aspect_1_67);
			else if (pickedAspect == 1.71) Apply(Aspect_1_71);
			else if (pickedAspect == 1.78) Apply(Aspect_1_78);
			// Recorded even when no bucket matched, so an unmatched aspect is not retried every
			// frame and the transform keeps its current values.
			current_aspect = pickedAspect;
		}
	}
	
	void Store(Data data)
	{
		data.origPosition = this.transform.localPosition;
		data.origScale = this.transform.localScale;
	}
	
	/// <summary>
	/// Makes the current transform the stored layout for the picked aspect. It does nothing before
	/// Initialize or for an aspect with no bucket.
	/// </summary>
	public void Save()
	{
		if (initialized)
		{
			double aspect = Platform.PickedAspect;
			if (aspect == 0.56) Store(Aspect_0_56);
			else if (aspect == 0.5875) Store(Aspect_0_5875);
			else if (aspect == 0.62) Store(Aspect_0_62);
			else if (aspect == 0.67) Store(Aspect_0_67);
			else if (aspect == 0.75) Store(Aspect_0_75);
			else if (aspect == 1.33) Store(Aspect_1_33);
			else if (aspect == 1.5) Store(Aspect_1_50);
			else if (aspect == 1.6) Store(Aspect_1_60);
			else if (aspect == 1.67) Store(Aspect_1_67);
			else if (aspect == 1.71) Store(Aspect_1_71);
			else if (aspect == 1.78) Store(Aspect_1_78);
		}
	}
	
}
