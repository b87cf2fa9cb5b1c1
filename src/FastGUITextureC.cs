using UnityEngine;

/// <summary>
/// Ikonka GUI (np. nowa poczta na głównym menu), której przezroczystość ustawia UpdateColors.
/// </summary>
public class FastGUITextureC : MonoBehaviour
{
	public void UpdateColors(float alpha)
	{
		Color kolor = renderer.material.GetColor("_Color");
		kolor.a = alpha;
		renderer.material.SetColor("_Color", kolor);
	}
}
