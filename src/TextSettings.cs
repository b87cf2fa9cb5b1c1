/*
 * Binds a TextMesh to a text ID and restyles it when UpdateLanguage is broadcast, choosing the
 * string, font, alignment and material for the selected language. It also plays the flip around a
 * language switch: when Flag.mStartRotate is raised, the text spins about X and reloads the
 * language at 90 degrees. Each frame its scale is set from mScale or mEmailScale.
 */
using UnityEngine;

public class TextSettings : MonoBehaviour
{
	public string textID = "Unknown Text ID";
	public static TextManager textManager;
	TextMesh textMesh;
	public bool UseScrollShader = false;
	Vector3 OriginalScale;
	private bool mActive;
	private	float mAngle;
	public float mScale;
	public float mEmailScale;
	public bool mIsEmailScale; 
	public Color mColor;
	public bool mSetColor;
	public TextAlignment mAlignment;
	
	// Use this for initialization
	void Start () 
	{
		mActive = false;
		mAngle = 0;
		OriginalScale = transform.localScale;
		SetTextScale();
	}
	
	private Vector3 SetTextScale()
	{
		if (mIsEmailScale)
			return Vector3.one * mEmailScale;
		else
			return Vector3.one * mScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mSetColor)
			renderer.material.color = mColor;
		if (Flag.mStartRotate)
			mActive = true;
		if (mActive)
		{
			// At 30° per frame the angle reaches exactly 90 on the third frame, where
			// refreshLanguage runs. It passes 360 at 390 on frame 13, then resets and clears the
			// shared flag.
			mAngle+= 30.0f;
			if (mAngle == 90.0f)
				TextManager.instance.refreshLanguage();
			if (mAngle > 360.0f)
			{
				mAngle = 0.0f;
				mActive = false;
				Flag.mStartRotate = false;
			}
			transform.eulerAngles = new Vector3(mAngle, 0, 0);
		}
		LanguageID lang = TextManager.instance.selectedLanguage;
		transform.localScale = SetTextScale();
	}
	
	void OnEnable()
	{
		// Objects enabled after a broadcast still pick up the current language, once TextManager
		// has assigned textManager.
		if (textManager)
			UpdateLanguage();
	}
	
	//changes font to correct one
	public void UpdateLanguage()
	{
		textMesh = (TextMesh)this.gameObject.GetComponent(typeof(TextMesh));
		if (textMesh)
		{
			SetTextScale();	
			textMesh.text = textManager.GetStringByID(textID);
			
			switch (textManager.selectedLanguage)
			{
				case LanguageID.Japanese:
				{
					textMesh.font = textManager.JP_FONT;
					textMesh.alignment = mAlignment;
					mEmailScale = 0.026f;
					if (UseScrollShader)
						renderer.material = textManager.JP_MAIL_SCR_MAT;
					else
						renderer.material = textManager.JP_MAT;
					break;
				}
				case LanguageID.SimplifiedChinese:
				{
					textMesh.font = textManager.CS_FONT;
					textMesh.alignment = mAlignment;
					mEmailScale = 0.026f;
					if (UseScrollShader)
						renderer.material = textManager.CS_MAIL_SCR_MAT;
					else
						renderer.material = textManager.CS_MAT;
					break;
				}
				case LanguageID.Arabic:
				{
					textMesh.font = textManager.AR_FONT;
					// Arabic always aligns right, ignoring mAlignment, and uses a larger email
					// scale of 0.032.
					textMesh.alignment = TextAlignment.Right;
					mEmailScale = 0.032f;
					if (UseScrollShader)
						renderer.material = textManager.AR_SCR_MAT;
					else
						renderer.material = textManager.AR_MAT;
					break;
				}
				default:
				{
					textMesh.font = textManager.UN_FONT;
					textMesh.alignment = mAlignment;
					mEmailScale = 0.026f;
					if (UseScrollShader)
						renderer.material = textManager.UN_SCR_MAT;
					else
						renderer.material = textManager.UN_MAT;
					break;
				}
			}
		}
	}
}
