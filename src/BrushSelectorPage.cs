/*
 * Runs the brush selector page. On the named phone menu, Escape returns to the Create screen.
 * Every fifth frame, the undo button is shown only when the undo history for the current painting
 * mode has entries.
 */
using UnityEngine;

public class BrushSelectorPage : MonoBehaviour
{
	public GameObject UndoButton;
	private int nth;
	public MenuSelector CategorySelector;
	public MenuSelector BrushSelector;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (GameMenu.instance.AktywneMenu.name == "GUI-BrushSelector-iPhone")
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					GameMenu.instance.HandleButton(Buttons.Create);
					return;
				}
			}
		
		// nth cycles through 0 to 4, so the history check runs on one frame in five; any other
		// painting mode leaves the button as it was.
		nth++;
		if (nth == 5)
		{
			nth = 0;
		}
		if (nth == 0)
		{
		
			DzbanekSave dzSave = Picker.instance.getSave();
			if (Picker.instance.malowanie_mode == MalowanieMode.Wzorki)
			{
				if (dzSave.historia_wzorkow.Count>0)
				{
					UndoButton.SetActiveRecursively(true);
				}
				else
				{
					UndoButton.SetActiveRecursively(false);
				}
			}
			if (Picker.instance.malowanie_mode == MalowanieMode.Farby)
			{
				if (dzSave.historia_farby.Count>0)
				{
					UndoButton.SetActiveRecursively(true);
				}
				else
				{
					UndoButton.SetActiveRecursively(false);
				}
			}
		}
	}
}
