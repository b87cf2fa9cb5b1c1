/*
 * In gallery mode, scene 1 is loaded directly. Otherwise the current pot is saved, the save stored
 * under the id below getSaveID() is copied into the Gallery keys, Gallery Mode is cleared, and
 * scene 1 is loaded.
 */
using UnityEngine;
/*
 * PhotoShoot skrypt odpowiedzialny za wszelakie Event'y w klasie PhotoShoot
 */
public class PhotoShoot : MonoBehaviour {

	private void onWlotEnd()
	{
		if( PlayerPrefs.GetInt("Gallery Mode", 0) == 1 )
		{
			Application.LoadLevel (1);
		}
		else
		{
			SaveGame.instance.SaveDzbanek ();
			int saveID = SaveGame.getSaveID () - 1;
			PlayerPrefs.SetString("Gallery Dzban", PlayerPrefs.GetString("Dzban"+saveID.ToString()));
			PlayerPrefs.SetInt ("Gallery Dzban ID", saveID);
			PlayerPrefs.SetInt ("Gallery Mode", 0);
			Application.LoadLevel(1);			
		}
	}
}
