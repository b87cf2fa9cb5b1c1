/*
 * Downloads a saved pot as XML, deserializes it into DzbanekSave and applies it to the scene. It
 * sets the ornament mesh, the control point positions and scales, the clay textures, a color strip
 * texture and up to 32 patterned stripes. LoadPot builds the address and starts GetWWW, which
 * stores the text in data and calls Load. Load and MakeSaveWzorek share the deserialized save and
 * the brush texture that SetZnaczek selects. OnLoaded runs 0.2 seconds after each Load to
 * initialize the skinned mesh and bake a texture.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class ViewerLoader : MonoBehaviour
{
	public string data;
	public MeshRenderer MeshZFreezowany;
	public SkinnedMeshRenderer MeshFilterDzbanka;
	public SkinnedMesh Freezed;
	public Transform Shadow;
	public Transform[] PunktyKontrolne;
	public Texture2D TeksturaKolorow;
	public Material GlinaMaterial;
	public Materialy wybrany_material;
	public Materialy wybrana_glina;
	public Renderer[] Stripes;
	private Color[] znaczek_data;
	private Texture2D Znaczek;
	private bool znaczek_loop;
    private DzbanekSave save;
    private float height_control;
    private int frames_to_freeze;
    /// <summary>
    /// Source for GetWWW until LoadPot replaces it.
    /// </summary>
    private string pot_name = "http://gallery.example/public/pots/111/9343.xml";
	
	void Awake() 
	{
		frames_to_freeze = 1; 
	}
	
	// Use this for initialization
	void Start ()
	{
        // Calls the hosting page's JavaScript function SayHello through Unity's web bridge.
        Application.ExternalCall("SayHello", "The game says hello!");
	}
	

	
    /// <summary>
    /// path is placed between the gallery prefix and the .xml extension, and the download runs as a
    /// coroutine.
    /// </summary>
    private void LoadPot(string path)
    {
		pot_name = "http://gallery.example/public/pots/" + path + ".xml";
	    StartCoroutine(GetWWW());
    }
	
	
	/// <summary>
	/// Waits for the download before reading the text. On success the raw XML is also kept under
	/// the PlayerPrefs key datasy before Load parses it.
	/// </summary>
	IEnumerator GetWWW()
	{
		
		WWW w = new WWW (pot_name);
		
		yield return w;
		// A failed download leaves the shown pot as it is.
		if (w.error != null)
			yield break;
		
		Debug.Log(w.text);
		data = w.text;
			print(data);
			PlayerPrefs.SetString("datasy", data);
		Load();
		
		
	}
		
	// Update is called once per frame
	void Update ()
	{
        if(first_frame == true)
        {
            first_frame = false;
        }
	}
	
	
	/// <summary>
	/// Invoked with a delay from Load, so SkinnedMesh init and the bake run after the new settings
	/// are in place.
	/// </summary>
	void OnLoaded()
	{
		SkinnedMesh.instance.Init();
        BakeCamera.instance.Bake();
	}
	
	private bool first_frame = true;
    /// <summary>
    /// Resets the color strip to white, then parses data. The reader has a null XmlResolver, so
    /// external resources named in the XML are not fetched. OnLoaded is scheduled even when save is
    /// null.
    /// </summary>
    public void Load()
    {
        FillTexture(TeksturaKolorow, Color.white);
        XmlSerializer xs = new XmlSerializer(typeof(DzbanekSave));
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.XmlResolver = null;

        using (StringReader sr = new StringReader(data))
        using (XmlReader xr = XmlReader.Create(sr, settings))
            save = (DzbanekSave)xs.Deserialize(xr);

        if (save != null)
        {
            height_control = save.height;

            // An unknown ornament id leaves the current mesh and Szew unchanged.
            Materialy m = Inventory.instance.getInventoryItemByID(save.ornament_id);

            if (m != null)
            {
                Materialy_Ornament mm = (Materialy_Ornament)m.gameObject.GetComponent(typeof(Materialy_Ornament));
                MeshFilterDzbanka.sharedMesh = mm.Mesh;
                SkinnedMesh.instance.Szew = mm.GetSzew();
            }

            // Control point 1 is raised to 0.9 times the saved height. The step from point 0 to
            // point 1 then repeats, so with point 0 at y 0 and height 1 the points sit at 0.9,
            // 1.8, 2.7 and so on.
            Vector3 vec = PunktyKontrolne[1].localPosition;
            vec.y = height_control * 0.9f;
            PunktyKontrolne[1].localPosition = vec;

            Vector3 prev_pos = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;

            for (int i = 2; i != PunktyKontrolne.Length; i++)
            {
                PunktyKontrolne[i].localPosition = PunktyKontrolne[i - 1].localPosition + prev_pos;
            }

            float y_scaler = height_control;

            // Falls back to the inventory's default clay when the saved id is not found.
            Materialy Glinka = Inventory.instance.getInventoryItemByID(save.glinka_id);

            if (Glinka == null)
            {
                Glinka = Inventory.instance.DefaultGlina;
            }

            if (Glinka != null)
            {
                int bump_id = 0;
                // bump_id is clamped separately for each name array, since the arrays may differ
                // in length. For example, bump_id 5 with three names uses index 2.
                bump_id = Mathf.Clamp(save.bump_id, 0, Glinka.TeksturaBurnedName.Length - 1);
                GlinaMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + Glinka.TeksturaBurnedName[bump_id]));
                bump_id = Mathf.Clamp(save.bump_id, 0, Glinka.TeksturaBump.Length - 1);
                
                MeshZFreezowany.material.SetTexture("_BumpMap", (Texture2D)Resources.Load("_brushes/" + Glinka.TeksturaBump[bump_id]));
                MeshZFreezowany.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1f, y_scaler));
                // With y_scaler = 0.8, the V scale is 0.8 and the offset 0.2, so the texture covers
                // the top part.
                MeshZFreezowany.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 1-y_scaler));
            }
            
            // The renderer's main texture becomes the baked texture. The scale and offset set
            // above still apply to it.
            MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());

            // save.Skale needs at least one entry per control point.
            for (int i = 0; i != PunktyKontrolne.Length; i++)
                PunktyKontrolne[i].localScale = save.Skale[i];

            // Each of the 32 saved colors fills a block 8 pixels wide and 2 rows tall. Color i
            // goes to rows 2i and 2i+1, so color 3 lands on rows 6 and 7.
            for (int i = 0; i != 32; i++)
            {
                TeksturaKolorow.SetPixel(0, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(1, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(2, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(3, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(4, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(5, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(6, i*2, save.save_farby[i]);
                TeksturaKolorow.SetPixel(7, i*2, save.save_farby[i]);
                
                TeksturaKolorow.SetPixel(0, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(1, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(2, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(3, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(4, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(5, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(6, i*2+1, save.save_farby[i]);
                TeksturaKolorow.SetPixel(7, i*2+1, save.save_farby[i]);
            }
            TeksturaKolorow.Apply();

            for (int i = 0; i != 32; i++)
            {
                // A material_id of -1 marks an empty stripe slot.
                if(save.save_wzorkow[i].material_id != -1)
                    MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
            }
        }
        Invoke("OnLoaded", 0.2f);
	}

    /// <summary>
    /// Selects the brush for material_id through SetZnaczek, then pastes it on stripe pozycja_y.
    /// Version 0 saves store the position one higher and count the row from the other end, so both
    /// are converted. For example, position 5 and pasek_y 2 on a material of Height 10 become
    /// stripe 4 and row 7.
    /// </summary>
    public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
    {
	    if(material_id == -1)
		{
			material_id = 200;	
		}
		Materialy m = Inventory.instance.getInventoryItemByID(material_id);
		SetZnaczek(Inventory.instance.getInventoryItemByID(material_id), false);
		
		// SetZnaczek clears Znaczek when the id is not found, so that stripe is left as it is.
		if (Znaczek == null)
        {
			return;   
        }

        int pozycja_poprawki = pozycja_y;

        if (save.version == 0)
        {
            pozycja_poprawki--;
            PasteTexturePasek(pozycja_poprawki, m.Height - pasek_y - 1);
            return;
        }

        PasteTexturePasek(pozycja_poprawki, pasek_y);
    }
	
	
    /// <summary>
    /// Shows one row of the brush texture on a stripe. With Height 4 and pasek_y 1, scale is 0.25
    /// and the V offset is 0.75, and the negative V scale samples from 0.75 down to 0.5. Positions
    /// outside 0 to 31 are ignored.
    /// </summary>
    private void PasteTexturePasek(int pos_y, int pasek_y)
    {
        float offset_y = 0.0f;
        float scale = 1.0f / wybrany_material.Height;
        offset_y += scale * pasek_y;

        if (pos_y >= 0 && pos_y <= 31)
        {
            Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
            Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0, 1-offset_y));
            Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -scale));
        }
    }
		
	/// <summary>
	/// A non-ornament item becomes the current brush, with its texture loaded from _brushes, and
	/// its pixels are cached only when Farba is set. An ornament only sets save.ornament_id, so
	/// save must already exist. A null item clears the brush.
	/// </summary>
	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
	{
        if (nowy_znaczek != null)
        {
            if (nowy_znaczek.Kategoria != ShopCategory.Ornaments)
            {
                this.wybrany_material = nowy_znaczek;
                Znaczek = (Texture2D)Resources.Load("_brushes/" + nowy_znaczek.TeksturaName);
                
                if (nowy_znaczek.Farba == true)
                    znaczek_data = Znaczek.GetPixels();
            }
            else
            {
                save.ornament_id = nowy_znaczek.id;
            }
        }
        else
        {
            wybrany_material = null;
            Znaczek = null;
        }
	}
    
    #region textures
    void OnApplicationQuit()
    {
        // Leaves the color strip white on exit, as Load does before each load.
        FillTexture(TeksturaKolorow, Color.white);
    }

    /// <summary>
    /// Fills Texture with Color
    /// </summary>
    private void FillTexture(Texture2D tex, Color col)
    {
        // One row of pixels is built once and written to every row. Apply(false) uploads the
        // result without rebuilding mipmaps.
        Color[] pix = new Color[tex.width];
        for (int i = 0; i != tex.width; i++)
        {
            pix[i] = col;
        }
        for (int i = 0; i != tex.height; i++)
        {
            tex.SetPixels(0, i, tex.width, 1, pix);
        }
        tex.Apply(false);
    }

    #endregion
}
