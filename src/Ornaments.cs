using UnityEngine;

/// <summary>
/// Hidden in the demo; the null check skips this when no SaveGame instance exists yet.
/// </summary>
public class Ornaments : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if (SaveGame.instance && SaveGame.instance.Demo)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
