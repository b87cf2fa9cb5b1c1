/*
 * Draws a language flag as a 10×10 quad whose UVs select one texture region per language, and
 * animates swapping its language. Outside code sets mNewLanguage and puts mState into
 * disappearing. Update then shrinks the quad, saves and applies the new language at its smallest
 * size, grows it back and raises the static mStartRotate. The chosen language persists in
 * PlayerPrefs under mButtonName.
 */
using UnityEngine;

public class Flag : MonoBehaviour {
	public LanguageID mLanguage;
	public LanguageID mNewLanguage;
	public FlagState mState;
	/// <summary>
	/// Shared by all flags; TextSettings reads it and clears it.
	/// </summary>
	public static bool mStartRotate;
	public string mButtonName;

	private float mScale;
	
	private Vector2 UvStart;
	private Vector2 UvEnd;
	
	private Vector3[] newVertices;
	private int[] newTriangles;
	private Vector2[] newUVs;
	private Color[] newColors;
	
	private Mesh mesh;
	
	public void UpdateUVs()
	{

		// Each y value is flipped with 1 - y, so the stored values count from the texture's top
		// edge; the corners follow the vertex order set in Build.
		newUVs[0] = new Vector2 (UvStart.x, 1-UvStart.y);
		newUVs[1] = new Vector2 (UvEnd.x, 1-UvStart.y);
		newUVs[2] = new Vector2 (UvEnd.x, 1-UvEnd.y);
		newUVs[3] = new Vector2 (UvStart.x, 1-UvEnd.y);
		
		
		// A freshly created mesh has no UVs yet, so the write is skipped here and Build assigns
		// newUVs itself after setting the vertices.
		if (mesh.uv.Length>0)
			mesh.uv = newUVs; 
		
	}
	
	public void Build()
	{
		newVertices = new Vector3[4];
		newUVs = new Vector2[4];
		newTriangles = new int[3*2];
		newColors = new 	Color[4];
		
		
		// Two triangles, 0-1-3 and 1-2-3, cover the quad and split it along the top-right to
		// bottom-left diagonal.
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 3;
		
		newTriangles[3] = 1;
		newTriangles[4] = 2;
		newTriangles[5] = 3;
		
		newVertices[0] = new Vector3(-5,5,0);
		newVertices[1] = new Vector3(5,5,0);
		newVertices[2] = new Vector3(5,-5,0);
		newVertices[3] = new Vector3(-5,-5,0);
		
		newColors[0] = new Color(1.0f,1.0f,1.0f,1.0f);
		newColors[1] = new Color(1.0f,1.0f,1.0f,1.0f);
		newColors[2] = new Color(1.0f,1.0f,1.0f,1.0f);
		newColors[3] = new Color(1.0f,1.0f,1.0f,1.0f);
		


		
		
		if (!mesh) {
			mesh = new Mesh();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		}
		
		changeLangUV();
		mesh.Clear();
		mesh.vertices = newVertices;
		mesh.uv = newUVs;
		mesh.colors = newColors;
		mesh.subMeshCount = 1;
		mesh.SetTriangles(newTriangles, 0);
		mesh.RecalculateBounds();
	}
	
	void Start () {
		mState = FlagState.idle;
		mScale = 1f;
		Build ();

		// A value of -1 means the key is missing: the first run saves the inspector language, and
		// later runs restore the saved one.
		int savedLanguage = PlayerPrefs.GetInt(mButtonName, -1);
		if(savedLanguage == -1)
		{
			PlayerPrefs.SetInt(mButtonName, (int)mLanguage);
		}
		else
		{
			mLanguage = (LanguageID)savedLanguage; 
		}
		// Reapplies the UVs, since Build used the inspector language before the saved one was
		// read.
		changeLangUV();
	}
	
	public void changeLangUV()
	{
		switch (mLanguage) 
		{
		case LanguageID.English:
			UvStart.x = 0.710938f;
			UvStart.y = 0.261719f;
			UvEnd.x	= 0.849609f;
			UvEnd.y = 0.400391f;
			break;
		case LanguageID.French:
			UvStart.x = 0.265625f;
			UvStart.y = 0.261719f;
			UvEnd.x	= 0.404297f;
			UvEnd.y = 0.398438f;
			break;
		case LanguageID.German:
			UvStart.x = 0.488281f;
			UvStart.y = 0.041016f;
			UvEnd.x	= 0.626953f;
			UvEnd.y = 0.179688f;
			break;
		case LanguageID.Italian:
			UvStart.x = 0.265625f;
			UvStart.y = 0.041016f;
			UvEnd.x	= 0.404297f;
			UvEnd.y = 0.177734f;
			break;
		case LanguageID.Spanish:
			UvStart.x = 0.042969f;
			UvStart.y = 0.041016f;
			UvEnd.x	= 0.181641f;
			UvEnd.y = 0.182f;
			break;
		case LanguageID.Japanese:
			UvStart.x = 0.710938f;
			UvStart.y = 0.041016f;
			UvEnd.x	= 0.849609f;
			UvEnd.y = 0.179688f;
			break; 
		case LanguageID.SimplifiedChinese:
			UvStart.x = 0.488281f;
			UvStart.y = 0.261719f;
			UvEnd.x	= 0.626953f;
			UvEnd.y = 0.400391f;
			break;
		case LanguageID.Polish:
			UvStart.x = 0.042969f;
			UvStart.y = 0.261719f;
			UvEnd.x	= 0.181641f;
			UvEnd.y = 0.400391f;
			break;
		case LanguageID.Arabic:
			UvStart.x = 0.042969f;
			UvStart.y = 0.482422f;
			UvEnd.x	= 0.183594f;
			UvEnd.y = 0.623047f;
			break;
		}
		UpdateUVs();
	}
	
	public LanguageID getLanguage()
	{
		return mLanguage;
	}
	
	public void setLanguage(LanguageID aLanguage)
	{
		mLanguage = aLanguage;
		PlayerPrefs.SetInt(mButtonName, (int)mLanguage);
	}
	
	void Update () {
		switch (mState) 
		{
		case FlagState.disappearing:
			// Lerp with 0.3 keeps 70% of the gap to 0.01 each frame, so from 0.7 the scale drops
			// below 0.02 after 12 frames.
			mScale = Mathf.Lerp (mScale, 0.01f, 0.3f);
			if (mScale<0.02f)
			{
				mScale = 0.01f;
				// The swap happens at the smallest scale: the new language is saved and its UV
				// region applied before the flag grows back.
				setLanguage (mNewLanguage);
				changeLangUV();
				mState = FlagState.appearing;
			}
			transform.localScale = Vector3.one*mScale;
			break;
		case FlagState.appearing:
			mScale = Mathf.Lerp (mScale, 0.7f, 0.3f);
			if (mScale > 0.69f)
			{
				mScale = 0.7f;
				mState = FlagState.idle;
				mStartRotate = true;
			}
			transform.localScale = Vector3.one*mScale;
			break;
		default : 
			break;
		}
	}
	
	void OnDrawGizmos()
	{
		Build ();
	}
}
