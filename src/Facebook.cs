/*
 * Wraps the Android Facebook plugin. A status kept in PlayerPrefs under "FBError" is 1 for a valid
 * session at init, -1 for none, and 0 once the login dialog is shown. Unset, it reads as 1.
 * PostWall opens a feed dialog only with a valid session. Its picture address is built from the
 * "FBWallPost" preference. The last three methods do nothing or return 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facebook : MonoBehaviour {
	
	public static Facebook instance;
	
    public string appId = "YOUR_FACEBOOK_APP_ID";

	public static bool logging = false;
	
	void Awake(){
		instance = this;
		init ();
	}
	
	
	public void init()
	{
		FacebookAndroid.init(appId);
		if (isSessionValid()) {
				SetStatus(1);
		} else {
			
			SetStatus(-1);
			
		}
	}
	
	
	public void Login()
    {
		SetStatus(0);
        FacebookAndroid.showLoginDialog();
    }
	
	public void Logout()
    {
		FacebookAndroid.logout();
    }
	
	public bool isSessionValid(){
		return FacebookAndroid.isSessionValid();
	}
	
	public void SetStatus(int status){
		PlayerPrefs.SetInt("FBError",status);
	}
	
	public int GetStatus(){
		int ret = PlayerPrefs.GetInt("FBError",1);
		return ret;
	}


    public void PostWall() {

        if (isSessionValid()) {
			
			
            string FBPost = PlayerPrefs.GetString ("FBWallPost");
					
			Dictionary<string,string> d = new Dictionary<string,string>();
			d["app_id"] = appId;
            d["link"] = "http://www.studio.example/Pottery";
            // An unset "FBWallPost" gives an empty name here, so the picture path ends in ".jpg".
            d["picture"] = "http://images.studio.example/PotteryCodersStuff/data2/" + FBPost + ".jpg";
            d["name"] = "Check out my new pottery item! I did it by myself in Let's Create: Pottery";
            d["caption"] = "Let's Create Pottery";
            
			FacebookAndroid.showDialog("feed",d);
		}

    }

    public void CloseLoggingDialog(){}

    public int IsLoggedIn(){return 0;}
	public int IsDialogVisible(){return 0;}

}
