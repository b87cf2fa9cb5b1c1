/*
 * Retextures four walls and a ground object to one of seven room themes. Cases 0 to 5 each use one
 * named set, and any other index falls to the default set. nextTheme cycles the index through 0 to
 * 6 and reapplies it. Walls 1 and 3 always get the blue variant and walls 2 and 4 the plain one.
 * Awake also shows or hides the background button from a stored integer preference.
 */
using UnityEngine;

public class Theme2 : MonoBehaviour 
{

    /// <summary>
    /// Each of these objects needs a Renderer, because setWallTextures writes "_MainTex" on
    /// renderer.material, which gives each object its own material instance.
    /// </summary>
    public GameObject wall1;
    public GameObject wall2;
    public GameObject wall3;
    public GameObject wall4;
    public GameObject ground;
    public GameObject backgroundButton;

    /// <summary>
    /// The textures come in triples per theme: plain for walls 2 and 4, blue for walls 1 and 3, and
    /// ground.
    /// </summary>
    public Texture bkg_cottage_preview;
    public Texture bkg_cottage_preview_blue;
    public Texture bkg_cottage_preview_ground;
    public Texture bkg_gallery_preview;
    public Texture bkg_gallery_preview_blue;
    public Texture bkg_gallery_preview_ground;
    public Texture bkg_hall_preview;
    public Texture bkg_hall_preview_blue;
    public Texture bkg_hall_preview_ground;
    public Texture bkg_hangings_preview;
    public Texture bkg_hangings_preview_blue;
    public Texture bkg_hangings_preview_ground;
    public Texture bkg_japan_preview;
    public Texture bkg_japan_preview_blue;
    public Texture bkg_japan_preview_ground;
    public Texture bkg_neandertal_preview;
    public Texture bkg_neandertal_preview_blue;
    public Texture bkg_neandertal_preview_ground;
    public Texture bkg_preview;
    public Texture bkg_preview_blue;
    public Texture bkg_preview_ground;

    /// <summary>
    /// Set on every Awake, so if more than one Theme2 exists, the last to wake is the one reached
    /// through instance.
    /// </summary>
    public static Theme2 instance;
    
    /// <summary>
    /// Index 6 is outside cases 0 to 5, so the scene starts with the default texture set.
    /// </summary>
    private int currentTheme = 6;
    
    void Awake()
    {
        instance = this;
        
        // Applied in Awake so the walls are textured before the first frame renders.
        setWallTextures(currentTheme);

        // A missing preference reads as 0, so the button stays hidden until some value above zero
        // has been stored.
        if (PlayerPrefs.GetInt("pl.lorlarix.pottery.themes", 0) > 0)
        {
            backgroundButton.SetActiveRecursively(true);
        }
        else
        {
            backgroundButton.SetActiveRecursively(false);
        }
    }
    public void nextTheme()
    {
        // The modulo keeps the index within 0 to 6: from 5 it moves to 6, which is the default
        // set, and from 6 it wraps to 0, the cottage set.
        currentTheme = (currentTheme + 1) % 7;
        setWallTextures(currentTheme);
    }
    
    public void setWallTextures(int aTheme)
    {
        // Any value other than 0 to 5, including negative numbers or 7 and above, selects the
        // default set.
        switch(aTheme)
        {
            case 0:
            wall1.renderer.material.SetTexture("_MainTex", bkg_cottage_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_cottage_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_cottage_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_cottage_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_cottage_preview_ground);
            break;
            case 1:
            wall1.renderer.material.SetTexture("_MainTex", bkg_gallery_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_gallery_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_gallery_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_gallery_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_gallery_preview_ground);
            break;
            case 2:
            wall1.renderer.material.SetTexture("_MainTex", bkg_hall_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_hall_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_hall_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_hall_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_hall_preview_ground);
            break;
            case 3:
            wall1.renderer.material.SetTexture("_MainTex", bkg_hangings_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_hangings_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_hangings_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_hangings_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_hangings_preview_ground);
            break;
            case 4:
            wall1.renderer.material.SetTexture("_MainTex", bkg_japan_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_japan_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_japan_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_japan_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_japan_preview_ground);
            break;
            case 5:
            wall1.renderer.material.SetTexture("_MainTex", bkg_neandertal_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_neandertal_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_neandertal_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_neandertal_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_neandertal_preview_ground);
            break;
            default:
            wall1.renderer.material.SetTexture("_MainTex", bkg_preview_blue);
            wall2.renderer.material.SetTexture("_MainTex", bkg_preview);
            wall3.renderer.material.SetTexture("_MainTex", bkg_preview_blue);
            wall4.renderer.material.SetTexture("_MainTex", bkg_preview);
            ground.renderer.material.SetTexture("_MainTex", bkg_preview_ground);
            break;
        }
    }
}
