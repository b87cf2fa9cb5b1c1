/*
 * Runs a pot's burn sequence. StartBurning hides the finished cup, plays the Progressbar clip,
 * saves, and swaps the normal particle emitters for the fire ones. While burning, Update shows
 * Progress on a scrolling bar texture and a percentage label, and places the text block for the
 * current language. Ready shows the cup, counts the pot and reports scores and achievements
 * outside demo mode. DisableFireFX stops the fire emitters, and EndBurning tells GameMenu the burn
 * is done, saves again and restarts the normal emitters.
 */
using UnityEngine;

public class Burn : MonoBehaviour {
	
	bool burning;
	
    [HideInInspector]
	public float Progress;
	
	public TextMesh labelText;
	
	public GameObject ProgressBar; //materiał progress baru
	
	public GameObject ReadyObject; //obiekt kubka po wypaleniu
	
	public GameObject NormalFX;
	public GameObject BurnFX;
	public GameObject Texts;
	
	void Start () {
		
		burning = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (burning) {
			Progress = Mathf.Clamp01(Progress);
			// The offset runs opposite to progress: at Progress 0.25 the texture is shifted by
			// 0.75, and at 1 it sits at 0.
			ProgressBar.renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(1f - Progress, 0));
			
			// Rounds up, so any progress above zero shows at least 1; for example, 0.251 gives 26.
			labelText.text = (Mathf.Clamp(Mathf.CeilToInt(Progress * 100), 0, 100).ToString());
			// Only the x offset differs per language, and y stays -1.640715. English, Simplified
			// Chinese and any unlisted language share x = 0. This runs on every frame while
			// burning.
			switch (TextManager.instance.selectedLanguage) {
				case LanguageID.English:
      				Texts.transform.localPosition = new Vector3(0.0f, -1.640715f, 0.0f);
					break;
				case LanguageID.French:
      				Texts.transform.localPosition = new Vector3(-0.0854727f, -1.640715f, 0.0f);
					break;
				case LanguageID.German:
      				Texts.transform.localPosition = new Vector3(0.02738659f, -1.640715f, 0.0f);
					break;
				case LanguageID.Italian:
      				Texts.transform.localPosition = new Vector3(0.1446416f, -1.640715f, 0.0f);
					break;
				case LanguageID.Spanish:
      				Texts.transform.localPosition = new Vector3(0.2038105f, -1.640715f, 0.0f);
					break;
				case LanguageID.Japanese:
      				Texts.transform.localPosition = new Vector3(0.1095464f, -1.640715f, 0.0f);
					break;
				case LanguageID.SimplifiedChinese:
      				Texts.transform.localPosition = new Vector3(0.0f, -1.640715f, 0.0f);
					break;
				case LanguageID.Polish:
      				Texts.transform.localPosition = new Vector3(0.1051976f, -1.640715f, 0.0f);
					break;
				case LanguageID.Arabic:
      				Texts.transform.localPosition = new Vector3(0.1056348f, -1.640715f, 0.0f);
					break;
				default: //angielski
      				Texts.transform.localPosition = new Vector3(0.0f, -1.640715f, 0.0f);
					break;
			}
		}
	
	}
	
	void StartBurning(){  //anim
		ReadyObject.SetActiveRecursively(false);
		burning = true;
		animation.Play("Progressbar");
		labelText.text = "0";
		
		Picker.instance.Save();
		SwitchFXEmitters(this.NormalFX,false);
		SwitchFXEmitters(this.BurnFX,true);
	}
	
	/// <summary>
	/// Passing true also finds emitters on inactive children. A null root is skipped with no
	/// effect.
	/// </summary>
	void SwitchFXEmitters(GameObject root, bool new_mode){
		if (root){
			ParticleEmitter[] emitters = root.GetComponentsInChildren<ParticleEmitter>(true);
			
			for (int i=0;i!=emitters.Length;i++){
				emitters[i].emit = new_mode;
			}
			
			
		}
	}
	
	void Ready(){ //anim
		burning = false;
		ReadyObject.SetActiveRecursively(true);

        // The total rises on every Ready call. The leaderboard and achievement calls repeat each
        // time, not only when a threshold is first crossed. The 100-pot achievement is checked
        // only inside the 3-pot branch, which every count of 100 or more already passes.
        SaveGame.TotalDzbaneksNo++;
        if (!SaveGame.instance.Demo) {
            GameCenterObject.instance.SubmitHighscore("id.lcp.PotsTotal", SaveGame.TotalDzbaneksNo);
            if (SaveGame.TotalDzbaneksNo >= 3) {
                GameCenterObject.instance.SubmitAchievement("LCP_E01");

                if (SaveGame.TotalDzbaneksNo >= 100) {
                    GameCenterObject.instance.SubmitAchievement("LCP_H02");
                }
            }
        }
	}
	
	void DisableFireFX(){  //anim
		SwitchFXEmitters(this.BurnFX,false);
	}
	
	void EndBurning(){ //anim
		burning = false;
		
		GameMenu.instance.HandleBurning(Buttons.BurnDone);
		Picker.instance.Save();
		SwitchFXEmitters(this.NormalFX,true);
	}
	
	
	
}
