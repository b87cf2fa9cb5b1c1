/*
 * Describes a shop brush or paint material. A locked one counts as unlocked once PlayerPrefs holds
 * 1 under its object name.
 */
using UnityEngine;

public class Materialy : MonoBehaviour
{
	public string IkonaSklepowaName;
	public string TeksturaName;
	public string[] TeksturaBurnedName;
	public string[] TeksturaBump;
	public bool Unlocked = true;
	/// <summary>
	/// A value of 2 means no snapshot yet. isUnlocked stores 1 or 0 from the first Unlocked value
	/// it sees, and reset restores Unlocked from that snapshot.
	/// </summary>
	private int unlockedCopy = 2;
	public Color Specular;
	public bool LoopX;
	public float TilingX = 1.0f;
	public int Height = 1;
	[HideInInspector]
	public ShopCategory Kategoria;
	public int Cena;
	public int id;
	public bool Kupiony;
	public bool Farba;
	
	[ContextMenu("Update Size")]
	private void UpdateSize()
	{
		Texture2D tex = (Texture2D)Resources.Load("_brushes/"+TeksturaName);
		if (tex)
		{
			// For example, a 256×100 texture gives TilingX 2 and Height 6.
			TilingX = (float)512/tex.width;
			Height = Mathf.FloorToInt(tex.height / 16.0f);
		}
	}
	
	public void reset()
	{
		// With no snapshot (2), reset leaves the material locked.
		if (unlockedCopy == 1)
			Unlocked = true;
		else
			Unlocked = false;
		
		unlockedCopy = 2;
	}
	
	public bool isUnlocked()
	{
		if (unlockedCopy == 2)
		{
			if (Unlocked)
				unlockedCopy = 1;
			else
				unlockedCopy = 0;
		}
		
		if (!Unlocked)
		{
			if (PlayerPrefs.GetInt(transform.name, 0) == 1)
			{
				Unlocked = true;
			}
			else
			{
				Unlocked = false;
			}
		}

		return Unlocked;
	}
}
