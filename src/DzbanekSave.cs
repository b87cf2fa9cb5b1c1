using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Jeden pasek wzorkow: id materialu (-1 gdy pusty) i ktory rzad wzorka na nim lezy.
/// </summary>
[System.Serializable]
public class PasekWzorkow
{
	public int material_id = -1;
	public int pasek_y = 0;
}

/// <summary>
/// Zapis dzbanka, trzymany jako XML w PlayerPrefs (SaveGame.SetObject / GetObject): ksztalt,
/// glinka, ornament, farby, wzorki i historia cofania.
/// </summary>
[System.Serializable]
public class DzbanekSave
{
	public float height;
	// 1 = pasek_y zapisane wprost; 0 tylko w starych zapisach (MakeSaveWzorek je odwraca)
	public int version = 1;
	public Vector3[] Skale;
	public Color[] save_farby;
	public PasekWzorkow[] save_wzorkow;
	public List<Color[]> historia_farby;
	public List<PasekWzorkow[]> historia_wzorkow;
	public bool history_updated;
	public int glinka_id;
	public int ornament_id = 1000; // gladki dzbanek
	public int bump_id;
	public int save_id;
	public string guid_name;
	
	public DzbanekSave()
	{
		Skale = new Vector3[8];
		for(int i = 0; i != Skale.Length; i++)
			Skale[i] = Vector3.one;
		
		save_farby = new Color[32];
		save_wzorkow = new PasekWzorkow[32];
		for(int i = 0; i != 32; i++)
		{
			save_farby[i] = Color.white;
			save_wzorkow[i] = new PasekWzorkow();
		}
		
		historia_farby = new List<Color[]>();
		historia_wzorkow = new List<PasekWzorkow[]>();
	}
}
