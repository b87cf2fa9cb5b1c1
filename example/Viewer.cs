// The web viewer's scene: the pot rig under ViewerLoader and a camera; the page calls
// SendMessage("ViewerLoader", "LoadPot", "<path>") (the `send` command).
using UnityEngine;

public static class Viewer
{
	public static void Build()
	{
		Inventory inv = Data.BuildInventory();
		Rig.BuildViewer(inv);
		GameObject cam = Make.Obj("Main Camera", null, new Vector3(0, 3, -14));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().cullingMask = ~(1 << 10);
	}
}
