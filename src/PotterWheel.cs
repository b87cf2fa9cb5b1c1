using UnityEngine;

/// <summary>
/// Koło garncarskie: kręci się z prędkością ustawianą przez Picker razy Mnoznik z WheelControl
/// i podmienia dzbanek na kole chwilę po PodmienDzbanekKolekcja; dzbanek z kolekcji jest od razu
/// oceniany względem zamówienia (gwiazdki OrderPreview).
/// </summary>
public class PotterWheel : MonoBehaviour
{
	public static PotterWheel instance;
	
	[HideInInspector]
	public float Mnoznik = 1.0f;
	
	float predkosc_obrotu = 1.0f;
	float czas_podmiany = -1;
	
	void Awake()
	{
		if(instance != null)
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		instance = this;
	}
	
	void Update()
	{
		transform.Rotate(0, predkosc_obrotu * Mnoznik, 0);
		
		// czekamy w Update, więc gdy koło jest ukryte, podmiana idzie po jego pokazaniu
		if(czas_podmiany >= 0 && Time.time >= czas_podmiany)
		{
			czas_podmiany = -1;
			Podmien();
		}
	}
	
	public void setPredkoscObrotu(float predkosc)
	{
		predkosc_obrotu = predkosc;
	}
	
	public void PodmienDzbanekKolekcja()
	{
		// chwila później: wołający planuje dzbanek w SaveGame dopiero po tym wywołaniu
		czas_podmiany = Time.time + 0.1f;
	}
	
	void Podmien()
	{
		int id = SaveGame.instance.getSheduledDzban();
		if(id != -1)
		{
			Picker.instance.Load("Dzban" + id);
			OrderPreview.instance.UpdatePodobienswo();
		}
		else if(PlayerPrefs.HasKey("TempDzban"))
		{
			Picker.instance.Load("TempDzban");
		}
		else
		{
			// nowy dzbanek jak w Picker.Start: domyślna glina, gładki kształt (ornament 1000), bez historii
			Picker.instance.wybrana_glina = Inventory.instance.DefaultGlina;
			Picker.instance.Reset(true);
			Picker.instance.SetGlinka(Inventory.instance.DefaultGlina);
			Picker.instance.SetMesh(null);
			Picker.instance.getSave().ornament_id = 1000;
			Picker.instance.getSave().historia_farby.Clear();
		}
	}
	
	public void PodmienDzbanekOrnament()
	{
		Picker.instance.ChangeMesh();
	}
}
