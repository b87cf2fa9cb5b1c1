/*
 * Wycen reads two saved pots under the keys dzban1 and dzban2 and measures their height difference
 * and summed scale magnitude differences.
 */
using UnityEngine;

public class Wyceniacz : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	
	public void Wycen()
	{
		DzbanekSave save1, save2;
		
		float height_difference = 0;
		float skale_difference = 0;
		
		save1 = (DzbanekSave)SaveGame.GetObject("dzban1", typeof(DzbanekSave));
		save2 = (DzbanekSave)SaveGame.GetObject("dzban2", typeof(DzbanekSave));
		
		height_difference = Mathf.Abs(save1.height - save2.height);
		
		// save2.Skale must be at least as long as save1.Skale.
		for (int i = 0; i != save1.Skale.Length; i++)
		{
			skale_difference+=Mathf.Abs(save1.Skale[i].magnitude-save2.Skale[i].magnitude);
		}
		
		
	}
}
