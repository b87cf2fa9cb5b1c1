using UnityEngine;

/// <summary>
/// Wejście dla Pickera: to samo co Input (wskaźnik i przyciski myszy / dotyk).
/// </summary>
public class Input2
{
	public static Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}
	
	public static bool GetMouseButton(int przycisk)
	{
		return Input.GetMouseButton(przycisk);
	}
	
	public static bool GetMouseButtonDown(int przycisk)
	{
		return Input.GetMouseButtonDown(przycisk);
	}
	
	public static bool GetMouseButtonUp(int przycisk)
	{
		return Input.GetMouseButtonUp(przycisk);
	}
}
