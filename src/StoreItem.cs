using UnityEngine;

/// <summary>
/// Baner jednej rzeczy do kupienia na stronie Premium Content: dojeżdża do mTargetPosition,
/// a w stanie fadeout znika i usuwa się.
/// </summary>
public class StoreItem : MonoBehaviour
{
	[HideInInspector]
	public PremiumContentScript mScrollContainer;
	[HideInInspector]
	public int mID;
	[HideInInspector]
	public string mBanerName;
	[HideInInspector]
	public Vector3 mTargetPosition;
	[HideInInspector]
	public StoreItemState mState = StoreItemState.active;
	
	public string mGoogleStoreProductID;
	
	float alpha = 1.0f;
	
	void Update()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, mTargetPosition, 0.2f);
		
		if(mState == StoreItemState.fadeout)
		{
			alpha = Mathf.Lerp(alpha, 0, 0.2f);
			if(renderer)
			{
				Color kolor = renderer.material.GetColor("_Color");
				kolor.a = alpha;
				renderer.material.SetColor("_Color", kolor);
			}
			
			if(alpha <= 0.01f)
				Destroy(gameObject);
		}
	}
	
	// kupiony produkt to pref pod jego id
	public bool checkIfShouldDie()
	{
		return PlayerPrefs.GetInt(mGoogleStoreProductID, 0) > 0;
	}
}
