/*
 * Holds the last-awoken bake camera in a static instance. It renders that camera when asked and
 * again 0.2 seconds after any pause or resume, so the target texture returned to callers stays
 * current.
 */
using UnityEngine;

public class BakeCamera : MonoBehaviour {
	
	public static BakeCamera instance;
	
	public Camera BakeCam;
	
	void Awake(){
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnApplicationPause(bool pause) {

        Invoke("ForceRener", 0.2f);
    }

    void ForceRener() {
        BakeCam.Render();
    }
	
	public void Bake(){
		BakeCam.Render();
	}
	
	public RenderTexture getBakedTexture(){
		return BakeCam.targetTexture;
	}
	
	public void KillMe(){
		Destroy(this.gameObject);
	}
}
