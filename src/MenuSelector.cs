/*
 * Runs a horizontally scrolling strip of items parented under ItemsFolder. The Add methods
 * instantiate ItemPrefab and place each new item after the previous ones by their summed world
 * width. LateUpdate eases selector_x toward selector_x_target and positions the folder, and once
 * activated it turns drags into scrolling and short taps into selections. Each selection is
 * dispatched by ButtonMode to Picker, Inventory, PotterWheel or SaveGame. Menu transition messages
 * drive the rest: onWlotStart slides the strip in, onWlotEnd enables input, onWylot disables it
 * and onWylotEnd clears everything.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selektor wzorkow itp.
/// </summary>
public class MenuSelector : MonoBehaviour
{
	public GameObject ItemsFolder;
	public GameObject ItemPrefab;
	
	/// <summary>
	/// Fraction of the remaining gap covered per frame by the scroll easing. At 0.2, selector_x
	/// closes 20% of the distance to its target each frame, so the speed depends on frame rate.
	/// </summary>
	public float Czulosc;
	
	/// <summary>
	/// World-space width of the first item added, kept while it is above 0. LateUpdate converts it
	/// to local units to offset the strip by half an item.
	/// </summary>
	private float firstItemWidth;
	/// <summary>
	/// World-space sum of all item widths, kept in step by each Add method. totalItemsWidthLoc is
	/// the same length in ItemsFolder's local units, recomputed every frame.
	/// </summary>
	private float totalItemsWidth;
	private float totalItemsWidthLoc;
	/// <summary>
	/// Visible width used for clamping and centring. A value at or below 0.01 makes LateUpdate
	/// measure it again from the GUI camera, and an aspect change resets it to 0.
	/// </summary>
	private float panelWidth;
	private int items_no;
	private float selector_x;
	/// <summary>
	/// Scroll goal in ItemsFolder's local x. Drags add to it, OgraniczSlidera clamps it, and the
	/// menu transitions set it.
	/// </summary>
	public float selector_x_target;
	private float orginal_x;
	private float orginal_z;
	private Vector3 selector_position;
	
	/// <summary>
	/// Every spawned item's GameObject, in strip order. ClearSelector destroys them.
	/// </summary>
	public List<GameObject> itemsy_selectora;
	
	private bool grabbed;
	private bool activated;
	private Vector3 grab_point;	
	private Vector3 grab_start_point;
	
	/// <summary>
	/// prev_selection tracks the chosen shop or collection item, and prev_category_selection tracks
	/// the chosen material or category. Each is unselected when another takes its place.
	/// </summary>
	private MenuSelectorItem prev_selection;
	private MenuSelectorItem prev_category_selection;
	
	public bool PamietajSelekcje;	
	/// <summary>
	/// Scroll position restored by onWlotStart when PamietajSelekcje is set. onWylot and
	/// SelectCollectionItem write it.
	/// </summary>
	private float selected_memory_pos;

	/// <summary>
	/// Textures loaded by AddCollectionItem, which ClearSelector destroys explicitly.
	/// </summary>
	private List<Texture2D> textury_do_wywalenia;
	private bool jobDone;

	/// <summary>
	/// While true, selector_x is held in place. It is set for 0.5 s after onWlotStart.
	/// </summary>
	private bool delay_block;

	double currentAspect;
	
	void Awake ()
	{
    	// Zeroing here keeps the folder's local y at 0 from then on, because only x and z are
    	// written later.
    	selector_position = Vector3.zero;
    }
	
	void Start()
	{
		currentAspect = Platform.PickedAspect;

		firstItemWidth = 0;
		totalItemsWidth = 0;
		totalItemsWidthLoc = 0;
		panelWidth = 0;
		textury_do_wywalenia = new List<Texture2D> ();
		itemsy_selectora = new List<GameObject>();
    	selector_position = Vector3.zero;
       	// The folder's starting local x and z are the base that every scroll offset is added to.
       	orginal_x = ItemsFolder.transform.localPosition.x;
		orginal_z = ItemsFolder.transform.localPosition.z;
		grabbed = false;
		prev_selection = null;
		activated = false;
		selected_memory_pos = 0;
	}
	
	void LateUpdate()
	{
		// An aspect change clears panelWidth so the width is measured again below.
		if(Platform.PickedAspect != currentAspect)
		{
			currentAspect = Platform.PickedAspect;
			panelWidth = 0;
		}
		
		//pozycja pierwszego elementu na ekranie
		Vector3 first_item_pos = ItemsFolder.transform.InverseTransformPoint(new Vector3 (0, 0, 0));
		// Converting two world points and subtracting turns firstItemWidth into ItemsFolder's
		// local units, which accounts for its scale. With a folder scale of 2, a world width of 1
		// becomes 0.5.
		Vector3 second_item_pos = ItemsFolder.transform.InverseTransformPoint(new Vector3 (firstItemWidth, 0, 0));
		float diff = second_item_pos.x - first_item_pos.x;			
		
		//ustalenie dlugosci panelu / dlugosci calkowitej wszystkich elementow		
		first_item_pos = ItemsFolder.transform.InverseTransformPoint(new Vector3 (0, 0, 0));
		second_item_pos = ItemsFolder.transform.InverseTransformPoint(new Vector3 (totalItemsWidth, 0, 0));
		totalItemsWidthLoc = second_item_pos.x - first_item_pos.x;			
		if (panelWidth <= 0.01f)
		{
			// The first two planes are the left and right frustum planes. -normal*distance is each
			// plane's point nearest the world origin, and 95% of the distance between them is used
			// as the panel width.
			Plane[] planes = GeometryUtility.CalculateFrustumPlanes (GameMenu.instance.GUICamera);
			Vector3 p1 = -planes[0].normal * planes[0].distance;
			Vector3 p2 = -planes[1].normal * planes[1].distance;
			panelWidth = Vector3.Distance(p1, p2)*0.95f;
		}
		//Ustaw pozycje slidera
		if (!delay_block)
		{
			selector_x = Mathf.Lerp (selector_x, selector_x_target, Czulosc);
		}

    	// Offsets the strip so that at target 0 the first item sits half an item in from the
    	// panel's left edge. For example, with orginal_x 0, selector_x 0, panelWidth 10 and diff
    	// 2, x = -5 + 1 = -4.
    	selector_position.x = orginal_x + selector_x - panelWidth/2 + diff/2;
		selector_position.z = orginal_z;
    	ItemsFolder.transform.localPosition = selector_position;
		
		// Positioning still runs while inactive, so slide-in animations play, but input is
		// ignored.
		if (!activated)
		{
			return;
		}
		
		//sprawdz przycisk
		RaycastHit hit;
		Vector3 screenPosition = Input.mousePosition;
		// A drag can only start on this strip's own collider, hit through the second camera in
		// Camera.allCameras.
		if (Input.GetMouseButtonDown(0) && 
			this.collider.Raycast(Camera.allCameras[1].ScreenPointToRay(screenPosition), out hit, Mathf.Infinity)) 
		{
			grabbed = true;
			grab_point = hit.point;
			grab_start_point = hit.point;
		}
		
		if (Input.GetMouseButtonUp(0))
		{		
			// A tap counts only if the press began on the strip and the release lands on it within
			// 0.1 units of that point, so drags do not select; the item is then hit on layer 11.
			if (grabbed && this.collider.Raycast(Camera.allCameras[1].ScreenPointToRay(screenPosition), out hit, Mathf.Infinity) && 
				Vector3.Distance (grab_start_point, hit.point) < 0.1f &&				
            	Physics.Raycast(Camera.allCameras[1].ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, 1 << 11)) 
			{
				MenuSelectorItem itemselectora = (MenuSelectorItem) hit.transform.gameObject.GetComponent(typeof(MenuSelectorItem));					
				
				// ButtonMode holds a single value, so at most one of the branches below runs for a
				// tap.
				if (itemselectora.ButtonMode == SelectorButtonMode.SelectMaterial)
				{
					if (prev_category_selection != null)
					{
						prev_category_selection.Unselect();
					}
					itemselectora.Select();		
					prev_category_selection = itemselectora;
					
					Picker.instance.onSelectorButton(itemselectora.getZnaczek());
				}
				
				if (itemselectora.ButtonMode == SelectorButtonMode.SelectShopCategory)
				{
					if (prev_category_selection != null)
					{
						prev_category_selection.Unselect();
					}
					itemselectora.Select();		
					prev_category_selection = itemselectora;
					Inventory.instance.SelectCategory (itemselectora);
				}
				
				// A shop item priced above the player's money ignores the tap.
				if (itemselectora.ButtonMode == SelectorButtonMode.SelectShopItem  && itemselectora.getZnaczek().Cena <= SaveGame.getKapucha())
				{
					if (prev_selection != null)
					{
						prev_selection.Unselect();
					}
					itemselectora.Select();
					prev_selection = itemselectora;
					Inventory.instance.SetItemToBuy (itemselectora);
                }
				
				// Tapping the collection item that is already selected does nothing. Otherwise
				// input is switched off for 1 s through Reactivate while the chosen item loads.
				if (itemselectora.ButtonMode == SelectorButtonMode.CollectionItem && itemselectora != getSelection())
				{					
					SelectCollectionItem (itemselectora);
					PotterWheel.instance.PodmienDzbanekKolekcja();
					SaveGame.instance.SheduleLoadCollectionDzban(itemselectora.saveID);
					SaveGame.setLastEditedSaveID(itemselectora.saveID);
					
					activated = false;
					Invoke("Reactivate", 1.0f);
				}
				
				// A Dummy category still takes the highlight but leaves SelectedBrushCategory and
				// the brush list unchanged.
				if (itemselectora.ButtonMode == SelectorButtonMode.SelectMaterialCategory && itemselectora != prev_category_selection)
				{
					if (prev_category_selection != null)
					{
						prev_category_selection.Unselect();
					}
					itemselectora.Select();		
					prev_category_selection = itemselectora;
					if (itemselectora.Category != ShopCategory.Dummy)
					{
						SaveGame.SelectedBrushCategory = (int)itemselectora.Category;
						Inventory.instance.FillWzorkiSelector();
					}
				}
            }
			// Any release ends the grab, whether or not a selection happened.
			grabbed = false;
		}
		
		// Clamping runs only while the button is up, so a drag can overshoot the ends and eases
		// back after release.
		if (!Input.GetMouseButton(0))
		{
			OgraniczSlidera ();
		}
		
		if (Input.GetMouseButton(0) && grabbed &&
			this.collider.Raycast(Camera.allCameras[1].ScreenPointToRay(screenPosition), out hit, Mathf.Infinity)) 
		{						
			// The change in the hit point's x since the last frame is added to the target, then
			// the grab point moves on, so the strip follows the finger.
			selector_x_target = selector_x_target + (hit.point.x - grab_point.x);
			grab_point = hit.point;
		}
	}

	/// <summary>
	/// Keeps the strip within the panel. For example, with panelWidth 10 and totalItemsWidthLoc 25
	/// the allowed target range is -15..0, so -20 becomes -15. A strip no wider than the panel is
	/// pinned at 0, and an empty list leaves the target untouched.
	/// </summary>
	void OgraniczSlidera()
	{
		if (itemsy_selectora.Count > 0)
		{
			if (totalItemsWidthLoc <= panelWidth)
			{
				selector_x_target = 0;
			}
			else 
			{
				if (selector_x_target > 0)
				{
					selector_x_target = 0;
				}
				else if (selector_x_target + totalItemsWidthLoc < panelWidth)
				{
					selector_x_target = panelWidth - totalItemsWidthLoc;
				}
			}
		}
	}

	void Reactivate()
	{
		activated = true;
	}

	/// <summary>
	/// Picker is told there is no selection before the items go. The next Add call measures the
	/// now-empty list, so new items start again at offset 0.
	/// </summary>
	public void ClearSelector()
	{
		Picker.instance.onSelectorButton (null);
		
		items_no = 0;
		for (int i = 0; i != itemsy_selectora.Count; i++)
		{
			GameObject go = itemsy_selectora[i];
			Destroy(go);			
		}
		itemsy_selectora.Clear();
		for(int kur = 0; kur != textury_do_wywalenia.Count; kur++)
		{
			Texture2D tekstura = textury_do_wywalenia[kur];
			// These textures were built at runtime from external PNGs, so they are destroyed here
			// rather than left with the items.
			DestroyImmediate(tekstura);
		}
		textury_do_wywalenia.Clear ();
		Picker.instance.ClearMemory();
	}

 	//return width of all elements
	float getWidthOfAllElements(List<GameObject> itemsy)
	{
		float width = 0;
		foreach (GameObject item in itemsy)
		{			
			float item_width;
			float item_height;
			getMaxSize(item, out item_width, out item_height);
			width += item_width;
		}
		
		return width;
	}
	//ustalenie rozmiarów prefabu
	void getMaxSize(GameObject g, out float width, out float height)
	{
		Renderer[] renderers = g.GetComponentsInChildren<Renderer>();
		float obj_width = 0;
		float obj_height = 0;
		foreach (Renderer r in renderers)
		{
			if (r.bounds.size.x > obj_width)
			{
				obj_width = r.bounds.size.x;
			}
			if (r.bounds.size.y > obj_height)
			{
				obj_height = r.bounds.size.y;
			}
		}
		if (g.collider.bounds.size.x > obj_width)
		{
			obj_width = g.collider.bounds.size.x;
		}
		if (g.collider.bounds.size.y > obj_height)
		{
			obj_height = g.collider.bounds.size.y;
		}
		
		width = obj_width;
		height = obj_height;		
	}

	public void AddSelectorItem(Materialy item)
	{
		//1, oblicz width wszystkich itemsow za pomoca width kazdego z osobna, 
		//2, dajac wyliczony width kazdemu nowemu itemsowi
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		GameObject gameobject_item = (GameObject) Instantiate(ItemPrefab);
		MenuSelectorItem menu_selector = (MenuSelectorItem) gameobject_item.GetComponent(typeof(MenuSelectorItem));
		menu_selector.setMaterial (item);
		
		gameobject_item.transform.parent = ItemsFolder.transform;
		gameobject_item.transform.localPosition = new Vector3 (0, 0, 0);
		itemsy_selectora.Add(gameobject_item);
		
		// The icon is loaded from Resources under "_brushes/" plus the material's
		// IkonaSklepowaName.
		gameobject_item.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + item.IkonaSklepowaName));
		
		float item_width;
		float item_height;
		getMaxSize (gameobject_item, out item_width, out item_height);		
		
		if (firstItemWidth <= 0)
		{
			firstItemWidth = item_width;
		}

		gameobject_item.transform.position = gameobject_item.transform.position + new Vector3(totalItemsWidth, 0, 0);
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		items_no++;
	}
	
	/// <summary>
	/// Same layout as AddSelectorItem, and the label is also formatted with the item's price.
	/// </summary>
	public void AddShopSelectorItem(Materialy item)
	{
		//1, oblicz width wszystkich itemsow za pomoca width kazdego z osobna, 
		//2, dajac wyliczony width kazdemu nowemu itemsowi
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		GameObject gameobject_item = (GameObject) Instantiate(ItemPrefab);
		MenuSelectorItem menu_selector = (MenuSelectorItem) gameobject_item.GetComponent(typeof(MenuSelectorItem));		
		menu_selector.setMaterial (item);
		menu_selector.setCena (item.Cena);
		
		gameobject_item.transform.parent = ItemsFolder.transform;
		gameobject_item.transform.localPosition = new Vector3 (0, 0, 0);
		itemsy_selectora.Add(gameobject_item);
		
		gameobject_item.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + item.IkonaSklepowaName));
		
		float item_width;
		float item_height;
		getMaxSize (gameobject_item, out item_width, out item_height);		
		
		if (firstItemWidth <= 0)
		{
			firstItemWidth = item_width;
		}

		gameobject_item.transform.position = gameobject_item.transform.position + new Vector3(totalItemsWidth, 0, 0);
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		items_no++;
	}

	/// <summary>
	/// Adds a category button with a localized label and no texture. It starts highlighted, and
	/// becomes the current category selection, when it matches SaveGame.SelectedBrushCategory.
	/// </summary>
	public void AddSelectorCategory (ShopCategory category, string name)
	{
		//1, oblicz width wszystkich itemsow za pomoca width kazdego z osobna, 
		//2, dajac wyliczony width kazdemu nowemu itemsowi
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		GameObject gameobject_item = (GameObject) Instantiate(ItemPrefab);
		MenuSelectorItem menu_selector = (MenuSelectorItem) gameobject_item.GetComponent(typeof(MenuSelectorItem));
		
		menu_selector.Category = category;
		
		name = TextManager.instance.GetStringByID(name);
		
		TextSettings t = (TextSettings)menu_selector.Podpis.GetComponent(typeof(TextSettings));
		t.UpdateLanguage();
		
		menu_selector.setName (name);
		if (menu_selector.Category == (ShopCategory) SaveGame.SelectedBrushCategory)
		{
			prev_category_selection = menu_selector;
			menu_selector.Select();
		}
		else
		{
			menu_selector.Unselect();
		}
		
		gameobject_item.transform.parent = ItemsFolder.transform;
		gameobject_item.transform.localPosition = new Vector3 (0, 0, 0);
		itemsy_selectora.Add(gameobject_item);
		
		float item_width;
		float item_height;
		getMaxSize (gameobject_item, out item_width, out item_height);		
		
		if (firstItemWidth <= 0)
		{
			firstItemWidth = item_width;
		}

		gameobject_item.transform.position = gameobject_item.transform.position + new Vector3(totalItemsWidth, 0, 0);
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		items_no++;
	}
	
	/// <summary>
	/// Adds a category button with the given texture and a localized label. It does not touch the
	/// selection state.
	/// </summary>
	public void AddShopSelectorCategory (Texture2D tekstura, ShopCategory category, string name)
	{
		//1, oblicz width wszystkich itemsow za pomoca width kazdego z osobna, 
		//2, dajac wyliczony width kazdemu nowemu itemsowi
		
        totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		GameObject gameobject_item = (GameObject) Instantiate(ItemPrefab);
		MenuSelectorItem menu_selector = (MenuSelectorItem) gameobject_item.GetComponent(typeof(MenuSelectorItem));
		
		menu_selector.Category = category;
		
		name = TextManager.instance.GetStringByID(name);
		
		TextSettings t = (TextSettings)menu_selector.Podpis.GetComponent(typeof(TextSettings));
		t.UpdateLanguage();
		
		menu_selector.setName (name);
		
		gameobject_item.transform.parent = ItemsFolder.transform;
		gameobject_item.transform.localPosition = new Vector3 (0, 0, 0);
		itemsy_selectora.Add(gameobject_item);
		
		//tekstura odpowiednia dla tego itemsa
		gameobject_item.renderer.material.SetTexture("_MainTex", tekstura);
		
		float item_width;
		float item_height;
		getMaxSize (gameobject_item, out item_width, out item_height);		
		
		if (firstItemWidth <= 0)
		{
			firstItemWidth = item_width;
		}

		gameobject_item.transform.position = gameobject_item.transform.position + new Vector3(totalItemsWidth, 0, 0);
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		items_no++;
	}

	/// <summary>
	/// Adds a collection entry for save id. Its mode is forced to CollectionItem and its texture is
	/// read from the external PNG "Dzban" plus id. The texture is tracked for ClearSelector.
	/// </summary>
	public void AddCollectionItem (int id)
	{
		//1, oblicz width wszystkich itemsow za pomoca width kazdego z osobna, 
		//2, dajac wyliczony width kazdemu nowemu itemsowi
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		GameObject gameobject_item = (GameObject) Instantiate(ItemPrefab);
		MenuSelectorItem menu_selector = (MenuSelectorItem) gameobject_item.GetComponent(typeof(MenuSelectorItem));
		
		menu_selector.saveID = id;
		menu_selector.ButtonMode = SelectorButtonMode.CollectionItem;

		gameobject_item.transform.parent = ItemsFolder.transform;
		gameobject_item.transform.localPosition = new Vector3 (0, 0, 0);		
		itemsy_selectora.Add(gameobject_item);		
		
		Texture2D tekst = SaveGame.GetExternalPNG ("Dzban"+id.ToString());
		gameobject_item.renderer.material.SetTexture("_MainTex", tekst);
		textury_do_wywalenia.Add (tekst);
		
		float item_width;
		float item_height;
		getMaxSize (gameobject_item, out item_width, out item_height);
		
		if (firstItemWidth <= 0)
		{
			firstItemWidth = item_width;
		}
		
		gameobject_item.transform.position = gameobject_item.transform.position + new Vector3(totalItemsWidth, 0, 0);
		
		totalItemsWidth = getWidthOfAllElements (itemsy_selectora);
		
		items_no++;
	}

	/// <summary>
	/// Selects the item whose saveID matches id. With no match it falls back to the first item in
	/// the list.
	/// </summary>
	public void manualSelectCollectionItem (int id)
	{
		MenuSelectorItem last_item = null;
		for (int i = 0; i != itemsy_selectora.Count; i++)
		{		
			GameObject go = itemsy_selectora[i];
			MenuSelectorItem item = (MenuSelectorItem) go.GetComponent(typeof(MenuSelectorItem));
			if (i == 0)
			{
				last_item = item;
			}
			if (item.saveID == id)
			{
				SelectCollectionItem (item);				
				return;
			}
		}
		
		SelectCollectionItem (last_item);	
	}
	
	public void SelectCollectionItem (MenuSelectorItem menu_item)
	{
		if (prev_selection != null)
		{
			prev_selection.Unselect();
		}
		menu_item.Select();
		prev_selection = menu_item;
		// Records the item's world x so that, with PamietajSelekcje, the strip can return to it.
		selected_memory_pos = menu_item.transform.position.x;
		Inventory.instance.SetCollectionItem (menu_item);
	}
	
	/// <summary>
	/// Found and select manual
	/// </summary>
	public void ManualItemSelect (int material_id)
	{
		for (int i = 0; i != itemsy_selectora.Count; i++)
		{
			GameObject g = itemsy_selectora[i];
			MenuSelectorItem itemselectora = (MenuSelectorItem) g.GetComponent(typeof(MenuSelectorItem));
			if (itemselectora.material.id == material_id)
			{
				itemselectora.Select();
				prev_category_selection = itemselectora;
			}
		}
	}
	
	public MenuSelectorItem getSelection ()
	{
		return prev_selection;
	}
	
	public int getSelectionID ()
	{
		return prev_selection.saveID;
	}
	
	void onWylotEnd ()
	{
		ClearSelector ();
	}
	
	public void onWlotStart ()
	{
        // Starting 50 units off lets the strip visibly ease into place. delay_block holds it there
        // for 0.5 s until UnlockSlider runs.
        selector_x = 50;
		delay_block = true;

		if (PamietajSelekcje)
		{
			selector_x_target = selected_memory_pos;
		}
		else
		{
			selector_x_target = 0;	
		}

    	// Positions the folder at once so the first frame shows the off-screen start. The next
    	// LateUpdate applies the full offset formula.
    	selector_position.x = orginal_x + selector_x;
    	ItemsFolder.transform.localPosition = selector_position;

		Invoke ("UnlockSlider", 0.5f);
	}

	void UnlockSlider()
	{
		delay_block = false;
	}
	
	public void onWlotEnd ()
	{
		activated = true;
	}
	
	/// <summary>
	/// Stores the current scroll for the next entry, nudges the target to 15 so the strip drifts
	/// during exit, and blocks input.
	/// </summary>
	void onWylot ()
	{		
		selected_memory_pos = selector_x;
		selector_x_target = 15;
		activated = false;
	}
}
