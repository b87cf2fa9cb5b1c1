/*
 * Rebuilds a saved pot for the gallery. Start reads an XML string from player preferences, and
 * Load deserializes it into DzbanekSave and applies it: the ornament mesh, control point heights
 * and scales, clay textures, a paint colour strip and per-stripe pattern textures. Load then
 * schedules OnLoaded 0.2 s later to initialise the skinned mesh, bake it and enable the frozen
 * view. SetZnaczek loads a pattern texture and records the material whose Height and TilingX
 * PasteTexturePasek then reads, so the two are called in that order by MakeSaveWzorek.
 * TeksturaKolorow is reset to white before loading and on quit.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class LoaderGalerii : MonoBehaviour 
{
	public string data;
	
	public MeshRenderer MeshZFreezowany;
	
	public SkinnedMeshRenderer MeshFilterDzbanka;
	
	public SkinnedMesh Freezed;
	
	public Transform Shadow;
	
	public Transform[] PunktyKontrolne;
	
	public Texture2D TeksturaKolorow;
	
	public Material GlinaMaterial;
	
	private Color[] znaczek_data;
	
	private Texture2D Znaczek;
	
	private bool znaczek_loop;
	
	private DzbanekSave save;
	
	private float height_control;
	
	int frames_to_freeze;
	
	bool first_frame = true;
	
	public Materialy wybrany_material;
	
	public Materialy wybrana_glina;
	
	public Renderer[] Stripes;
	
	void Awake()
	{
		frames_to_freeze = 1;
	}
	
	void Start () 
	{
		data = PlayerPrefs.GetString("Gallery Dzban");
		Load();
	}
	
	void Update()
	{
		if(first_frame)
			first_frame = false;
	}
	
	void OnLoaded()
	{
		SkinnedMesh.instance.Init();
		
		BakeCamera.instance.Bake();
		
		Freezed.enabled = true;
	}
	//wczytaj plik
	public void Load()
	{
		FillTexture(TeksturaKolorow, Color.white);
		
		XmlSerializer serializer = new XmlSerializer(typeof(DzbanekSave));
		
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTD processing is prohibited and no resolver is set, so the save XML cannot pull in
		// external entities or definitions.
		settings.ProhibitDtd = true;
		settings.XmlResolver = null;
		
		using (StringReader reader = new StringReader(data))
		using (XmlReader xmlReader = XmlReader.Create(reader, settings))
		{
			// Malformed or empty data makes Deserialize throw; nothing here catches it, so the
			// rest of Load, including the OnLoaded call, does not run.
			save = (DzbanekSave)serializer.Deserialize (xmlReader);
		}
		
		if(save != null)
		{
			height_control = save.height;	
			
			Materialy newOrnament = Inventory.instance.getInventoryItemByID(save.ornament_id);
			
			if(newOrnament != null)
			{
				Materialy_Ornament newOrnam = (Materialy_Ornament)newOrnament.gameObject.GetComponent(typeof(Materialy_Ornament));
				
				MeshFilterDzbanka.sharedMesh = newOrnam.Mesh;
				
				// zmiana mesha zmienia konfiguracje kosci w meshu.
				// ale nie wszystkie orniamenty posiadaja identyczna konfiguracje kosci (kod szewu odpowiedzialny za wyrownanie)
				SkinnedMesh.instance.Szew = newOrnam.GetSzew();
				
			}
			
			// odpowiedzialna za punkty kontrolne miedzy bokami szyjki
			Vector3 new_pos = PunktyKontrolne[1].localPosition;
			// Point 1 sits at 90% of the saved height, so a height of 2 puts it at y 1.8.
			new_pos.y = height_control * 0.9f;
			PunktyKontrolne[1].localPosition = new_pos;
			
			Vector3 delta_height = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;
			// Each later point adds the gap between points 0 and 1 to its predecessor, giving
			// evenly spaced points above point 1.
			for(int i = 2; i != PunktyKontrolne.Length; i++)
			{	
				PunktyKontrolne[i].localPosition = PunktyKontrolne[i-1].localPosition + delta_height;
			}
			
			//wysokosc glinki na dzbanku

			//zakladamy ze nie bedzie wokol dzbanka bardziej kososciestej (szorstkiej) glinki jak w muzeum (nigdy wiecej) 
			float y_scaler = height_control;
			
			Materialy glinka = Inventory.instance.getInventoryItemByID(save.glinka_id);
			
			//zrob placeholder glina jezeli load failed
			if(glinka == null)
				glinka = Inventory.instance.DefaultGlina;
			
			if(glinka != null)
			{
				// The saved index is clamped separately against the burned and bump arrays because
				// their lengths can differ; a saved 5 with three burned names uses index 2.
				int bump_id = Mathf.Clamp(save.bump_id, 0, glinka.TeksturaBurnedName.Length -1);
				
				GlinaMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + glinka.TeksturaBurnedName[bump_id]));
				// A y scale of -1/height flips and stretches the clay texture, so a height of 0.5
				// gives -2; a height of zero or below is skipped to avoid dividing by zero.
				if(y_scaler > 0)
					GlinaMaterial.SetTextureScale("_MainTex", new Vector2(1.0f,-1.0f/(y_scaler)));
				
				bump_id = Mathf.Clamp(save.bump_id, 0, glinka.TeksturaBump.Length -1);
				MeshZFreezowany.renderer.material.SetTexture("_BumpMap", (Texture2D)Resources.Load("_brushes/" + glinka.TeksturaBump[bump_id]));
				// The scale and offset together keep the top of the texture at v = 1: a height of
				// 0.6 gives scale 0.6 and offset 0.4.
				MeshZFreezowany.renderer.material.SetTextureScale("_MainTex", new Vector2(1.0f,y_scaler));
				MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f,1.0f-y_scaler));
				
				MeshZFreezowany.renderer.material.SetColor("_SpecColor", glinka.Specular);
			}
			
			// zastap dzbanek obrazkiem
			MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture()); 
			
			//ustaw punkty kontrolne
			for(int i = 0; i != PunktyKontrolne.Length; i++)
				PunktyKontrolne[i].localScale = save.Skale[i];
			
			
			// narysuj farby
			for(int i = 0; i != 32; i++)
			{
				// Each of the 32 saved colours fills an 8-pixel-wide, 2-row block, so colour 3
				// covers columns 0 to 7 on rows 6 and 7.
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
			
			//narysuj wzorki
			for(int i = 0; i != 32; i++)
			{
				// A material id of -1 marks an empty stripe, and that stripe is left untouched.
				if(save.save_wzorkow[i].material_id != -1)
				{
					MakeSaveWzorek( i,
							        save.save_wzorkow[i].material_id,
									save.save_wzorkow[i].pasek_y);
				}
			}
		}
		
		//daj zeby sie wywolalo Onloaded pozniej po renderowaniu
		Invoke("OnLoaded", 0.2f);
			
	}
	
	public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
	{
		//ustaw tymczasowo znaczek na 200 bo normalnie jest tam -1 i fails
		if(material_id == -1)
			material_id = 200;
		
		Materialy wzorek = Inventory.instance.getInventoryItemByID(material_id);
		// An id that Inventory cannot find clears Znaczek, so the check below skips the stripe.
		SetZnaczek(Inventory.instance.getInventoryItemByID(material_id), false);
		
		if(Znaczek == null)
			return;
		
		int skala_y = pozycja_y;
		// Version 0 saves store the stripe one index lower and count pasek_y from the other end:
		// with Height 16 and pasek_y 3, band 12 is used.
		if(save.version == 0)
		{
			skala_y--;
			PasteTexturePasek(skala_y, wzorek.Height - pasek_y -1);
		}
		else
		{
			PasteTexturePasek(skala_y, pasek_y);
		}
	}
	
	// robi puff i ustawia poszczegolne zmiennych
	private void PasteTexturePasek(int pos_y, int pasek_y)
	{	
		float BakeSizeY = 0;
		
		//odstep w jakim sa narysowane pasy
		float paskodstep = 1.0f / (wybrany_material.Height);	
		
		// BakeSizeY is pasek_y divided by Height: with Height 8 and pasek_y 2 it is 0.25, giving
		// an offset of 0.75 and a scale of -0.125, which is exactly one band.
		BakeSizeY += paskodstep * pasek_y;
		
		// Indices outside the 32 stripes are ignored, such as the -1 that a version 0 stripe at
		// position 0 produces.
		if(pos_y >= 0 && pos_y <= 31)
		{
			Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
			Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0.0f, 1.0f - BakeSizeY));
			Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -paskodstep));
			
		}
	}
	
	// funkcja odpowiedzialna za wzorki z browa
	// ustawia znaczek i istotne zmienne
	
	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
	{
		if(nowy_znaczek != null)
		{	
			// For ornaments only the id is stored in the save; the current pattern texture and
			// material stay as they were.
			if(nowy_znaczek.Kategoria!=ShopCategory.Ornaments)
			{
				wybrany_material = nowy_znaczek;
				
				Znaczek = (Texture2D)Resources.Load("_brushes/" + nowy_znaczek.TeksturaName);
				
				if(nowy_znaczek.Farba)
				{
					// Pixel data is copied only for paint materials.
					znaczek_data = Znaczek.GetPixels();
				}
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
	
	void OnApplicationQuit()
	{
		// wyczysc textury kolorow
		FillTexture(TeksturaKolorow, Color.white);
	}
	
	void FillTexture(Texture2D tex, Color col)
	{
		// One row of colour is built once and written to every row, then the texture is applied
		// without mipmaps.
		Color[] cols = new Color[tex.width];
		for(int x = 0; x != tex.width; x++)
			cols[x] = col;
		for(int y = 0; y != tex.height; y++)
			tex.SetPixels(0, y, tex.width, 1, cols);
		tex.Apply(false);
	}
}
