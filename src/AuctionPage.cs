using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strona aukcji (SellPage): EnterAuction sprzedaje wybrany dzbanek z kolekcji za sumę cen jego
/// gliny, ornamentu i każdego innego wzorku, a potem planuje ostatni dzbanek kolekcji,
/// tak jak OrderPreview.SendOrder. Powrót guzikiem SellDone (GameMenu.HandleAuction).
/// </summary>
public class AuctionPage : MonoBehaviour
{
	// tekst jest formatem ceny, z {0}
	public TextMesh CenaText;
	
	string format_ceny;
	
	// GameMenu wysyła false; sprzedaż jest jedna, więc parametr nic nie zmienia
	void EnterAuction(bool tryb)
	{
		MenuSelectorItem wybrany = Inventory.instance.getCollectionItem();
		if(wybrany == null)
			return;
		
		if(format_ceny == null)
			format_ceny = CenaText.text;
		
		int id = wybrany.saveID;
		int cena = Wycena((DzbanekSave)SaveGame.GetObject("Dzban" + id, typeof(DzbanekSave)));
		CenaText.text = string.Format(format_ceny, cena);
		
		SaveGame.changeKapucha(cena);
		SaveGame.SoldDzbaneksNo++;
		
		SaveGame.instance.DeleteDzbanek(id);
		
		// SellDone wypełnia kolekcję od nowa, zaznacza zaplanowany dzbanek i podmienia go na kole
		if(SaveGame.instance.getSavedDzbaneksNo() > 0)
			SaveGame.instance.SheduleLoadCollectionDzban(SaveGame.instance.getLastCollectionID());
	}
	
	int Wycena(DzbanekSave dzban)
	{
		if(dzban == null)
			return 0;
		
		int cena = Cena(dzban.glinka_id) + Cena(dzban.ornament_id);
		List<int> wzorki = new List<int>();
		for(int i = 0; i != dzban.save_wzorkow.Length; i++)
		{
			int wzorek = dzban.save_wzorkow[i].material_id;
			if(wzorek != -1 && !wzorki.Contains(wzorek))
			{
				wzorki.Add(wzorek);
				cena += Cena(wzorek);
			}
		}
		return cena;
	}
	
	int Cena(int id)
	{
		Materialy m = Inventory.instance.getInventoryItemByID(id);
		return m != null ? m.Cena : 0;
	}
}
