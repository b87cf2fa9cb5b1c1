/*
 * Keeps a static instance and a visibility flag. showOnPage sets the flag true for the auction,
 * burn, modeling and photo pages and false for the rest. setVisible skips calls that would not
 * change it. In demo mode, updateOrientation shifts the current device orientation into the
 * previous slot.
 */
using UnityEngine;


public class iADs : MonoBehaviour
{
	public static iADs instance;
	private bool visible;
	private DeviceOrientation orientation1, orientation2;


    void Start()
	{
		instance = this;
		visible = false;
	}

	public void showOnPage(MenuState aMenuState)
	{
		switch (aMenuState)
		{
			case MenuState.Auction:
			   setVisible(true);
				break;
			case MenuState.Burn:
			    setVisible(true);
				break;
			case MenuState.Modeling:
			    setVisible(true);
				break;
			case MenuState.PhotoPage:
			    setVisible(true);
				break;
			default:
			    setVisible(false);
			    break;
		}
	}

	public void setVisible(bool aVisible)
	{

        if (visible == aVisible)
        {
            return;
        }

        visible = aVisible;
	}

    public void updateOrientation()
    {
        if(SaveGame.instance.Demo)
        {
            orientation1 = orientation2;
            orientation2 = Input.deviceOrientation;
        }

  }
}
