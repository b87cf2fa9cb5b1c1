/*
 * Drives the shop page. Every few frames it shows the buy button only when an item is chosen and
 * its price is within the saved money. It also eases the money label toward the saved amount.
 * OpenShop hands the page's two selectors to the inventory and has it fill the categories.
 */
using UnityEngine;

public class ControlTouchPage : MonoBehaviour {
	
	
	
	public MenuSelector SelektorKategori;
	
	public MenuSelector SelektorItemsow;
	
	public GameObject BuyButton;
	
	public TextMesh Money;
	private string orginal_money_text;
	
	private int updater;
	
	private float kapucha;

	
	void Awake(){

		
		orginal_money_text = Money.text;
		// The first check runs after five frames, and later checks run every two frames.
		updater = 5; //updater uda nam się optymalizować z wykonywaniem sprawdzan
		

	}
	
	// Use this for initialization
	void Start () { 

        kapucha = SaveGame.getKapucha();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		updater--;

		if (updater <= 0) {
			updater = 2;
			MenuSelectorItem choice = Inventory.instance.getItemToBuy();
			if (choice == null) {
				BuyButton.SetActiveRecursively(false);
			} else {
				if (choice.getZnaczek().Cena > SaveGame.getKapucha()) {
					BuyButton.SetActiveRecursively(false);
				} else {
					BuyButton.SetActiveRecursively(true);
				}
			}

            // Moves 20% of the way per check and snaps to the real value once within 1, so the
            // label settles on the exact amount.
            kapucha = Mathf.Lerp(kapucha, SaveGame.getKapucha(), 0.2f);
            if (Mathf.Abs(kapucha - SaveGame.getKapucha()) < 1)
                kapucha = SaveGame.getKapucha();

            // The label's starting text is used as the format string, with the money as item {0}.
            Money.text = string.Format(orginal_money_text, (int)(kapucha));
		}
		
	}
	
	void OpenShop(){
		Inventory.instance.SetSelectors(SelektorKategori,SelektorItemsow);
		
		Inventory.instance.ShopFillCategorySelector();
	}
	
}
