using UnityEngine;

[System.Serializable]
public class WzorekCategory
{
	public ShopCategory Kategoria;
	public bool Specjalna = false; // czy reszta kategorii sie pokazuje przy wybraniu tej
	public Texture2D Icon;
	public string NazwaKategori;
	public Materialy[] Lista;
	
}	

public class Inventory : MonoBehaviour {
	public Materialy DefaultGlina;
	public WzorekCategory[] Kategorie;
	public MailBox mailbox;
	
	public static Inventory instance;
	
	// zmienne
	private MenuSelector ShopSelektorKategori;
	private MenuSelector ShopSelektorItemsow;
	private MenuSelectorItem item_for_buy;
	private MenuSelectorItem item_in_collection;
	public Email current_mail;

	
	void Awake () 
	{
		if (instance != null )
			Debug.Log ("Error:  Already an instance of a manager.  Should only be one", this);
		instance = this;	
		
		item_for_buy = null;
	}
	
	void Start()
	{
		UpdateCurrentMail();
		
		//copy category to each material
		for(int j = 0; j != Kategorie.Length; j++)
			for(int i = 0; i != Kategorie[j].Lista.Length; i++)
				Kategorie[j].Lista[i].Kategoria = Kategorie[j].Kategoria;
	}
	
	
	public void UpdateCurrentMail()
	{
		if(SaveGame.instance)
		{
			// Keeps the saved mail index within 0..count-1 so getCurrentMail stays in range.
			SaveGame.MaxMail = Mathf.Clamp ( SaveGame.MaxMail,
		                                0, 
		                                instance.mailbox.getMailsNo () -1);
			
			current_mail = instance.mailbox.getCurrentMail();
		}
	}
	
	public Materialy getInventoryItemByID(int id)
	{
		for(int j = 0; j != Kategorie.Length; j++)
			for(int i = 0; i != Kategorie[j].Lista.Length; i++)
				if(Kategorie[j].Lista[i].id == id)
					return Kategorie[j].Lista[i];
		return null;
	}
	
	public ShopCategory getWzorekFamilyByID(int id)
	{
		for(int j = 0; j != Kategorie.Length; j++)
			for(int i = 0; i != Kategorie[j].Lista.Length; i++)
				if(Kategorie[j].Lista[i].id == id)
					return Kategorie[j].Kategoria;
		// Unknown ids fall back to Farby, so callers cannot tell a miss from a real paint.
		return ShopCategory.Farby;
	}
	
	public void ShopFillCategorySelector()
	{
		if(SaveGame.instance.Demo)
		{
			for(int i = 0; i != SaveGame.instance.DemoKategorie.Length; i++)	
			{
				// DemoKategorie holds indices into Kategorie, not category enum values.
				int id = SaveGame.instance.DemoKategorie[i];
				// A category is listed only if it still has unlocked, unbought, priced items to
				// sell.
				if(Kategorie[id].Lista.Length > 0 &&
				   GetShopItemsNo(Kategorie[id].Lista) > 0) // weź te kategorie które mają sfery (nie sa puste)
				{
						ShopSelektorKategori.AddShopSelectorCategory( Kategorie[id].Icon, 
						                                         	Kategorie[id].Kategoria,
					    	                                     	Kategorie[id].NazwaKategori);
				}
			}
		}
		else
		{
			for(int i = 0; i != Kategorie.Length; i++)
			{
				//if the category has any materials, and if any of them are not bought
				if(Kategorie[i].Lista.Length > 0 &&
				   GetShopItemsNo(Kategorie[i].Lista) > 0) // weź te kategorie które mają sfery (nie sa puste)
				{
						ShopSelektorKategori.AddShopSelectorCategory( Kategorie[i].Icon, 
						                                         	Kategorie[i].Kategoria,
					    	                                     	Kategorie[i].NazwaKategori);
				}
			}
		}
	}
	
	public void PaintingFillCategorySelector()
	{
		if(ShopSelektorKategori)
		{
			//czyscimy selektor
			ShopSelektorKategori.ClearSelector();
			// The last entry of Kategorie is always added first and is excluded from the loop
			// below; it is treated as favourites, so it must stay at the end of the array.
			ShopSelektorKategori.AddSelectorCategory( Kategorie[Kategorie.Length-1].Kategoria,
					 	                             Kategorie[Kategorie.Length-1].NazwaKategori);
			
			for(int i = 0; i != Kategorie.Length-1; i++)
			{
				//jezeli odpowiednie kategorie maja predkosc wieksza niz 0 (czyli jest chociaz jedna kupiona odpowiedni sfera) i nie sa oznaczone specjalnie jako ukryta kategoria
				if( isMaterialTypeInInventory( Kategorie[i].Lista) &&
					!Kategorie[i].Specjalna)
				{
						ShopSelektorKategori.AddSelectorCategory( Kategorie[i].Kategoria, 
						                                         Kategorie[i].NazwaKategori);
						
				}		
			}
		}
	}
	
	public void FillWzorkiSelector()
	{
		if(ShopSelektorItemsow)
		{
			//czyscimy selektor
			ShopSelektorItemsow.ClearSelector();
			
			// 0 means nothing chosen yet, and basic patterns become the default.
			if(SaveGame.SelectedBrushCategory == 0)
				SaveGame.SelectedBrushCategory = (int)ShopCategory.WzorkiBasic;
			
			//znajdz nazwę aktualnie wybranej kategorii
			ShopCategory cat = (ShopCategory)SaveGame.SelectedBrushCategory;
			
			//po pierwsze dodajemy ulubione, czyli ostatnia kategorie
			FillSelector( Kategorie[Kategorie.Length-1].Lista);
			
			for(int i = 0; i < Kategorie.Length-1; i++)
			{
				//jezeli nazwa kategorii z wyboru sie zgadza to naleze ja nalezy dodac do
				//selektora itemów
				if( (Kategorie[i].Kategoria == cat) ||  (cat == ShopCategory.All && !Kategorie[i].Specjalna) )
				{
					FillSelector(Kategorie[i].Lista);
				}
				
			}
		}
	}
	public void FillColorsSelector()
	{
		if(ShopSelektorKategori)
		{
			//czyscimy selektor kategorii i dodajemy dummy podkategorie
			ShopSelektorKategori.ClearSelector();
			// Dummy is a label only; the category row cannot be clicked here.
			ShopSelektorKategori.AddSelectorCategory( ShopCategory.Dummy, "ID_GUI_COLORS");
		}
		
		if(ShopSelektorItemsow)
		{
			//czyscimy selektor itemow
			ShopSelektorItemsow.ClearSelector();
			
			//chcemy png'i zawarte w kategorii farby
			ShopCategory cat = ShopCategory.Farby;
			
			for(int i = 0; i != Kategorie.Length; i++)
			{
				//jezeli nazwa kategorii z wyboru sie zgadza to ja nalezy dodac do
				//selektora itemów
				if(Kategorie[i].Kategoria == cat)
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
	}
	
	public void FillOrnamentsSelector()
	{
		if(ShopSelektorKategori)
		{
			//czyscimy selektor kategorii i dodajemy dummy podkategorie
			ShopSelektorKategori.ClearSelector();
			ShopSelektorKategori.AddSelectorCategory( ShopCategory.Dummy, "ID_GUI_ORNAM_2"); // kategoria dummy -- nie klikalna, sluzy tylko jako etykietka
		}
		
		if(ShopSelektorItemsow)
		{
			//czyscimy selektor itemow
			ShopSelektorItemsow.ClearSelector();
			
			//chcemy dekoracje zawarte w kategorii ornamenty
			ShopCategory cat = ShopCategory.Ornaments;
			
			for(int i = 0; i != Kategorie.Length; i++)
			{
				//jezeli nazwa kategorii z wyboru sie zgadza to ja nalezy dodac do
				//selektora itemów
				if(Kategorie[i].Kategoria == cat)
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
	}
	
	public void FillGlinkiSelector()
	{
		if(ShopSelektorKategori)
		{
			//czyscimy selektor kategorii i dodajemy dummy podkategorie
			ShopSelektorKategori.ClearSelector();
			ShopSelektorKategori.AddSelectorCategory( ShopCategory.Dummy, "ID_GUI_MATERIALS_2"); // kategoria dummy -- nie klikalna, sluzy tylko jako etykietka
		}
		
		if(ShopSelektorItemsow)
		{
			//czyscimy selektor itemow
			ShopSelektorItemsow.ClearSelector();
			
			//chcemy wzorki zawarte w kategorii glinki
			ShopCategory cat = ShopCategory.Glinki;
			
			for(int i = 0; i != Kategorie.Length; i++)
			{
				//jezeli nazwa kategorii z wyboru sie zgadza to ja nalezy dodac do
				//selektora itemów
				if(Kategorie[i].Kategoria == cat)
				{
					FillSelector(Kategorie[i].Lista);
				}
			}
		}
	}
	
	/// <summary>
	/// Counts items still for sale: unlocked, not bought (pref "ItemKupiony"+id is 0) and priced
	/// above zero. Free items are never counted.
	/// </summary>
	private int GetShopItemsNo(Materialy[] mats)
	{
		int number =0;
		for(int i = 0; i != mats.Length; i++)
		{
			Materialy mat = mats[i];
			if( mats[i].isUnlocked() && //if the material is unlocked
			    PlayerPrefs.GetInt("ItemKupiony" + mat.id.ToString(), 0) == 0 && //and is not bought
				mat.Cena > 0) //and if it's not free
				number++;
		}
		return number;
	}
	
	private void FillSelector(Materialy[] mats)
	{
		//dodajemy pozycje poprzez funkcje AddSelectorItem ktora wymaga tekstury i sciazki

			for(int i = 0; i != mats.Length; i++)
			{
				Materialy mat = mats[i];
				// Free items count as owned without a purchase record and are marked Kupiony here.
				if( PlayerPrefs.GetInt("ItemKupiony" + mat.id.ToString(), 0) == 1  ||  mat.Cena == 0 )
				{
					mat.Kupiony = true;
					ShopSelektorItemsow.AddSelectorItem( mat );
				}
			}
	}
	
	private bool isMaterialTypeInInventory(Materialy[] mats)
	{
		for(int i = 0; i != mats.Length; i++)
		{
			Materialy mat = mats[i];
			if( PlayerPrefs.GetInt("ItemKupiony" + mat.id.ToString(), 0) == 1  ||  mat.Cena == 0 )
				return true;
		}
		return false;
	}
	
	public void SelectCategory(MenuSelectorItem button)
	{		
		Materialy[] b = null;
		
		// Switching category drops any pending purchase.
		item_for_buy = null;	
		
		for(int i = 0; i != Kategorie.Length; i++)
		{
			// If several entries share the category, the last one found wins.
			if(Kategorie[i].Kategoria == button.Category)
			{
				b = Kategorie[i].Lista;
			}
		}
		
		//jezeli nasza kategoria nie jest pusta
		if(b != null)
		{	
			//czyscimy selektor
			ShopSelektorItemsow.ClearSelector();
			for(int i = 0; i != b.Length; i++)
			{
				if( b[i].isUnlocked() && 
				    PlayerPrefs.GetInt("ItemKupiony" + b[i].id.ToString(), 0) == 0 && 
					b[i].Cena > 0)
				{
					ShopSelektorItemsow.AddShopSelectorItem( b[i] );
				}
			}
		}
	}
	
	public void SetSelectors(MenuSelector selektor_kategori, MenuSelector selektor_itemsow)
	{
		ShopSelektorKategori = selektor_kategori;
		ShopSelektorItemsow = selektor_itemsow;
	}
	
	public void SetItemToBuy(MenuSelectorItem buyme)
	{
		item_for_buy = buyme;
	}
	
	public MenuSelectorItem getItemToBuy()
	{
		return item_for_buy;
	}
	
	public void SetCollectionItem(MenuSelectorItem buyme)
	{
		item_in_collection = buyme;
	}
	
	public MenuSelectorItem getCollectionItem()
	{
		return item_in_collection;
	}
	
	public void BuySelectedItem()
	{
		//odblokuj item
		item_for_buy.Sold();
		
		//zwieksz licznik posiadanych wzorków o +1
		if(item_for_buy.material.Kategoria == ShopCategory.Farby)
			SaveGame.FarbyNo++;
		else if(item_for_buy.material.Kategoria == ShopCategory.Ornaments)
			SaveGame.OrnamentsNo++;
		else
			SaveGame.WzorkiNo++;
	
		//check if a whole category has been unlocked	
		 
		int objects_in_selector = 0;
		// Sold slots appear as null entries in the selector; the pending item itself is still
		// present.
		for(int i = 0; i < Inventory.instance.ShopSelektorItemsow.itemsy_selectora.Count; i++)
			if (null == Inventory.instance.ShopSelektorItemsow.itemsy_selectora[i])
				objects_in_selector++;

		// The category is complete when every slot except the one being bought is null, e.g. 5
		// slots with 4 nulls. Demo play never submits achievements.
		if(Inventory.instance.ShopSelektorItemsow.itemsy_selectora.Count == (objects_in_selector+1)  && SaveGame.instance.Demo == false)
		{
			switch(item_for_buy.material.Kategoria)
			{
			case ShopCategory.Farby:
				GameCenterObject.instance.SubmitAchievement("LCP_E04");
				break;
			case ShopCategory.WzorkiBasic:
				GameCenterObject.instance.SubmitAchievement("LCP_E05");
				break;
			case ShopCategory.WzorkiAfrican:
				GameCenterObject.instance.SubmitAchievement("LCP_E06");
				break;
			case ShopCategory.WzorkiAztec:
				GameCenterObject.instance.SubmitAchievement("LCP_E07");
				break;
			case ShopCategory.WzorkiCeltic:
				GameCenterObject.instance.SubmitAchievement("LCP_E08");
				break;
			case ShopCategory.WzorkiChinese:
				GameCenterObject.instance.SubmitAchievement("LCP_E09");
				break;
			case ShopCategory.WzorkiEgyptian:
				GameCenterObject.instance.SubmitAchievement("LCP_E10");
				break;
			case ShopCategory.WzorkiGreek:
				GameCenterObject.instance.SubmitAchievement("LCP_E11");
				break;
			case ShopCategory.WzorkiJapanese:
				GameCenterObject.instance.SubmitAchievement("LCP_E12");
				break;
			case ShopCategory.WzorkiKids:
				GameCenterObject.instance.SubmitAchievement("LCP_E13");
				break;
			case ShopCategory.WzorkiNativeAmerican:
				GameCenterObject.instance.SubmitAchievement("LCP_E14");
				break;
			case ShopCategory.WzorkiNeanderthal:
				GameCenterObject.instance.SubmitAchievement("LCP_E15");
				break;
			case ShopCategory.WzorkiPolish:
				GameCenterObject.instance.SubmitAchievement("LCP_M01");
				break;
			case ShopCategory.WzorkiHindi:
				GameCenterObject.instance.SubmitAchievement("LCP_M02");
				break;
			case ShopCategory.WzorkiIslamic:
				GameCenterObject.instance.SubmitAchievement("LCP_M03");
				break;
			case ShopCategory.Ornaments:
				GameCenterObject.instance.SubmitAchievement("LCP_M04");
				break;
			case ShopCategory.Glinki:
				GameCenterObject.instance.SubmitAchievement("LCP_M05");
				break;
			}
			
		}
		
		item_for_buy = null;
	}
	
	public int getMailNo()
	{
		return instance.mailbox.getMailsNo();	
	}
	
	public Email getMail(int index)
	{
		index = Mathf.Clamp(index, 0, getMailNo()-1);
		return instance.mailbox.getMail(index);
	}
	
	[ContextMenu ("Insert")]
	public void Insert()
	{
		// Shifts entries up one place from index 1, dropping the last and leaving indices 1 and 2
		// holding the same category.
		for(int i = Kategorie.Length -1 ; i > 1; i--)
		{
			Kategorie[i] = Kategorie[i-1];
		}
	}
}
