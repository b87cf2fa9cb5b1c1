/*
 * Walks the player through three tutorial panels, showing the one matching SaveGame.TutorialState
 * and advancing that state when the Picker singleton meets each step's condition. Step 0 ends once
 * height_control exceeds 0.7, step 1 once any control point's x scale drops below 0.25, and step 2
 * once any exceeds 1.5; state 3 hides all panels.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	
	public GameObject Tutorial1;
	public GameObject Tutorial2;
	public GameObject Tutorial3;
	
	// Use this for initialization
	void Start () 
	{
		Tutorial1.SetActiveRecursively(false);
		Tutorial2.SetActiveRecursively(false);
		Tutorial3.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The checks are separate ifs in order, so a state raised here is handled by the next
		// block in the same frame.
		if (SaveGame.TutorialState==0)
		{
			Tutorial1.SetActiveRecursively(true);
			Tutorial2.SetActiveRecursively(false);
			Tutorial3.SetActiveRecursively(false);
			if (Picker.instance.height_control > 0.7f)
			{
				SaveGame.TutorialState++;
			}
		}
		
		if (SaveGame.TutorialState==1)
		{
			Tutorial1.SetActiveRecursively(false);
			Tutorial2.SetActiveRecursively(true);
			Tutorial3.SetActiveRecursively(false);
			
			// One control point meeting the condition is enough, and break keeps the state from
			// rising more than once per check.
			for (int i=0; i!=Picker.instance.PunktyKontrolne.Length; i++)
			{
				if (Picker.instance.PunktyKontrolne[i].localScale.x<0.25f)
				{
					SaveGame.TutorialState++;
					break;
				}
			}
		}	
		if (SaveGame.TutorialState==2)
		{
			Tutorial1.SetActiveRecursively(false);
			Tutorial2.SetActiveRecursively(false);
			Tutorial3.SetActiveRecursively(true);
			for (int i=0; i!=Picker.instance.PunktyKontrolne.Length; i++)
			{
				if (Picker.instance.PunktyKontrolne[i].localScale.x>1.5f)
				{
					SaveGame.TutorialState++;
					break;
				}
			}
		}	
		if (SaveGame.TutorialState==3)
		{
			Tutorial1.SetActiveRecursively(false);
			Tutorial2.SetActiveRecursively(false);
			Tutorial3.SetActiveRecursively(false);		
		}
	}
}
