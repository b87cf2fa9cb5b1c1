// Level 1, the gallery (photo studio): the pot from "Gallery Dzban" in a room, an orbiting camera,
// the control and photo frame pages, the flash and the photo camera.
using System.Reflection;
using UnityEngine;

public static class Gallery
{
	public static void Build()
	{
		// The inventory comes first, because the save and the gallery rig are both built from it.
		Inventory inv = Data.BuildInventory();
		Make.Save(inv, Host.Lite);
		Make.Add<GameCenterObject>("GameCenterObject", null, Vector3.zero);
		Rig.BuildGallery(inv);

		// The camera orbits the pot; the photo camera looks the same way, switched off.
		GalleryCameraControl orbit = Make.Add<GalleryCameraControl>("CameraPivot", null, new Vector3(0, 2, 0));
		GameObject main = Make.Obj("Main Camera", orbit.transform, new Vector3(0, 0, -15));
		main.tag = "MainCamera";
		Camera mainCam = main.AddComponent<Camera>();
		// This mask covers every layer except layer 10, and the photo camera copies it.
		mainCam.cullingMask = ~(1 << 10);
		orbit.TheCamera = main;
		Camera photo = Make.Add<Camera>("PhotoShootCamera", main.transform, Vector3.zero);
		photo.cullingMask = mainCam.cullingMask;
		// Depth 2 draws its image above the GUI camera at depth 1 and the main camera at the
		// default depth 0.
		photo.depth = 2;
		photo.enabled = false;

		// The room: four walls and the ground.
		Theme2 theme = Make.Add<Theme2>("Theme2", null, Vector3.zero);
		theme.wall1 = Make.Quad("Wall1", theme.transform, new Vector3(0, 10, 20), 40, 20);
		theme.wall2 = Make.Quad("Wall2", theme.transform, new Vector3(20, 10, 0), 40, 20);
		theme.wall3 = Make.Quad("Wall3", theme.transform, new Vector3(0, 10, -20), 40, 20);
		theme.wall4 = Make.Quad("Wall4", theme.transform, new Vector3(-20, 10, 0), 40, 20);
		theme.wall2.transform.localRotation = Quaternion.Euler(0, 90, 0);
		theme.wall3.transform.localRotation = Quaternion.Euler(0, 180, 0);
		theme.wall4.transform.localRotation = Quaternion.Euler(0, 270, 0);
		theme.ground = Make.Quad("Ground", theme.transform, Vector3.zero, 40, 40);
		theme.ground.transform.localRotation = Quaternion.Euler(90, 0, 0);
		// Each public Texture field of Theme2 gets its own 1x1 texture named after the field, so
		// no field is null and each texture's name tells which field holds it.
		foreach (FieldInfo f in typeof(Theme2).GetFields())
			if (f.FieldType == typeof(Texture))
			{
				Texture2D t = new Texture2D(1, 1);
				t.name = f.Name;
				f.SetValue(theme, t);
			}

		// The GUI, far from the room, seen by the orthographic GUI camera.
		GameObject gui = Make.Obj("GUI", null, new Vector3(1000, 1000, 0));
		GameObject holder = Make.Obj("GUI Camera Holder", null, new Vector3(1000, 1000, -10));
		Camera guiCam = holder.AddComponent<Camera>();
		guiCam.orthographic = true;
		// Size 3.2 makes the view 6.4 units high, and the camera at z -10 looks toward the GUI at
		// z 0, well inside the far plane of 50.
		guiCam.orthographicSize = 3.2f;
		guiCam.depth = 1;
		guiCam.farClipPlane = 50;
		guiCam.cullingMask = ~(1 << 10);
		Material fade = Make.Blank();
		fade.name = "GalleryFade";
		// With alpha 0, the fader starts fully clear.
		fade.SetColor("_Color", new Color(0, 0, 0, 0));
		Make.Quad("Fader", holder.transform, new Vector3(0, 0, 1), 20, 20).renderer.sharedMaterial = fade;
		// At z 1.1, the flash quad sits just behind the fader at z 1 as the GUI camera sees them.
		GalleryScreenFader flash = Make.Quad("FlashFade", holder.transform, new Vector3(0, 0, 1.1f), 20, 20).AddComponent<GalleryScreenFader>();

		MenuPage control = Make.Add<MenuPage>("ControlPage", gui.transform, Vector3.zero);
		control.IdentyfikatorMenu = MenuState.GalleryControl;
		GameObject exit = Make.Button(Buttons.ExitGallery, control.transform, new Vector3(-3.8f, 2.8f, 0));
		theme.backgroundButton = Make.Button(Buttons.ChangeBackground, control.transform, new Vector3(-3.8f, -2.8f, 0));
		Make.Button(Buttons.TakePhoto, control.transform, new Vector3(3.8f, -2.8f, 0));

		// The frame page sits 20 units to the side of the control page, outside the GUI camera's
		// view.
		MenuPage frame = Make.Add<MenuPage>("PhotoFramePage", gui.transform, new Vector3(20, 0, 0));
		frame.IdentyfikatorMenu = MenuState.GalleryPhotoFrame;
		GameObject thePhoto = Make.Quad("ThePhoto", frame.transform, new Vector3(0, 0.3f, 0), 4, 4);
		Make.Button(Buttons.AcceptPhoto, frame.transform, new Vector3(3.8f, -2.8f, 0));
		Make.Button(Buttons.DiscardPhoto, frame.transform, new Vector3(-3.8f, -2.8f, 0));

		GalleryMenu menu = Make.Add<GalleryMenu>("GalleryMenu", null, Vector3.zero);
		menu.FadeMaterials = new Material[] { fade };
		// The gallery opens on the control page, and the state and the active page agree on it.
		menu.menu_state = MenuState.GalleryControl;
		menu.ControlPage = control;
		menu.PhotoFramePage = frame;
		menu.AktywneMenu = control;
		menu.GUICameraHandler = holder;
		menu.GUICamera = guiCam;
		menu.ExitButton = exit;
		menu.PhotoShootCamera = photo;
		menu.ThePhoto = thePhoto;
		menu.FlashFade = flash;
		menu.MainCamera = mainCam;
		// Each clip runs for 0.3 s. Fade in drives Fade from 0 to 1 and calls onWylotEnd at its
		// end; fade out drives it back to 0 and calls onWlotEnd.
		Make.Anim(menu.gameObject,
			Make.Clip("Gallery Fade In", 0.3f, typeof(GalleryMenu), new[] { ("Fade", 0f, 1f) }, (0.3f, "onWylotEnd")),
			Make.Clip("Gallery Fade Out", 0.3f, typeof(GalleryMenu), new[] { ("Fade", 1f, 0f) }, (0.3f, "onWlotEnd")));
	}
}
