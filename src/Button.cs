/*
 * Tags a game object with a Buttons value; its Start and Update are empty.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public Buttons ButtonID;

	void Start()
	{


	}

	void Update()
	{

	}
}
