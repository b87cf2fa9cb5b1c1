/*
 * Shows the photo of the current mailed order in a frame that slides in from the left, can be
 * dragged, and enlarges on a right click, while scoring how closely the pot being made matches the
 * ordered one. Update first sets the frame's vertical limits from the next menu state.
 * movePhotoFrame then places the frame, and after that the shape and paint scores are recomputed
 * and shown as two rows of five stars. SendOrder sums both scores into a value of up to 200, pays
 * when it exceeds 140, removes the sent pot from the collection and starts the progress bar.
 * OrderSent later records acceptance from that same value.
 */
using UnityEngine;

public class OrderPreview : MonoBehaviour
{
    Camera GUICamera;

    public GameObject PhotoFrame;
    public GameObject Photo;
    public TextMesh Podobienstwo;
    public GameObject Slider;
    public GameObject SendButton;
    public GameObject ProgressBarBox;
    public GameObject ProgressBar;
    public GameObject[] GwiazdkiKsztaltu;
    public GameObject[] GwiazdkiZnaczkow;

    Vector3 orginal_photo_pos;

    bool activated;

    /// <summary>
    /// Ordered pot read from the mail save; while it is null, neither score is computed.
    /// </summary>
    DzbanekSave ordered;
    Vector3 lastPos = Vector3.zero;
    Vector3 currPos = Vector3.zero;
    /// <summary>
    /// Offset added to the frame's starting local position; (-2,0,0) is where the frame rests while
    /// hidden, and currPos eases toward this value.
    /// </summary>
    Vector3 target = new Vector3(-2,0,0);
    /// <summary>
    /// Lerp factor for currPos toward target: 0.1 while easing, 0.5 while dragged so the frame
    /// follows the pointer closely.
    /// </summary>
    float speed = 0.1f;
    public  float DlugoscWysuniecia = 1.0f;

    public float debug1;
    public float debug2;

    Vector3 orginal_scale;
    float scale;
    float scale_target = 1.0f;
    /// <summary>
    /// Photo scales toggled by a right click on the slider; Start sets the target to smallScale
    /// although scale begins at 1, so the photo grows over the first frames.
    /// </summary>
    float bigScale = 2.5f;
    float smallScale = 2f;
    public float Progress;
    [HideInInspector]
    public bool sending;

    /// <summary>
    /// Sum of the shape percent and the paint percent, each up to 100; every score update adds to
    /// it, so it is only one total after SendOrder zeroes it and runs both updates once.
    /// </summary>
    float full_podobienstwo;
    /// <summary>
    /// Value fixed in SendOrder that OrderSent compares against 140; it is 200 when the PotAlwaysOK
    /// preference is 1.
    /// </summary>
    float policzone_podobienstwo;

    float delayed_mouse_down_timer;
    bool delayed_mouse_down;

    public static OrderPreview instance;
    MenuSelector collection_selector;




    bool grab;
    Vector3 grabPoint;
    RaycastHit mousePoint;
    float maxX;
    float minX;
    float maxY;
    float minY;
    /// <summary>
    /// Frame position as a fraction of the X and Y ranges, kept in PlayerPrefs while hidden so the
    /// frame returns to the same spot.
    /// </summary>
    float relativeX;
    float relativeY;
    bool bigPhoto;
    bool PictureFrameVisible;
    DeviceOrientation lastOrientation;
    MenuState oldState;


    void Awake()
    {
        if (instance != null)
        {
            UnityEngine.Debug.Log ("Error:  Already an instance of a manager.  Should only be one", this);
        }
        instance = this;
    }

    void Start ()
    {
        GUICamera = GameMenu.instance.GUICamera;

        currPos = orginal_photo_pos = PhotoFrame.transform.localPosition;
        scale = 1.0f;
        activated = false;
        SendButton.SetActiveRecursively(false);
        ProgressBarBox.SetActiveRecursively(false);
        sending = false;
        scale_target = smallScale;
    }

    void Update ()
    {
        /*
         * Smooth photo preview
         */
        scale = Mathf.Lerp(scale, scale_target, 0.1f);
        // scale, eased 10% of the way to scale_target each frame, sets the photo size.
        Photo.transform.localScale = Vector3.one * scale; 


        // Maps scale from smallScale..bigScale to 0..0.5 for the send button offset: scale 2.25
        // gives (0.25/0.5)*0.5 = 0.25, placing the button at x 0.38, y 1.675. Before the photo
        // reaches smallScale the fraction is negative, for example -1 at the starting scale of 1.
        float move_fraction = (scale - smallScale) / (bigScale - smallScale) * 0.5f;

        SendButton.transform.localPosition = new Vector3(0.33f + 0.2f*move_fraction, 1.6f + 0.3f*move_fraction, 0.0f);

        // Vertical drag limits depend on the menu being entered; they must be set before
        // movePhotoFrame, which clamps and rescales with them.
        switch(GameMenu.instance.next_menu_state)
        {
        case MenuState.Modeling:
            maxY = 0.5f;
            minY = -2.0f;
            break;

        case MenuState.Collection:
            maxY = 0.0f;
            minY = -2.0f;
            break;

        case MenuState.Shop:
            maxY = -0.8f;
            minY = -2.0f;
            break;

        case MenuState.ItemsSelector:
            maxY = 0.0f;
            minY = -2.0f;
            break;

        case MenuState.Painting:
            maxY = 0.5f;
            minY = -2.0f;
            break;

        default:
            maxY = 0.0f;
            minY = -2.0f;
            break;
        }

        movePhotoFrame();


        if(ordered != null && activated)
        {
            RaycastHit hisHit;
            // Right click on the slider toggles between the two photo sizes.
            if (Input.GetMouseButtonDown(1) && Slider.collider.Raycast(GUICamera.ScreenPointToRay (Input.mousePosition), out hisHit, 100.0f))
            {
                delayed_mouse_down_timer = -1;
                if ( bigPhoto )
                {
                    bigPhoto = false;
                    scale_target = smallScale;
                }
                else
                {
                    bigPhoto = true;
                    scale_target = bigScale;
                }
            }


            // In create state 1 the scores are refreshed every frame; in state 2 they are
            // refreshed only until UpdatePaintPodobienstwo marks the save's history as updated.
            if(SaveGame.getCreateState() == 1 || (SaveGame.getCreateState() == 2 && !Picker.instance.getSave().history_updated))
            {
                UpdateShapePodobienstwo();
                UpdatePaintPodobienstwo();
            }
        }

        if(sending)
        {
            // Progress 0 gives offset 1 and Progress 1 gives offset 0, scrolling the bar texture
            // as sending advances.
            ProgressBar.renderer.material.SetTextureOffset("_MainTex", new Vector2( 1.0f - Progress, 0.0f));
        }

        // Once the reply is accepted, the frame is hidden and the send button is turned off on
        // every frame.
        if (SaveGame.isMailReplied == 1)
            DeactivateOrder();
    }

    /// <summary>
    /// Counts lit shape and paint stars; with five of each the maximum is 10, which SendOrder
    /// checks for the achievement.
    /// </summary>
    public int getStarsNo()
    {
        int ile_gwiazdek = 0;

        for (int i=0; i<GwiazdkiKsztaltu.Length; i++)
        {
            if (GwiazdkiKsztaltu[i].active)
                ile_gwiazdek += 1;
        }

        for (int i=0; i<GwiazdkiZnaczkow.Length; i++)
        {
            if (GwiazdkiZnaczkow[i].active)
                ile_gwiazdek += 1;
        }

        return ile_gwiazdek;
    }

    void UpdateShapeGwiazdki(int podobienstwo)
    {
        // Clears all five stars, then lights one per threshold passed, from 50 to 90 in steps of
        // 10; a score of 75 lights the first three. The array needs at least five elements.
        GwiazdkiKsztaltu[0].SetActiveRecursively(false);
        GwiazdkiKsztaltu[1].SetActiveRecursively(false);
        GwiazdkiKsztaltu[2].SetActiveRecursively(false);
        GwiazdkiKsztaltu[3].SetActiveRecursively(false);
        GwiazdkiKsztaltu[4].SetActiveRecursively(false);

        if (podobienstwo >= 50)
            GwiazdkiKsztaltu[0].SetActiveRecursively(true);

        if (podobienstwo >= 60)
            GwiazdkiKsztaltu[1].SetActiveRecursively(true);

        if (podobienstwo >= 70)
            GwiazdkiKsztaltu[2].SetActiveRecursively(true);

        if (podobienstwo >= 80)
            GwiazdkiKsztaltu[3].SetActiveRecursively(true);

        if (podobienstwo >= 90)
            GwiazdkiKsztaltu[4].SetActiveRecursively(true);
    }

    void UpdatePaintGwiazdki(int podobienstwo)
    {
        GwiazdkiZnaczkow[0].SetActiveRecursively(false);
        GwiazdkiZnaczkow[1].SetActiveRecursively(false);
        GwiazdkiZnaczkow[2].SetActiveRecursively(false);
        GwiazdkiZnaczkow[3].SetActiveRecursively(false);
        GwiazdkiZnaczkow[4].SetActiveRecursively(false);

        // Paint thresholds are looser at the low end: 35, 50, 65, 80, 90; a score of 60 lights two
        // stars.
        if (podobienstwo >= 35)
            GwiazdkiZnaczkow[0].SetActiveRecursively(true);

        if (podobienstwo >= 50)
            GwiazdkiZnaczkow[1].SetActiveRecursively(true);

        if (podobienstwo >= 65)
            GwiazdkiZnaczkow[2].SetActiveRecursively(true);

        if (podobienstwo >= 80)
            GwiazdkiZnaczkow[3].SetActiveRecursively(true);

        if (podobienstwo >= 90)
            GwiazdkiZnaczkow[4].SetActiveRecursively(true);
    }

    void UpdateShapePodobienstwo ()
    {
        if(ordered == null)
            return;

        float roznica_ksztaltu = 0;
        float roznica_height = 1.0f;

        // The height difference counts half. The summed X scale differences of the control points
        // are divided by a fixed 8 and added to it. Example: a height gap of 0.2 gives 0.1, scale
        // gaps summing 0.4 give 0.05, the total is 0.15, so procent is 85. Picker's control points
        // must have at least as many entries as ordered.Skale.
        roznica_height = Mathf.Abs(ordered.height - Picker.instance.height_control) * 0.5f;
        for(int i=0; i!=ordered.Skale.Length; i++)
        {
            roznica_ksztaltu += Mathf.Abs ( ordered.Skale[i].x - Picker.instance.PunktyKontrolne[i].localScale.x);
        }
        roznica_ksztaltu /= 8;
        roznica_ksztaltu = Mathf.Clamp01(roznica_ksztaltu + roznica_height);
        debug1 = roznica_height;
        debug2 = roznica_ksztaltu;

        // The cast truncates, so 84.6 becomes 84; the clamp above keeps procent within 0..100.
        int procent = (int) (100.0f - roznica_ksztaltu * 100);

        DzbanekSave realny = Picker.instance.getSave();
        // Any ornament other than 1000 on the current pot gives a shape score of zero.
        if(realny.ornament_id != 1000)
            procent = 0;

        full_podobienstwo += procent;

        UpdateShapeGwiazdki (procent);
    }

    void UpdatePaintPodobienstwo ()
    {
        if(ordered == null)
            return;

        float podobienstwo = 0.0f;
        float A_dist = 0;

        DzbanekSave realny = Picker.instance.getSave();
        Color[] colortable = new Color[32];

        // Samples column 0 of the palette texture at every second row, 0 to 62, one colour per
        // slot.
        for(int x=0; x!=32; x++)
            colortable[x] = Picker.instance.TeksturaKolorow.GetPixel(0, x * 2);

        for(int i=0; i!=32; i++ )
        {
            int id_real = realny.save_wzorkow[i].material_id;
            int id_ord = ordered.save_wzorkow[i].material_id;

            // Empty slots (-1) are mapped to 200 so that two empty slots count as a match; each
            // matching material adds 1/32.
            if( id_real == -1 )     id_real = 200;
            if( id_ord == -1 )      id_ord = 200;

            if(id_real == id_ord)
                podobienstwo += 1.0f / 32.0f;


            // Distance between the i-th palette sample and the ordered pot's i-th colour, taken as
            // 4-component vectors.
            A_dist += Vector4.Distance(colortable[i], ordered.save_farby[i]);
        }


        // Turns the summed distance into closeness: a mean distance of 0.25 gives 0.75.
        A_dist = 1.0f - A_dist / 32.0f;

        // Rescales each part with the ordered pot's height h: values at or below 1-h become 0 and
        // 1 stays 1. With h 0.8, 0.9 becomes 0.7/0.8 = 0.875. Material match then weighs 0.69 and
        // colour 0.31.
        podobienstwo = Mathf.Clamp01(podobienstwo - (1.0f-ordered.height))/ordered.height;
        A_dist = Mathf.Clamp01(A_dist - (1.0f-ordered.height))/ordered.height;
        podobienstwo = (podobienstwo * 0.69f) + ( A_dist * 0.31f );

        // Rounded up for the stars, while the unrounded value times 100 is added to the total.
        UpdatePaintGwiazdki(Mathf.CeilToInt(podobienstwo*100));

        full_podobienstwo += (podobienstwo) * 100;

        // Stops the per-frame recompute in Update while the create state is 2.
        realny.history_updated = true;
    }

    public void UpdatePhoto ()
    {
        Email realorder = getCurrentOrder();
        if (realorder.isPhoto)
        {
            realorder.SaveIt();
            // Photo texture loaded by the mail's picture name from the _emails resources folder.
            Photo.renderer.material.SetTexture("_MainTex", (Texture2D) Resources.Load("_emails/"+realorder.PictureName));
            // Read after SaveIt; when it comes back null, a message is printed and the score
            // updates below return at once.
            ordered = (DzbanekSave) SaveGame.GetObject ("mail_save", typeof(DzbanekSave));
            
            if (ordered == null)
                print("mailowy dzbanek sie nie wczytal");
            
            UpdateShapePodobienstwo ();
            UpdatePaintPodobienstwo ();
        }
    }

    Email getCurrentOrder()
    {
        // Clamps MaxMail to the mailbox's index range before the current mail is read.
        SaveGame.MaxMail = Mathf.Clamp(SaveGame.MaxMail, 0, Inventory.instance.mailbox.getMailsNo()-1);
        return Inventory.instance.mailbox.getCurrentMail();
    }

    /// <summary>
    /// Only photo orders activate the frame; ActivateSendOrder also shows the send button.
    /// </summary>
    public void ActivateOrder ()
    {
        if(getCurrentOrder().isPhoto)
            activated = true;
    }

    public void DeactivateOrder ()
    {
        activated = false;
        SendButton.SetActiveRecursively(false);
    }

    public void ActivateSendOrder ()
    {
        if(getCurrentOrder().isPhoto)
        {
            activated = true;
            SendButton.SetActiveRecursively(true);
        }
    }

    public void UpdatePodobienswo()
    {
        UpdateShapePodobienstwo();
        UpdatePaintPodobienstwo();
    }

    public void SendOrder ()
    {


        // Stopping before playing restarts the progress animation from its beginning.
        animation.Stop();
        animation.Play("ProgressbarMail");

        SendButton.SetActiveRecursively(false);
        ProgressBarBox.SetActiveRecursively(true);

        // Zeroed so the two updates below produce exactly one shape-plus-paint total.
        full_podobienstwo = 0;
        UpdateShapePodobienstwo ();
        UpdatePaintPodobienstwo ();

        if( PlayerPrefs.GetInt("PotAlwaysOK", 0) == 1 )
            policzone_podobienstwo = 200;
        else
            policzone_podobienstwo = full_podobienstwo;

        SaveGame.ReplyEmail = 1;
        SaveGame.isMailReplied = 0;            //czeka
        SaveGame.SentDzbaneksNo++;
        // Payment happens at send time: shape 80 plus paint 65 gives 145 and pays, while 80 plus
        // 55 gives 135 and does not.
        if (policzone_podobienstwo > 140.0f)
            SaveGame.changeKapucha(getCurrentOrder().KasaZaZamowienie);


        // The sent pot is deleted from the save first, so the count checks below see only the
        // remaining pots.
        SaveGame.instance.DeleteDzbanek(Inventory.instance.getCollectionItem().saveID);

        if (SaveGame.instance.getSavedDzbaneksNo() > 0)
        {
            // Relies on collection_selector having been set through SetCollectionSelector.
            collection_selector.getSelection().DeleteItem();
        }

        SendButton.SetActiveRecursively(false);

        if (SaveGame.instance.getSavedDzbaneksNo() > 0)
        {
            // Selects the last collection item and schedules its loading so the wheel shows a
            // remaining pot.
            collection_selector.manualSelectCollectionItem(SaveGame.instance.getLastCollectionID());
            SaveGame.instance.SheduleLoadCollectionDzban(SaveGame.instance.getLastCollectionID());
            PotterWheel.instance.PodmienDzbanekKolekcja();
        }

        sending = true;
        // The star count comes from the score updates run above.
        if (getStarsNo() == 10 && !SaveGame.instance.Demo)
            GameCenterObject.instance.SubmitAchievement("LCP_H01");
    }

    public void OrderSent()
    {
        sending = false;
        ProgressBarBox.SetActiveRecursively(false);

        // With no pots left, the menu returns to the main page.
        if (SaveGame.instance.getSavedDzbaneksNo() == 0)
        {
            GameMenu.instance.SwithTo(GameMenu.instance.MainMenuPage, Themes.Gniecenie, true);
        }

        // Uses the value fixed in SendOrder, not a fresh score; a value of 1 makes Update keep the
        // order deactivated.
        if (policzone_podobienstwo > 140.0f)
            SaveGame.isMailReplied = 1;            //zaakceptowany
        else
            SaveGame.isMailReplied = -1;            //nie zaakceptowany
        DeactivateOrder();
    }

    public void SetCollectionSelector(MenuSelector selector)
    {
        collection_selector = selector;
    }

    void movePhotoFrame ()
    {
        DeviceOrientation orientation = Input.deviceOrientation;
        // Landscape allows the frame 0.6 to 2.5 on X, and portrait allows 0.6 to 2.0.
        if (orientation == DeviceOrientation.LandscapeLeft || orientation == DeviceOrientation.LandscapeRight)
        {
            maxX = 2.5f;
            minX = 0.6f;
        }
        else
        {
            maxX = 2.0f;
            minX = 0.6f;
        }

        bool old_v = PictureFrameVisible;
        // The frame is visible only when activated and heading to one of the five listed menus.
        if (activated)
        {
            switch(GameMenu.instance.next_menu_state)
            {
            case MenuState.Modeling:
                PictureFrameVisible = true;
                break;
                
            case MenuState.Collection:
                PictureFrameVisible = true;
                break;
                
            case MenuState.ItemsSelector:
                PictureFrameVisible = true;
                break;
                
            case MenuState.Painting:
                PictureFrameVisible = true;
                break;

            case MenuState.Shop:
                PictureFrameVisible = true;
                break;
                
            default:
                PictureFrameVisible = false;
                break;
            }
        }
        else
            PictureFrameVisible = false;
        
        
        

        //zmiana stanu wlaczony wylaczony
        if (old_v != PictureFrameVisible)
        {
            if (PictureFrameVisible)
            {
                // On showing, the saved fractions are scaled by the current ranges; lastPos is set
                // as well so a drag starts from there.
                relativeX = PlayerPrefs.GetFloat("PhotoFramePositionX", 0.0f);
                relativeY = PlayerPrefs.GetFloat("PhotoFramePositionY", 0.0f);
                target = new Vector3(relativeX * (maxX-minX), relativeY * (maxY-minY), 0);
                lastPos = target;
                speed = 0.1f;
            }
            else
            {
                // On hiding, the position is stored as a fraction of the range width: x 1.3 over a
                // landscape width of 1.9 gives 0.684, which is restored in portrait as 0.684 × 1.4
                // = 0.958.
                relativeX = target.x / (maxX-minX);
                relativeY = target.y / (maxY-minY);
                PlayerPrefs.SetFloat("PhotoFramePositionX", relativeX);
                PlayerPrefs.SetFloat("PhotoFramePositionY", relativeY);
                target = new Vector3(-2, 0, 0);
                speed = 0.1f;
            }
        }
        else if (PictureFrameVisible && lastOrientation != orientation)
        {
            // After an orientation change while shown, the same fractions are rescaled to the new
            // ranges.
            lastOrientation = orientation;
            target = new Vector3(relativeX * (maxX-minX), relativeY * (maxY-minY), 0);
        }


        // Dragging needs the pointer over the slider and the frame active.
        if (Slider.collider.Raycast(GUICamera.ScreenPointToRay (Input.mousePosition), out mousePoint, 100.0f) && activated)
        {
            if (Input.GetMouseButtonDown(0))
            {
                grab = true;
                grabPoint = mousePoint.point;

                lastPos = target;
            }
            if (Input.GetMouseButtonUp(0))
            {
                grab = false;
                lastPos = target;
            }
            if (grab)
            {
                // The target follows the pointer's movement since the press, added to the position
                // held at the press; the fractions are kept current for a later hide or rotation.
                target = lastPos + (mousePoint.point - grabPoint);
                relativeX = target.x/(maxX-minX);
                relativeY = target.y/(maxY-minY);
                speed = 0.5f;
            }
            else
            {
                speed = 0.1f;
            }
        }
        else if (grab)
        {
            // The pointer leaving the slider ends the drag at the current target.
            grab = false;
            lastPos = target;
            speed = 0.1f;
        }

        // Clamped only while shown, so the hidden rest position (-2,0,0) is left as is.
        if (PictureFrameVisible)
        {
            if(target.x > maxX)        target.x = maxX;
            if(target.x < minX)     target.x = minX;
            if(target.y > maxY)          target.y = maxY;
            if(target.y < minY)       target.y = minY;
        }
        
        currPos = Vector3.Lerp(currPos, target, speed);
        PhotoFrame.transform.localPosition = orginal_photo_pos + currPos;
    }

}
