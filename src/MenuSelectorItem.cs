/*
 * Represents one entry in the selector strip: its material, category, save id and text label.
 * Update animates it each frame. It dims or restores the _Color alpha depending on whether
 * SaveGame's money covers the material's price, fades the _Blend highlight after Select or
 * Unselect, and shrinks and destroys the object after Sold or DeleteItem.
 */
using System;
using UnityEngine;

public class MenuSelectorItem : MonoBehaviour
{
    public Materialy material;
    public TextMesh Podpis;
	
	public SelectorButtonMode ButtonMode;
	private ShopCategory category;
	private int save_id;
	
	/// <summary>
	/// The label's starting text, which setCena uses as a String.Format pattern. A pattern of "{0}"
	/// with price 150 shows "150".
	/// </summary>
	string orginal_podpis;
	bool sold;

    public ShopCategory Category { get { return category;} set { category = value; } }
	public int saveID { get { return save_id; } set { save_id = value; } }

	public Color SelectColor;
	public Color DeselectColor;
	
	int updater;
	
	Vector3 orginal_scale;
	/// <summary>
	/// The highlight alpha eases between 0 and 0.5. The disabled alpha starts at 1.
	/// </summary>
	float selection_blend;
	float disabled_blend;

	bool selected;
	bool unselected;

    void Awake()
    {
        if (Podpis)
        {
            orginal_podpis = Podpis.text;
        }
        sold = false;
        updater = 10;


        orginal_scale = transform.localScale;

		// Items that never receive a material, such as categories and collection entries, skip the
		// price-based fading.
		material = null;
		
		selection_blend = 0;
		disabled_blend = 1;
    }

    void Start()
    {        
    }

    void Update()
    {        
		updater--;
		if (material != null)
		{
			if (material.Cena > SaveGame.getKapucha() && !material.Kupiony)
			{
				Color wypod = Color.white;
				wypod.a = disabled_blend;
				// The colour uses last frame's value before easing, so the alpha steps 1, 0.84,
				// about 0.71, and so on toward 0.2.
				disabled_blend = Mathf.Lerp (disabled_blend, 0.2f, 0.2f);
				renderer.material.SetColor("_Color", wypod);
			}
			// Affordable at a price equal to the player's money, as the shop's selection rule has it.
			if (material.Cena <= SaveGame.getKapucha())
			{
				Color wypod = Color.white;
				wypod.a = renderer.material.GetColor("_Color").a;
				wypod.a = Mathf.Lerp (wypod.a, 1, 0.2f);
				renderer.material.SetColor("_Color", wypod);
			}
		}
		
		if (sold)
		{			
			// Scale drops 10% per frame. From 1 it needs about 44 frames to reach 0.01, when the
			// object is destroyed.
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.zero, 0.1f);
			if (transform.localScale.x <= 0.01f)
			{
				Destroy (gameObject);
			}
		}

		if (selected)
		{
			Color wypod = Color.white;
			wypod.a = selection_blend;
			selection_blend = Mathf.Lerp (selection_blend, 0.5f, 0.15f);
			renderer.material.SetColor("_Blend", wypod);
			
			if (selection_blend >= 0.5f)
			{
				selected = false;
			}
		}
		if (unselected)
		{
			Color wypod = Color.white;
			wypod.a = selection_blend;
			selection_blend = Mathf.Lerp (selection_blend, 0f, 0.15f);
			renderer.material.SetColor("_Blend", wypod);
			
			if (selection_blend <= 0)
			{
				unselected = false;
			}
		}
    }
	
	/// <summary>
	/// Records the purchase in PlayerPrefs under "ItemKupiony" plus the material id, subtracts the
	/// price from SaveGame's money and starts the shrink. Both highlight animations stop.
	/// </summary>
	public void Sold ()
	{
		PlayerPrefs.SetInt ("ItemKupiony"+material.id, 1);
		SaveGame.changeKapucha (-material.Cena);
		sold = true;
		
		selected = false;
		unselected = false;
	}
	
	public void DeleteItem ()
	{
		sold = true;
		
		selected = false;
		unselected = false;
	}

    public void setName (string name)
    {
        Podpis.text = name;
    }
	
	public void setCena (int cena)
	{
		Podpis.text = String.Format (orginal_podpis, cena);
	}
	
	public void setMaterial (Materialy new_material)
	{
		material = new_material;
	}
	
	public Materialy getZnaczek ()
	{
		return material;
	}
	
	/// <summary>
	/// Setting one flag clears the other, so Update runs only one fade at a time. The TextSettings
	/// colour changes only if that component is present.
	/// </summary>
	public void Select ()
	{
		TextSettings t = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
		if(t!=null)
			t.mColor = SelectColor;
		selected = true;
		unselected = false;
	}
	
	public void Unselect ()
	{
		TextSettings t = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
		if(t!=null)
			t.mColor = DeselectColor;
		selected = false;
		unselected = true;
	}
}
