// Stand-in for the in-app billing store (Store): no billing service answers here, so every purchase is
// refused and a restore finds nothing. A paid product is the pref under its product id (which StoreItem
// and Theme2 read); nothing here ever sets one.
using UnityEngine;

public class Store
{
	public static readonly Store instance = new Store();

	public void restoreCompletedTransactions()
	{
		Player.Print("Store: restore found no purchases");
	}

	public void BuyItem(string productId)
	{
		Player.Print("Store: " + productId + " not bought: billing is unavailable, nothing was paid");
	}
}
