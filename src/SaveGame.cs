using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Postep gry, kasa i kolekcja dzbankow; wszystko lezy w PlayerPrefs. Dzbanek kolekcji to XML
/// pod kluczem "Dzban"+id, jego zdjecie to Dzban<id>.png w GetMasterPath().
/// </summary>
public class SaveGame : MonoBehaviour
{
	public bool Demo;
	public int DemoIleSlotowKolekcji;
	public int[] DemoKategorie;
	
	public static SaveGame instance;
	
	// dzbanek do postawienia na kole przy najblizszej podmianie, -1 = dzbanek w trakcie robienia
	private int sheduled_dzban = -1;
	
	void Awake()
	{
		if(instance != null)
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		instance = this;
	}
	
	#region liczniki
	public static int MaxMail { get { return PlayerPrefs.GetInt("MaxMail", 0); } set { PlayerPrefs.SetInt("MaxMail", value); } }
	public static int ReadedMail { get { return PlayerPrefs.GetInt("ReadedMail", 0); } set { PlayerPrefs.SetInt("ReadedMail", value); } }
	public static int FirstEmail { get { return PlayerPrefs.GetInt("FirstEmail", 0); } set { PlayerPrefs.SetInt("FirstEmail", value); } }
	public static int ReplyEmail { get { return PlayerPrefs.GetInt("ReplyEmail", 0); } set { PlayerPrefs.SetInt("ReplyEmail", value); } }
	public static int isMailReplied { get { return PlayerPrefs.GetInt("isMailReplied", 0); } set { PlayerPrefs.SetInt("isMailReplied", value); } }
	public static int TutorialState { get { return PlayerPrefs.GetInt("TutorialState", 0); } set { PlayerPrefs.SetInt("TutorialState", value); } }
	public static int SelectedBrushCategory { get { return PlayerPrefs.GetInt("SelectedBrushCategory", 0); } set { PlayerPrefs.SetInt("SelectedBrushCategory", value); } }
	public static int SentDzbaneksNo { get { return PlayerPrefs.GetInt("SentDzbaneksNo", 0); } set { PlayerPrefs.SetInt("SentDzbaneksNo", value); } }
	public static int SoldDzbaneksNo { get { return PlayerPrefs.GetInt("SoldDzbaneksNo", 0); } set { PlayerPrefs.SetInt("SoldDzbaneksNo", value); } }
	public static int TotalDzbaneksNo { get { return PlayerPrefs.GetInt("TotalDzbaneksNo", 0); } set { PlayerPrefs.SetInt("TotalDzbaneksNo", value); } }
	public static int PublishedDzbaneksNo { get { return PlayerPrefs.GetInt("PublishedDzbaneksNo", 0); } set { PlayerPrefs.SetInt("PublishedDzbaneksNo", value); } }
	public static int FarbyNo { get { return PlayerPrefs.GetInt("FarbyNo", 0); } set { PlayerPrefs.SetInt("FarbyNo", value); } }
	public static int WzorkiNo { get { return PlayerPrefs.GetInt("WzorkiNo", 0); } set { PlayerPrefs.SetInt("WzorkiNo", value); } }
	public static int OrnamentsNo { get { return PlayerPrefs.GetInt("OrnamentsNo", 0); } set { PlayerPrefs.SetInt("OrnamentsNo", value); } }
	#endregion
	
	public static int getKapucha()
	{
		return PlayerPrefs.GetInt("Kapucha", 0);
	}
	
	public static void changeKapucha(int ile)
	{
		PlayerPrefs.SetInt("Kapucha", getKapucha() + ile);
	}
	
	// 0 = nic, 1 = modelowanie, 2 = wypalony (malowanie)
	public static int getCreateState()
	{
		return PlayerPrefs.GetInt("CreateState", 0);
	}
	
	public static void setCreateState(int state)
	{
		PlayerPrefs.SetInt("CreateState", state);
	}
	
	public static int IsAllItems()
	{
		return PlayerPrefs.GetInt("AllItems", 0);
	}
	
	#region XML
	public static object GetObject(string key, System.Type type)
	{
		string data = PlayerPrefs.GetString(key, "");
		if(data == null || data == "")
			return null;
		
		XmlSerializer xs = new XmlSerializer(type);
		using(StringReader sr = new StringReader(data))
			return xs.Deserialize(sr);
	}
	
	public static void SetObject(string key, object obj)
	{
		// UTF-8 bez BOM, bo tekst idzie tez na serwer galerii jako plik .xml
		UTF8Encoding kodowanie = new UTF8Encoding(false);
		MemoryStream ms = new MemoryStream();
		XmlTextWriter xw = new XmlTextWriter(ms, kodowanie);
		new XmlSerializer(obj.GetType()).Serialize(xw, obj);
		PlayerPrefs.SetString(key, kodowanie.GetString(ms.ToArray()));
	}
	#endregion
	
	#region kolekcja
	public static int getSaveID()
	{
		return PlayerPrefs.GetInt("SaveID", 0);
	}
	
	static bool isInCollection(int id)
	{
		return id >= 0 && PlayerPrefs.HasKey("Dzban" + id.ToString());
	}
	
	/// <summary>
	/// Zapisuje dzbanek z kola do kolekcji pod kolejnym id i konczy dzbanek w trakcie robienia.
	/// </summary>
	public void SaveDzbanek()
	{
		Picker.instance.Save(); // wysokosc, skale i farby do zapisu
		DzbanekSave save = Picker.instance.getSave();
		int id = getSaveID();
		
		if(Picker.instance.wybrana_glina)
			save.glinka_id = Picker.instance.wybrana_glina.id;
		save.save_id = id;
		save.guid_name = System.Guid.NewGuid().ToString();
		// gotowy dzbanek nie ma juz czego cofac: bez historii zapis jest maly (idzie tez do galerii)
		save.historia_farby.Clear();
		save.historia_wzorkow.Clear();
		SetObject("Dzban" + id.ToString(), save);
		
		PlayerPrefs.SetInt("SaveID", id + 1);
		setLastEditedSaveID(id);
		
		setCreateState(0);
		PlayerPrefs.DeleteKey("TempDzban");
	}
	
	public int getSavedDzbaneksNo()
	{
		int ile = 0;
		for(int i = 0; i != getSaveID(); i++)
			if(isInCollection(i))
				ile++;
		return ile;
	}
	
	public void DeleteDzbanek(int id)
	{
		PlayerPrefs.DeleteKey("Dzban" + id.ToString());
		
		string zdjecie = GetMasterPath() + "Dzban" + id.ToString() + ".png";
		if(File.Exists(zdjecie))
			File.Delete(zdjecie);
		
		if(sheduled_dzban == id)
			sheduled_dzban = -1;
	}
	
	public static void setLastEditedSaveID(int id)
	{
		PlayerPrefs.SetInt("LastEditedSaveID", id);
	}
	
	/// <summary>
	/// Ostatnio wybrany dzbanek, jesli jest jeszcze w kolekcji, inaczej najnowszy (-1 gdy pusta).
	/// </summary>
	public int getLastCollectionID()
	{
		int id = PlayerPrefs.GetInt("LastEditedSaveID", -1);
		if(isInCollection(id))
			return id;
		
		for(id = getSaveID() - 1; id >= 0; id--)
			if(isInCollection(id))
				return id;
		return -1;
	}
	
	public void FillCollectionSelector(MenuSelector selektor)
	{
		selektor.ClearSelector();
		for(int i = 0; i != getSaveID(); i++)
			if(isInCollection(i))
				selektor.AddCollectionItem(i);
	}
	
	/// <summary>
	/// Dzbanek kolekcji staje sie tez dzbankiem galerii, zeby Gallery fotografowala wybrany.
	/// </summary>
	public void SheduleLoadCollectionDzban(int id)
	{
		sheduled_dzban = id;
		
		if(isInCollection(id))
		{
			PlayerPrefs.SetString("Gallery Dzban", PlayerPrefs.GetString("Dzban" + id.ToString()));
			PlayerPrefs.SetInt("Gallery Dzban ID", id);
		}
	}
	
	public int getSheduledDzban()
	{
		return sheduled_dzban;
	}
	#endregion
	
	#region zdjecia
	public static string GetMasterPath()
	{
		return Application.persistentDataPath + "/";
	}
	
	public static Texture2D GetExternalPNG(string name)
	{
		Texture2D tekstura = new Texture2D(256, 256, TextureFormat.ARGB32, false);
		string sciezka = GetMasterPath() + name + ".png";
		
		if(File.Exists(sciezka))
			tekstura.LoadImage(File.ReadAllBytes(sciezka));
		return tekstura;
	}
	#endregion
	
	/// <summary>
	/// Maluje wczytany dzbanek na kole: 32 farby do tekstury kolorow (kazda na dwa rzedy po osiem
	/// kolumn, jak w LoaderGalerii) i wzorki na paskach.
	/// </summary>
	public void loadHistory(DzbanekSave save)
	{
		Texture2D tekstura = Picker.instance.TeksturaKolorow;
		
		for(int i = 0; i != 32; i++)
		{
			for(int x = 0; x != 8; x++)
			{
				tekstura.SetPixel(x, i*2, save.save_farby[i]);
				tekstura.SetPixel(x, i*2+1, save.save_farby[i]);
			}
		}
		tekstura.Apply();
		
		for(int i = 0; i != 32; i++)
		{
			if(save.save_wzorkow[i].material_id != -1)
				Picker.instance.MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
		}
	}
}
