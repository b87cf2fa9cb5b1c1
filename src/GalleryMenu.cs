/*
 * Runs the gallery scene's two pages: a control page and a photo-frame page. The GUI camera is
 * moved over the page on show. On left-button release, a raycast from the GUI camera finds
 * Buttons, which are dispatched by menu_state. A page switch is a three-step handshake. SwithTo
 * blocks input, plays the fade-in clip and tells the old page to leave. onWylotEnd moves the
 * camera, fades out and tells the new page to arrive. onWlotEnd makes the new page active and
 * unblocks input. Taking a photo renders a separate camera into a 256×256 texture, shows it on
 * ThePhoto and writes it as a PNG file. Leaving always loads scene 0.
 */
using System.IO;
using UnityEngine;

public class GalleryMenu : MonoBehaviour
{
    public static GalleryMenu instance;
    public Material[] FadeMaterials;
    public float Fade;
    [HideInInspector]
    public eMenuPages selectedPage;
    public MenuState menu_state; 
    public MenuState next_menu_state; 
    private bool menu_is_being_switched;
    public MenuPage ControlPage; 
    public MenuPage PhotoFramePage; 
    public MenuPage AktywneMenu; 
    private MenuPage TargetMenu;
    public GameObject GUICameraHandler;
    public Camera GUICamera;
    public GameObject ExitButton; 
    public Camera PhotoShootCamera;
    public GameObject ThePhoto;
    private Texture2D photo;
    private bool ObligatoryPhoto;
    public GalleryScreenFader FlashFade;
    public Camera MainCamera;


    private void Awake()
    {
        if (instance != null)
        {
            Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
        }
        instance = this;
        this.menu_is_being_switched = false;
    }


    private void Start()
    {

        this.Fade = 0f;
        // A "Gallery Mode" value of 0 or unset hides the exit button, which also disables Escape.
        // The value is then reset to 0, so each entry defaults to this mode unless it is set
        // again.
        if (PlayerPrefs.GetInt("Gallery Mode", 0) == 0)
        {
            this.ObligatoryPhoto = true;
            this.ExitButton.SetActiveRecursively(false);
        }
        PlayerPrefs.SetInt("Gallery Mode", 0);
        // Only the target page and camera position are set here. menu_state keeps whatever value
        // it already holds.
        this.next_menu_state = this.ControlPage.IdentyfikatorMenu;
        this.TargetMenu = this.ControlPage;
        animation.Play("Gallery Fade Out");


        this.MoveGUICamera(this.TargetMenu);
        this.FlashFade.FadeOut();
    }
    
    private void Update()
    { 

        // Fade is written to every fade material each frame, so any change to the field shows on
        // the next frame.
        this.setFade(this.Fade);
        if (Input.GetKeyUp(KeyCode.Escape) && this.ExitButton.active) {
            this.HandleButton(Buttons.ExitGallery);
        }
        bool mouseDown = Input.GetMouseButtonUp(0);
           
        // Clicks are ignored while a page switch is under way, between SwithTo and onWlotEnd.
        if (mouseDown && !this.menu_is_being_switched)
        {
            // Mask 512 limits hits to layer 9. Every hit with a Button is handled, so overlapping
            // buttons all fire.
            RaycastHit[] hitlist = Physics.RaycastAll(this.GUICamera.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, 512);
            if (hitlist.Length > 0)
            {
                for (int i = 0; i != hitlist.Length; i++)
                {
                    Button thebutton = (Button)hitlist[i].transform.GetComponent(typeof(Button));
                    if (thebutton)
                    {
                        this.HandleButton(thebutton.ButtonID);
                    }
                }
            }


        }

    }
    
    public void HandleButton(Buttons button_id)
    {
    
        // States other than the two gallery pages ignore buttons.
        switch (this.menu_state)
        {
            case MenuState.GalleryControl:
            
                this.HandleControlPage(button_id);
            
            return;
            case MenuState.GalleryPhotoFrame:
            
                this.HandlePhotoFrame(button_id);
            
            break;
        }
    }
    
    private void HandleControlPage(Buttons button_id)
    {
        if (button_id == Buttons.ExitGallery)
        {
            this.FlashFade.FadeIn();
            // GotoCollection runs 1.5 seconds later, after the fader has gone to black.
            Invoke("GotoCollection", 1.5f);
           
        }
        if (button_id == Buttons.TakePhoto)
        {

            if (!SaveGame.instance.Demo) {
                GameCenterObject.instance.SubmitAchievement("LCP_E02");
            }

            // FlashFade.Flash, once it completes, also schedules GotoCollection. The main camera
            // is turned off while the photo page is shown and turned back on by DiscardPhoto.
            this.FlashFade.Flash();
            this.MakePhoto();
            this.MainCamera.enabled = false;
            this.SwithTo(this.PhotoFramePage, false);
        }
        if (button_id == Buttons.ChangeBackground)
        {
            Theme2.instance.nextTheme();
        }
    }
    
    private void HandlePhotoFrame(Buttons button_id)
    {
        if (button_id == Buttons.AcceptPhoto)
        {
            this.FlashFade.FadeIn();
            // The PNG is already written when the photo is taken. Accepting only leaves, and
            // discarding returns to the control page without removing the file.
            Invoke("GotoCollection", 1f);
        }
        if (button_id == Buttons.DiscardPhoto)
        {
            this.SwithTo(this.ControlPage, false);
            this.MainCamera.enabled = true;
        }
    }
    
    public void GotoCollection()
    {
        // Sets "Start In Collection" to 1 before loading scene index 0.
        PlayerPrefs.SetInt("Start In Collection", 1);
        Application.LoadLevel(0);
    }
    
    public void SwithTo(MenuPage next_menu, bool podmien)
    {
        this.menu_is_being_switched = true;
        this.next_menu_state = next_menu.IdentyfikatorMenu;
        this.TargetMenu = next_menu;
        animation.Stop();
        animation.Play("Gallery Fade In");
        this.AktywneMenu.BroadcastMessage("onWylot", SendMessageOptions.DontRequireReceiver);
    }
    
    public void onWylotEnd()
    {
        animation.Stop();
        animation.Play("Gallery Fade Out");
        this.MoveGUICamera(this.TargetMenu);
        this.AktywneMenu.BroadcastMessage("onWylotEnd", SendMessageOptions.DontRequireReceiver);
        this.TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
    }
    
    public void onWlotEnd()
    {
        this.AktywneMenu = this.TargetMenu;
        this.menu_is_being_switched = false;
        this.menu_state = this.AktywneMenu.IdentyfikatorMenu;
        this.AktywneMenu.BroadcastMessage("onWlotEnd", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// In the editor, selecting this object snaps the GUI camera to the active page.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (this.AktywneMenu)
        {
            this.MoveGUICamera(this.AktywneMenu);
        }
    }
    
    private void MoveGUICamera(MenuPage target)
    {
        Vector3 position_buffer = this.GUICameraHandler.transform.position;
        position_buffer.x = target.transform.position.x;
        position_buffer.y = target.transform.position.y;
        this.GUICameraHandler.transform.position = position_buffer;
    }
    
    public void setFade(float fade)
    {
        Color c;
        for (int i = 0; i != this.FadeMaterials.Length; i++)
        {
            // Only alpha changes; each material keeps its RGB.
            c = this.FadeMaterials[i].GetColor("_Color");
            c.a = fade;
            this.FadeMaterials[i].SetColor("_Color", c);
        }
    }

    private void MakePhoto() {
        // ReadPixels reads from RenderTexture.active, so the temporary texture is made active
        // before the copy and cleared after. The camera's target is also reset before the texture
        // is released.
        RenderTexture tmpRT = RenderTexture.GetTemporary(256, 256, 32);
        this.PhotoShootCamera.targetTexture = tmpRT;
        this.PhotoShootCamera.Render();

        int save_id = SaveGame.getSaveID();

        // The ID is not changed here, so a retake writes the same file name, for example
        // "Dzban0.png" when the preference is unset.
        string newImageName = "Dzban" + PlayerPrefs.GetInt("Gallery Dzban ID").ToString() + ".png";

        RenderTexture.active = tmpRT;
        Texture2D image = new Texture2D(tmpRT.width, tmpRT.height, TextureFormat.ARGB32, false);
        image.ReadPixels(new Rect(0, 0, tmpRT.width, tmpRT.height), 0, 0);
        image.Apply();
        RenderTexture.active = null;
        this.PhotoShootCamera.targetTexture = null;

        this.ThePhoto.renderer.material.SetTexture("_MainTex", image);
        // The photo it replaces (a retake's) is no longer shown.
        Destroy(this.photo);
        this.photo = image;


        RenderTexture.ReleaseTemporary(tmpRT);

        byte[] bytes = PNG.IDEncodeToPNG(image);
        // FileMode.Create replaces any existing file of that name.
        Stream F_thumb = new FileStream(SaveGame.GetMasterPath() + newImageName, FileMode.Create, FileAccess.Write);
        F_thumb.Write(bytes, 0, bytes.Length);
        F_thumb.Close();


        
    }
}
