/*
 * Keeps the shop's buy button and money counter current. After an initial five frames and then
 * every second frame, the button shows only when an item is chosen and its price fits the player's
 * money, and the shown amount eases toward the real one. OpenShop hands both selectors to
 * Inventory before the categories are filled.
 */
using UnityEngine;

public class ShopPage : MonoBehaviour {
    public MenuSelector SelektorKategori;
    public MenuSelector SelektorItemsow;
    public GameObject BuyButton;
    public TextMesh Money;

    private string orginal_money_text;
    private int updater;
    private float kapucha;

    void Awake()
    {
        // The original text serves as the format template for the amount.
        orginal_money_text = Money.text;
        updater = 5;
    }

    void Start () 
    {
        kapucha = SaveGame.getKapucha();
    }
	
	void Update () 
    {
        updater--;
        if (updater <= 0)
        {
            updater = 2;
            MenuSelectorItem item = Inventory.instance.getItemToBuy();
            if (item == null)
                BuyButton.SetActiveRecursively(false);
            else
            {
                if ( item.getZnaczek().Cena <= SaveGame.getKapucha() )
                    BuyButton.SetActiveRecursively(true);
                else
                    BuyButton.SetActiveRecursively(false);
            }
                

            /*
             * transforming value text
             */
            kapucha = Mathf.Lerp(kapucha, SaveGame.getKapucha(), 0.2f);
            // Eases 20% per check and snaps once within 1: moving from 100 toward 200 shows 120,
            // then 136.
            if (Mathf.Abs(kapucha - SaveGame.getKapucha()) < 1f)
                kapucha = SaveGame.getKapucha();
            Money.text = string.Format(orginal_money_text, (int) kapucha);
        }

	}
    
    void OpenShop()
    {
        Inventory.instance.SetSelectors(SelektorKategori, SelektorItemsow);
        Inventory.instance.ShopFillCategorySelector();
    }
}
