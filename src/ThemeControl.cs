using UnityEngine;

/// <summary>
/// Tematy sceny (Themes): gdy ściemnienie GameMenu ("Fade In") zakryje ekran, pokazuje obiekty
/// wybranego tematu, chowa pozostałe i w razie potrzeby podmienia dzbanek na kole.
/// </summary>
public class ThemeControl : MonoBehaviour
{
	public static ThemeControl instance;
	
	// po jednym obiekcie na każdą wartość Themes (indeks = wartość), NIC nie ma swojego
	public GameObject[] Tematy;
	
	Themes nowy_temat = Themes.NIC;
	bool podmien_dzbanek;
	
	void Awake()
	{
		if(instance != null)
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		instance = this;
	}
	
	public void SwithTheme(Themes temat, bool podmien)
	{
		if(temat != Themes.NIC)
			nowy_temat = temat;
		podmien_dzbanek |= podmien;
	}
	
	public void PodmienDzbanek()
	{
		PotterWheel.instance.PodmienDzbanekKolekcja();
	}
	
	void Update()
	{
		// SwithTo włącza "Fade In" zaraz po SwithTheme, więc czekamy aż się skończy
		if((nowy_temat == Themes.NIC && !podmien_dzbanek) || GameMenu.instance.animation.IsPlaying("Fade In"))
			return;
		
		if(nowy_temat != Themes.NIC)
		{
			for(int i = 0; i != Tematy.Length; i++)
			{
				if(Tematy[i])
					Tematy[i].SetActiveRecursively(i == (int)nowy_temat);
			}
			
			// wypalony wygląd z bumpem wylosowanym przez Picker.LosujBumpa
			if(nowy_temat == Themes.Wypalanie)
				Picker.instance.Wypal(true);
		}
		nowy_temat = Themes.NIC;
		
		if(podmien_dzbanek)
		{
			podmien_dzbanek = false;
			PodmienDzbanek();
		}
	}
}
