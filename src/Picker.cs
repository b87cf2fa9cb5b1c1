/*
 * Drives the vessel shown on the wheel. Update runs the active ToolMode each frame: it reshapes
 * the vessel while the mouse is dragged on it, paints colour rows or pattern stripes, or eases
 * toward target shapes during reset, demo and undemo transitions. The shape lives in
 * PunktyKontrolne, where each point's local x/z scale sets a ring's width and height_control
 * spaces the rings vertically through UpdateHeight. Painting writes into TeksturaKolorow and the
 * Stripes materials, keeps undo snapshots in the DzbanekSave held in save, and has BakeCamera bake
 * after each change. Save and Load carry the vessel through SaveGame under "TempDzban", and Start
 * chooses between loading it and an instant random Reset.
 */
using UnityEngine;

public class Picker : MonoBehaviour 
{
	public SkinnedMeshRenderer MeshFilterDzbanka;
	public MeshRenderer MeshZFreezowany;
	public Materialy_Ornament MeshDefaultowy;
	/// <summary>
	/// Both feed UpdateHeight, where the shadow texture scale is 1 / (bottom ring x scale *
	/// ShadowNachylenie + ShadowOffset).
	/// </summary>
	public float ShadowOffset;
	public float ShadowNachylenie = 1;
	public Transform Shadow;

	/// <summary>
	/// Ordered rings. Index 0 stays in place, index 1 is raised by height_control, and every later
	/// ring keeps the same spacing. UpdateHeight needs at least two entries, and save.Skale is
	/// indexed in the same order.
	/// </summary>
	public Transform[] PunktyKontrolne;
	/// <summary>
	/// World-space Y range of the rings. FindNearest rebuilds it on every call, and Gniecenie uses
	/// it to ignore hits above or below the vessel.
	/// </summary>
	public float minYPunktyKontrolne = 0;
	public float maxYPunktyKontrolne = 0;

	public Renderer[] Stripes;
	public Texture2D TeksturaKolorow;
	public Texture2D TeksturaMarkera;
	/// <summary>
	/// Current brush texture, loaded by SetZnaczek. znaczek_data holds its pixels only for paint
	/// brushes, and PasteFarbe uses pixel 0 as the paint colour.
	/// </summary>
	private Texture2D Znaczek;
	private Color[] znaczek_data;
	/// <summary>
	/// Allocated in Start to the marker texture's size. Until then ClearMarker returns without
	/// doing anything.
	/// </summary>
	private Color[] empty_marker;

	/// <summary>
	/// Up to three distinct paint colours used since the last instant Reset. used3DifferentColors
	/// turns true once the count reaches three.
	/// </summary>
	private Color[] usedColors;
	private int usedColorsNo;
	public bool used3DifferentColors = false;

	[HideInInspector]
	public ToolMode tool_mode = ToolMode.None;
	[HideInInspector]
	public MalowanieMode malowanie_mode = MalowanieMode.None;

	private bool demo_mode = false;
	private bool height_grabbed = false;
	private bool znaczek_loop = false;
	/// <summary>
	/// Set by PasteMarker when it lit at least one row. A pattern undo snapshot is taken on release
	/// only when this is true.
	/// </summary>
	private bool podswietlonyPasek = false;

	/// <summary>
	/// Nearest ring and its index neighbours, filled by FindNearest. A neighbour is null at either
	/// end of the array.
	/// </summary>
	private Transform najblizszy_punkt_kontrolny = null;
	private Transform najblizszy_punkt_kontrolny_sasiad1 = null;
	private Transform najblizszy_punkt_kontrolny_sasiad2 = null;

	[HideInInspector]
	public float height_control = 0;
	private float height_control_target = 0;
	private float prev_height_control = 0;
	/// <summary>
	/// Hit point from the previous shaping frame, used to get the per-frame drag delta.
	/// </summary>
	private Vector3 grab_point;
	private	float min_len = Mathf.Infinity;

	/// <summary>
	/// Grab when a drag resizes the nearest ring, None between drags or after the pointer drifts
	/// away from the ring's edge.
	/// </summary>
	private ToolState tool_state = ToolState.None;
	
	public enum ToolState
	{
		None = 0,
		Push = 1,
		Pull = 2,
		Grab = 3
	}

	public static Picker instance;
	public float ZoomMoc = 0.45f;
	public float ZoomSpeed = 0.05f;
	public float UnzoomSpeed = 0.05f;

	public Texture2D ModelowanieBump;

	public GameObject GlinaMaterial;

	public Materialy wybrany_material;
	public Materialy wybrana_glina = null;

	/// <summary>
	/// The shared save record: slot patterns, undo histories, clay, ornament and bump ids. SetMesh
	/// and the undo methods dereference it, so it must exist before they run.
	/// </summary>
	private DzbanekSave save;
	
	/// <summary>
	/// reset_scales_random and reset_height_random are the targets the Reset and Demo blocks of
	/// Update ease toward.
	/// </summary>
	private float reset_start_time;
	private Vector3[] reset_scales_random;
	private float reset_height_random;
	private float demo_timer;
	private int demo_ctrl_point = 0;
	private float prev_pick_distance;

	/// <summary>
	/// Snapshot read back from "TempDzban" when demo ends. The UnDemo block eases the rings toward
	/// it for 1.5 seconds.
	/// </summary>
	private DzbanekSave unDemo_save;
	private float undemo_time;

	public GameObject ZoomerGrab;

	private Vector3 ZoomZeroPos;
	private Vector3 finger_pos;
	public bool Zoomer = false;
	private bool zoom = false;

	private int bake_counter;
	private Materialy_Ornament new_ornament;
	public Color ClearColor;

	private void Awake () 
	{
		// A second component only logs, then takes over instance, so instance always points at the
		// last one awakened.
		if (instance != null)
		{
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;

		zoom = false;

		// An empty DzbanekSave is stored under "DUMMYDzban" before Start runs any load.
		DzbanekSave pusty_dzban = new DzbanekSave();
		SaveGame.SetObject("DUMMYDzban", pusty_dzban);
	}
	
	// Use this for initialization
	void Start () 
	{
		reset_scales_random = new Vector3[PunktyKontrolne.Length];
		height_grabbed = false;
		demo_mode = false;
		tool_mode = ToolMode.None ;
		malowanie_mode = MalowanieMode.None;
		save = new DzbanekSave();

		// A missing GameVersion, or a QuitWasOK still at 0, discards the temporary vessel. Start
		// writes 0 here and only Save writes 1, so a session that ends without Save starts fresh
		// next time.
		if (PlayerPrefs.GetInt("GameVersion", 0) == 0) {
			SaveGame.setCreateState(0);
			PlayerPrefs.DeleteKey("TempDzban");
		}
		PlayerPrefs.SetInt("GameVersion", 1);

		if (PlayerPrefs.GetInt ("QuitWasOK", 0) == 0) {
			SaveGame.setCreateState (0);
			PlayerPrefs.DeleteKey ("TempDzban");
		}
		PlayerPrefs.SetInt ("QuitWasOK", 0);
		
		// Load itself calls Reset(true), so either branch leaves a complete vessel.
		if (PlayerPrefs.HasKey("TempDzban")) {
			Load ("TempDzban");
		} else {
			Reset (true);
		}

		// new_ornament stays null unless a loaded save named an ornament, in which case the
		// default mesh is applied.
		if (new_ornament == null) {
			SetMesh (null);
		}
		
		height_control_target = height_control;
		UpdateHeight();

		// Allocated only after Load or Reset ran, so their ClearMarker calls returned early.
		empty_marker = new Color[TeksturaMarkera.width * TeksturaMarkera.height];
		ClearMarker ();

		// Init then Freeze run after the mesh was chosen above.
		SkinnedMesh.instance.Init ();
		SkinnedMesh.instance.Freeze();


		UpdateTextures ();
	}

	/// <summary>
	/// Moves the height 40% of the way to its target per call, for example 0.2 toward 0.7 gives
	/// 0.4. It then sets ring 1 to y = height * 0.9 and stacks each later ring by the ring 0 to
	/// ring 1 offset, so with ring 0 at y 0 and height 0.5 the rings sit at 0, 0.45, 0.9 and so on.
	/// Finally it rescales the shadow around its centre: a scale of 2 gets an offset of -0.5.
	/// </summary>
	private void UpdateHeight()
	{
		height_control = Mathf.Lerp (height_control, height_control_target, 0.4f);
		height_control = Mathf.Clamp01 (height_control);
		height_control_target = Mathf.Clamp01 (height_control_target);
		
		Vector3 pos = PunktyKontrolne[1].localPosition;
		pos.y = height_control * 0.9f;
		PunktyKontrolne[1].localPosition = pos;
		
		Vector3 pos_different = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;
		
		for (int i = 2; i != PunktyKontrolne.Length; i++) 
		{
			PunktyKontrolne[i].localPosition = PunktyKontrolne[i - 1].localPosition + pos_different;
		}
		
		float scale = 1f / (PunktyKontrolne [0].localScale.x * ShadowNachylenie + ShadowOffset);
		Shadow.renderer.material.SetTextureScale ("_MainTex", new Vector2 (scale, scale));
		Shadow.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (-(scale - 1) / 2f, -(scale - 1) / 2f));

	}
	
	/// <summary>
	/// Shows only the top part of the texture in proportion to the height. Height 0.5 gives scale y
	/// 0.5 and offset 0.5, the upper half.
	/// </summary>
	private void UpdateTextures()
	{
		float height = height_control;

		MeshZFreezowany.renderer.material.SetTextureScale ("_MainTex", new Vector2(1f, height));
		MeshZFreezowany.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, 1f - height));
		
		MeshZFreezowany.renderer.materials [1].SetTextureScale ("_MainTex", new Vector2 (0, height));
		MeshZFreezowany.renderer.materials [1].SetTextureOffset ("_MainTex", new Vector2 (0, 1f - height));
		
		// The negative inverse height flips the clay texture and stretches it so it matches the
		// current vessel height; a flat vessel (height 0) keeps the last scale.
		if (height > 0)
			GlinaMaterial.renderer.material.SetTextureScale ("_MainTex", new Vector2 (1f, -(1f / height)));
	}
	
	/// <summary>
	/// Scans every ring once, tracking its world Y range and the ring closest to grab_point. The
	/// comparison is strict, so on a tie the lower index wins. Neighbours are reset only when a new
	/// nearest ring is found.
	/// </summary>
	private void FindNearest(Vector3 grab_point)
	{
		najblizszy_punkt_kontrolny = null;
		min_len = Mathf.Infinity;
		minYPunktyKontrolne = PunktyKontrolne [0].position.y;
		maxYPunktyKontrolne = PunktyKontrolne [0].position.y;
		
		for (int i = 0; i != PunktyKontrolne.Length; i++) 
		{
			if (PunktyKontrolne[i].position.y < minYPunktyKontrolne)
			{
				minYPunktyKontrolne = PunktyKontrolne[i].position.y;
			}
			if (PunktyKontrolne[i].position.y > maxYPunktyKontrolne)
			{
				maxYPunktyKontrolne = PunktyKontrolne[i].position.y;
			}
			
			float len = Vector3.Distance(PunktyKontrolne[i].position, grab_point);
			if (len < min_len)
			{
				najblizszy_punkt_kontrolny = PunktyKontrolne[i];
				najblizszy_punkt_kontrolny_sasiad1 = null;
				najblizszy_punkt_kontrolny_sasiad2 = null;
				
				if (i - 1 >= 0)
				{
					najblizszy_punkt_kontrolny_sasiad1 = PunktyKontrolne[i - 1];
				}
				
				if (i + 1 <= PunktyKontrolne.Length - 1)
				{
					najblizszy_punkt_kontrolny_sasiad2 = PunktyKontrolne[i + 1];
				}
				
				min_len = len;
			}
		}
	}
	
	private void Gniecenie()
	{
		// 1 << 8 restricts the ray to layer 8. Only the first hit is used.
		RaycastHit[] hit = Physics.RaycastAll (Camera.main.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, 1 << 8);
		if (Input.GetMouseButtonDown(0)) {
			zoom = true;
		}
		// On release the previous distance is set far below any min_grubosc, so the next press
		// enters the resize branch at once.
		if (Input.GetMouseButtonUp(0)) {
			zoom = false;
			prev_pick_distance =-10000;
		}
		if (hit.Length > 0)
		{
			Vector3 mouse_pos = hit[0].point;
			// With x zeroed, pick_distance below equals the hit's absolute x, its sideways offset
			// from the axis plane.
			mouse_pos.x = 0;
			
			FindNearest (hit[0].point);
			
			// Hits more than 0.3 above the top ring or 0.5 below the lowest ring are ignored.
			if (mouse_pos.y > maxYPunktyKontrolne + 0.3f || mouse_pos.y < minYPunktyKontrolne - 0.5f)
			{
				return;
			}
			
			Vector3 delta = (hit[0].point - grab_point);
			grab_point = hit[0].point;

			// The first frame of a drag zeroes delta, so a stale grab_point from an earlier drag
			// cannot jump the height.
			if (!height_grabbed)
			{
				height_grabbed = true;
				delta = Vector3.zero;
			}
			
			// new_length is the expected edge of the ring: its x scale plus 15% of each
			// neighbour's x, pulled 40% of the way toward 1. For three rings of 1.0 this gives
			// 1.3, then 1.3 - 0.3 * 0.4 = 1.18. An end ring with one neighbour gets 1.15, then
			// 1.09.
			Vector3 najblizszy_punkt_kontrolny_z = najblizszy_punkt_kontrolny.localScale;
			najblizszy_punkt_kontrolny_z.y = 0;
			float new_length = najblizszy_punkt_kontrolny_z.x;
			
			if (najblizszy_punkt_kontrolny_sasiad1)
			{
				Vector3 najblizszy_punkt_kontrolny_sasiad1_z = najblizszy_punkt_kontrolny_sasiad1.localScale;
				najblizszy_punkt_kontrolny_sasiad1_z.y = 0;
				najblizszy_punkt_kontrolny_z += najblizszy_punkt_kontrolny_sasiad1_z * 0.15f;
			}
			
			if (najblizszy_punkt_kontrolny_sasiad2)
			{
				Vector3 najblizszy_punkt_kontrolny_sasiad2_z = najblizszy_punkt_kontrolny_sasiad2.localScale;
				najblizszy_punkt_kontrolny_sasiad2_z.y = 0;
				najblizszy_punkt_kontrolny_z += najblizszy_punkt_kontrolny_sasiad2_z * 0.15f;
			}
			
			if (najblizszy_punkt_kontrolny_z.x > 1)
			{
				new_length = najblizszy_punkt_kontrolny_z.x - Mathf.Abs (1f - najblizszy_punkt_kontrolny_z.x) * 0.4f;
			}
			else
			{
				new_length = najblizszy_punkt_kontrolny_z.x + Mathf.Abs (1f - najblizszy_punkt_kontrolny_z.x) * 0.4f;
			}
			
			//sciskanie, zmiana prespektywy
			
			float pick_distance = Vector3.Distance(mouse_pos, hit[0].point);
			
			// Near the axis, vertical drag changes the height. delta.y is clamped to ±0.2 and
			// scaled by 0.05, so the target moves at most 0.01 per frame.
			if (pick_distance < 0.8f)
			{
				Debug.DrawLine(najblizszy_punkt_kontrolny.transform.position, mouse_pos, Color.white);
				delta.y = Mathf.Clamp (delta.y, -0.2f, 0.2f);
				height_control_target += delta.y * 0.05f;
			}
								
			// Re-read with y intact, because the copy above had y zeroed for the neighbour sums.
			najblizszy_punkt_kontrolny_z = najblizszy_punkt_kontrolny.localScale;

			if (tool_state != ToolState.None)
			{
				// Drifting more than 0.3 away from the ring's expected edge drops the grab, and
				// the next branch starts it again.
				if (Mathf.Abs(pick_distance - new_length) > 0.3f)
				{
					tool_state = ToolState.None;
				}
			}
			
			if (tool_state == ToolState.None || tool_state == ToolState.Grab)
			{
				tool_state = ToolState.Grab;
				
				// Threshold between 1.35 and 2.35, growing with ring width over 0.2..2.3. Width
				// 1.25 gives t = 0.5 and a threshold of 1.85.
				float inverse_lerp = Mathf.InverseLerp(0.2f, 2.3f, najblizszy_punkt_kontrolny_z.x);
				float min_grubosc = Mathf.Lerp(1.35f, 2.35f, inverse_lerp);

				if (prev_pick_distance < min_grubosc)
				{
					float diff = pick_distance - prev_pick_distance;
					
					// Moving outward by more than 0.01 grows x and z by 0.02 ± 0.011, and moving
					// inward shrinks them the same way. Holding nearly still pulls both 90% toward
					// their average, which rounds the ring. The result is clamped to 0.2..2.3.
					if (Mathf.Abs(diff) > 0.01f)
					{
						if (diff > 0)
						{
							najblizszy_punkt_kontrolny_z.x += 0.02f + (Random.value - 0.5f) * 0.022f;
							najblizszy_punkt_kontrolny_z.z += 0.02f + (Random.value - 0.5f) * 0.022f;
						}
						else
						{
							najblizszy_punkt_kontrolny_z.x -= 0.02f + (Random.value - 0.5f) * 0.022f;
							najblizszy_punkt_kontrolny_z.z -= 0.02f + (Random.value - 0.5f) * 0.022f;
						}
					}
					else
					{
						float average = (najblizszy_punkt_kontrolny_z.x + najblizszy_punkt_kontrolny_z.z) / 2f;
						najblizszy_punkt_kontrolny_z.x = Mathf.Lerp(najblizszy_punkt_kontrolny_z.x, average, 0.9f);
						najblizszy_punkt_kontrolny_z.z = Mathf.Lerp (najblizszy_punkt_kontrolny_z.z, average, 0.9f);
					}
					
					najblizszy_punkt_kontrolny_z.x = Mathf.Clamp(najblizszy_punkt_kontrolny_z.x, 0.2f, 2.3f);
					najblizszy_punkt_kontrolny_z.z = Mathf.Clamp (najblizszy_punkt_kontrolny_z.z, 0.2f, 2.3f);
				}
				prev_pick_distance = pick_distance;
				najblizszy_punkt_kontrolny.localScale = najblizszy_punkt_kontrolny_z;
			}
			
			najblizszy_punkt_kontrolny.localScale = najblizszy_punkt_kontrolny_z;
		} 
	}
	
	private void GrabControlStart()
	{
		// Enters Gniecenie only when the hit's sideways offset is within the ring's horizontal
		// scale length. For x = z = 1 that length is about 1.414.
		RaycastHit[] hit = Physics.RaycastAll (Camera.main.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, 1 << 8);
		
		if (hit.Length > 0)
		{
			Vector3 mouse_pos = hit[0].point;
			mouse_pos.x = 0;
			
			FindNearest (hit[0].point);
			
				Vector3 najblizszy_punkt_kontrolny_z = najblizszy_punkt_kontrolny.localScale;
				najblizszy_punkt_kontrolny_z.y = 0;
				float length = najblizszy_punkt_kontrolny_z.magnitude;
				
				if (Vector3.Distance(mouse_pos, hit[0].point) < length)
				{
					grab_point = hit[0].point;
					tool_mode = ToolMode.Gniecenie;
				}
		} 
	}

	// Update is called once per frame
	void Update () 
	{
		#region UNDEMO
		// The three blend blocks run before the demo return, so demo animation keeps running while
		// demo_mode skips the wheel, zoom and tool handling. UnDemo eases 20% per frame toward the
		// saved scales and ends after 1.5 seconds.
		if (tool_mode == ToolMode.UnDemo)
		{
			if (save!=null){

				height_control_target = unDemo_save.height;
				for (int i = 0; i != PunktyKontrolne.Length; i++) 
				{
					PunktyKontrolne[i].localScale = Vector3.Lerp (PunktyKontrolne [i].localScale, unDemo_save.Skale[i], 0.2f);
				}
				UpdateHeight ();
			}

			if (Time.time > undemo_time + 1.5f)
			{
				tool_mode = ToolMode.None;
			}
		}
		#endregion
		#region DEMO
		if (tool_mode == ToolMode.Demo)
		{
			// Demo eases slowly: 1% per frame for height and 3% for scales, with no end time.
			// DemoMode moves the targets.
			height_control_target = Mathf.Lerp(height_control_target, reset_height_random, 0.01f);
			
			for (int i = 0; i != PunktyKontrolne.Length; i++) 
			{
				PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, reset_scales_random[i], 0.03f);
			}
			
			UpdateHeight();
		}
		#endregion
		#region RESET
		if (tool_mode == ToolMode.Reset)
		{
			// Reset eases 20% per frame. After 1.5 seconds it switches to Gniecenie, and outside
			// demo the shaping block below runs in that same frame.
			height_control_target = Mathf.Lerp(height_control_target, reset_height_random, 0.2f);

			for (int i = 0; i != PunktyKontrolne.Length; i++) 
			{
				PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, reset_scales_random[i], 0.2f);
			}

			UpdateHeight();

			if (Time.time >= reset_start_time + 1.5f)
			{
				tool_mode = ToolMode.Gniecenie;
			}
		}
		#endregion
		#region DEMO
		if (demo_mode)
		{	
			DemoMode ();
			return;
		}
		#endregion
		#region UMOWNE ZOOMOWANIE
		// Wheel speed per mode: 1 when idle or in Wypalanie, 16 while shaping, 0.2 while painting.
		if ((tool_mode == ToolMode.None  || tool_mode == ToolMode.Wypalanie )) 
		{
			PotterWheel.instance.setPredkoscObrotu(1);
			
		}
		// Outside shaping and painting the camera eases back toward ZoomerGrab at UnzoomSpeed
		// every frame.
		if((tool_mode!=ToolMode.Gniecenie)&&(tool_mode!=ToolMode.Malowanie))
		{
			if(Zoomer)
			{

				Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,ZoomerGrab.transform.position,UnzoomSpeed);
			}
		}
		#endregion
		#region NORMALNE
		if (tool_mode == ToolMode.Gniecenie)
		{
			UpdateHeight();
			PotterWheel.instance.setPredkoscObrotu(16);
			
			if (Input.GetMouseButton(0))
			{
				Gniecenie ();
			}
			else
			{
				if(Zoomer)
				{
					Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,ZoomerGrab.transform.position,UnzoomSpeed);
				}
			}

			// Release clears the grab, so the next press starts with a zero delta and a fresh Grab
			// state.
			if (Input.GetMouseButtonUp(0))
			{
				height_grabbed = false;
				tool_state = ToolState.None;
			}
		}
		
				
		if (tool_mode == ToolMode.Malowanie)
		{
			PotterWheel.instance.setPredkoscObrotu(0.2f);
			if(!Input.GetMouseButton(0))
			{
				if(Zoomer)
				{
					Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,ZoomerGrab.transform.position,UnzoomSpeed);
				}
			}
			Malowanie();
		}
		#endregion
	}
	
	/// <summary>
	/// Pops the newest colour snapshot back into the texture and rebakes. With no history it does
	/// nothing.
	/// </summary>
	public void UndoFarbe()
	{
		if (save.historia_farby.Count > 0)
		{
			Color[] c = save.historia_farby[save.historia_farby.Count - 1];
			TeksturaKolorow.SetPixels(c);
			TeksturaKolorow.Apply();
			
			save.historia_farby.RemoveAt(save.historia_farby.Count - 1);
			
			BakeCamera.instance.Bake();
		}
	}
	
	/// <summary>
	/// Restores all 32 slots from the newest pattern snapshot and redraws each through
	/// MakeSaveWzorek. That call reselects a brush through SetZnaczek, so the brush chosen before
	/// the undo is kept and selected again afterward.
	/// </summary>
	public void UndoWzorek()
	{
		if (save.historia_wzorkow.Count > 0)
		{
			Materialy zapamietany_material = wybrany_material;
			PasekWzorkow[] ps = save.historia_wzorkow[save.historia_wzorkow.Count - 1];
			
			for (int i = 0; i != 32; i++)
			{
				save.save_wzorkow[i].material_id = ps[i].material_id;
				save.save_wzorkow[i].pasek_y = ps[i].pasek_y;
				
				instance.MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
			}

			save.historia_wzorkow.RemoveAt(save.historia_wzorkow.Count - 1);
			
			ClearMemory();
			SetZnaczek(zapamietany_material, false);
			BakeCamera.instance.Bake();
		}
	}
	
	private void Malowanie()
	{
		float pick_distance = 0, quadLen = 0;
		Vector3 mouse_pos = Vector3.zero;
		int height = 0;		
		
		//rozmiar
	   height =16;
		
		// Returns before the raycast, so with no brush or mode there is also no zoom.
		if (wybrany_material == null || malowanie_mode == MalowanieMode.None)
		{
			return;
		}
		
		RaycastHit[] hit = Physics.RaycastAll (Camera.main.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, 1 << 8);
		if (hit.Length > 0)
		{
			if ((Zoomer) && (Input.GetMouseButton(0)))
			{
				Vector3 punkt=hit[0].point;
				// The zoom target sits ZoomMoc of the way from ZoomerGrab to the hit. The camera
				// moves ZoomSpeed * 2 of the remaining gap per frame.
				finger_pos=Vector3.Lerp(ZoomerGrab.transform.position,punkt,ZoomMoc);
				Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,finger_pos,ZoomSpeed*2);
			}

			if (Input.GetMouseButton (0) ||Input.GetMouseButtonUp (0)) {
				mouse_pos = hit [0].point;
				mouse_pos.x = 0;
				
				// Local nearest search. Unlike FindNearest it leaves the shared neighbour fields
				// and Y range untouched.
				Transform najblizszy_punkt_kontrolny = null;
				float min_len = Mathf.Infinity;
				
				for (int i = 0; i != PunktyKontrolne.Length; i++) {
					float len = Vector3.Distance (PunktyKontrolne [i].position, hit [0].point);
					if (len < min_len) {
						najblizszy_punkt_kontrolny = PunktyKontrolne [i];
						min_len = len;
					}
				}

				Vector3 najblizszy_punkt_kontrolny_z = najblizszy_punkt_kontrolny.localScale;
				najblizszy_punkt_kontrolny_z.y = 0;

				quadLen = najblizszy_punkt_kontrolny_z.x;

				// Same edge formula as shaping but without neighbours: x 1.5 gives 1.3, and x 0.5
				// gives 0.7.
				if (najblizszy_punkt_kontrolny_z.x > 1) {
					quadLen = najblizszy_punkt_kontrolny_z.x - Mathf.Abs (1f - najblizszy_punkt_kontrolny_z.x) * 0.4f;
				} else {
					quadLen = najblizszy_punkt_kontrolny_z.x + Mathf.Abs (1f - najblizszy_punkt_kontrolny_z.x) * 0.4f;
				}
				pick_distance = Vector3.Distance(mouse_pos, hit[0].point);
				
				// Converts the distance below the top ring into a marker row. Three units below
				// gives (int)16.32 = 16, then 32 - 16 = 16, then 18 after the +2, clamped to
				// 0..32.
				int pos_y = (int)((PunktyKontrolne [PunktyKontrolne.Length - 1].transform.position.y - mouse_pos.y) / 6f * 32f * 1.02f);
				pos_y = 32 - pos_y;
				pos_y = Mathf.Clamp (pos_y + 2, 0, 32);
				
				ClearMarker ();
				
				// Acts only when the hit is within the ring's edge and below the top ring.
				if (pick_distance < quadLen) {
					if (mouse_pos.y < PunktyKontrolne [PunktyKontrolne.Length - 1].transform.position.y) {
						if (malowanie_mode != MalowanieMode.Farby) {
							PasteMarker (pos_y, wybrany_material.Height);
						}
						// One colour snapshot per press, taken before the first paint of that
						// press.
						if (Input.GetMouseButtonDown (0) && malowanie_mode == MalowanieMode.Farby) {
							UpdateHistorieMalowania ();
						}
						
						if (malowanie_mode == MalowanieMode.Farby) {
							
							// Paint rows run at twice the marker resolution. Three units below
							// gives 16 * 2 = 32, then 64 - 32 = 32, clamped to 0..63.
							pos_y = (int)((PunktyKontrolne [PunktyKontrolne.Length - 1].transform.position.y - mouse_pos.y) / 6f * 32f * 1.02f) * 2;
							pos_y = 64 - pos_y;
							pos_y = Mathf.Clamp (pos_y, 0, 63);
							
							PasteFarbe (pos_y);
						}
					}
				}
			}

			if (Input.GetMouseButtonUp (0)) {
				ClearMarker ();

				if (pick_distance < quadLen) {
					if (mouse_pos.y < PunktyKontrolne [PunktyKontrolne.Length - 1].transform.position.y)
				   if (malowanie_mode == MalowanieMode.Wzorki) {
						// Pattern start slot on release. Three units below with a brush height of
						// 4 gives 16 - 4 - 2 = 10.
						int pos_y = (int)((PunktyKontrolne [PunktyKontrolne.Length - 1].transform.position.y - mouse_pos.y) / 6f * 32f * 1.02f);
						pos_y = pos_y - wybrany_material.Height;
						pos_y = pos_y - 2;

						// The snapshot is taken only when the marker lit a row while the button
						// was held.
						if (podswietlonyPasek) {
							UpdateHistorieWzorkow (pos_y);
						}
						PasteTexture (pos_y);
					}
				}
			}
		}
		
		// Runs on every release, even one that missed the vessel, to refresh the match score and
		// hide the marker.
		if (Input.GetMouseButtonUp (0)) {
			OrderPreview.instance.UpdatePodobienswo();
			ClearMarker ();
		}
	}
	
	private void UpdateHistorieMalowania()
	{
		Color[] colors_z_textury = TeksturaKolorow.GetPixels();
		
		// The oldest snapshot is dropped once more than 10 are held, so at most 11 are kept.
		if (save.historia_farby.Count > 10)
		{
			save.historia_farby.RemoveAt(0);
		}
		
		save.historia_farby.Add(colors_z_textury);
		save.history_updated = false;
	}
	
	private void UpdateHistorieWzorkow(int id_paska)
	{
		if (Znaczek == null)
		{
			return;
		}
		
		// Field-by-field copies, so later writes to save_wzorkow do not change the snapshot.
		PasekWzorkow[] ps = new PasekWzorkow[32];
		
		for (int i = 0; i != 32; i++)
		{
			ps[i] = new PasekWzorkow();
			ps[i].material_id = save.save_wzorkow[i].material_id;
			ps[i].pasek_y = save.save_wzorkow[i].pasek_y;
		}
		
		// Same cap as the colour history: at most 11 snapshots.
		if (save.historia_wzorkow.Count > 10)
		{
			save.historia_wzorkow.RemoveAt(0);
		}
		
		save.historia_wzorkow.Add(ps);
		
		// Rows that run past slot 0 or 31 are not drawn, so they are not saved either.
		for (int i = 0; i != wybrany_material.Height; i++)
		{
			int id = id_paska + i;
			if (id < 0 || id > 31)
				continue;
			save.save_wzorkow[id].material_id = wybrany_material.id;
			save.save_wzorkow[id].pasek_y = i;
		}
		
		save.history_updated = false;
	}
	public bool isWholeBlack()
	{
		// Counts two colour rows for each stripe across the vessel's height. It then checks only
		// that many rows (at most the whole texture) at the end of the pixel array, testing them
		// for grey at a level no higher than 0.05.
		int pos_y = (int)((PunktyKontrolne [PunktyKontrolne.Length - 1].transform.position.y - PunktyKontrolne [0].transform.position.y) / 6f * 32f * 1.02f * 2);
		Color[] colorsPo = TeksturaKolorow.GetPixels ();
		// GetPixels runs row by row from the bottom, so the last pos_y * width entries are the top
		// pos_y rows. Max(0) keeps the start index from going negative when pos_y exceeds the
		// texture height.
		for (int i = Mathf.Max (0, colorsPo.Length - pos_y * TeksturaKolorow.width); i < colorsPo.Length; i++)
		{
			if(colorsPo[i].r!=colorsPo[i].g || colorsPo[i].g!=colorsPo[i].b)
			{
				return false;
			}
			if(colorsPo[i].r>0.05f)
			{
				return false;
			}
		}

		return true;
	}
	private void PasteFarbe(int pos_y)
	{
		// Blends the row 5% toward the brush colour per frame, so holding still leaves 0.95^n of
		// the old difference: about half after 14 frames. The same colour is written to columns
		// 0–7 of rows pos_y and pos_y + 1.
		Color old_color = TeksturaKolorow.GetPixel (0, pos_y);
		old_color = Color.Lerp (old_color, znaczek_data [0], 0.05f);
		
		TeksturaKolorow.SetPixel (0, pos_y, old_color);
		TeksturaKolorow.SetPixel (1, pos_y, old_color);
		TeksturaKolorow.SetPixel (2, pos_y, old_color);
		TeksturaKolorow.SetPixel (3, pos_y, old_color);
		TeksturaKolorow.SetPixel (4, pos_y, old_color);
		TeksturaKolorow.SetPixel (5, pos_y, old_color);
		TeksturaKolorow.SetPixel (6, pos_y, old_color);
		TeksturaKolorow.SetPixel (7, pos_y, old_color);

		TeksturaKolorow.SetPixel (0, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (1, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (2, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (3, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (4, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (5, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (6, pos_y + 1, old_color);
		TeksturaKolorow.SetPixel (7, pos_y + 1, old_color);

		TeksturaKolorow.Apply(false);
		
		BakeCamera.instance.Bake();

		// A colour not seen yet is recorded while fewer than three are stored, and the flag
		// reflects whether three are now stored.
		bool added = false;
		for (int i = 0; i < usedColorsNo; i++)
		{
			if (usedColors[i] == znaczek_data[0])
			{
				added = true;
			}
		}

		if (!added)
		{
			if (usedColorsNo < 3)
			{
				usedColors[usedColorsNo++] = znaczek_data[0];
			}
			if (usedColorsNo == 3)
			{
				used3DifferentColors = true;
			}
			else
			{
				used3DifferentColors = false;
			}
		}
	}
	
	/// <summary>
	/// Refills the buffer with transparent black and uploads the whole marker each call.
	/// </summary>
	public void ClearMarker()
	{
		if (empty_marker == null)
		{
			return;
		}
		
		for (int i = 0; i != empty_marker.Length; i++)
		{
			empty_marker[i] = new Color(0, 0, 0, 0);
		}
		
		TeksturaMarkera.SetPixels(empty_marker);
		TeksturaMarkera.Apply(false);
	}

	/// <summary>
	/// A height of 0 is treated as 1. The colour pulses between 0.5 and 1.0 over time. Rows run
	/// from pos_y up to pos_y + height, capped at 32. With pos_y 32 no row is lit, and
	/// podswietlonyPasek stays false.
	/// </summary>
	private void PasteMarker(int pos_y, int height)
	{
		if (height == 0)
		{
			height = 1;
		}
		
		Color color;
		
		float d = 0.5f + Mathf.PingPong(Time.time, 0.5f);
		
		color.r = d;
		color.g = d;
		color.b = d;
		color.a = d;
		
		int t = Mathf.Clamp(pos_y + height, 0, 32);
		podswietlonyPasek = false;
		for (int i = pos_y; i != t; i++)
		{
			podswietlonyPasek = true;
			TeksturaMarkera.SetPixel(0, i, color);
			TeksturaMarkera.SetPixel(1, i, color);
			TeksturaMarkera.SetPixel(2, i, color);
			TeksturaMarkera.SetPixel(3, i, color);
			TeksturaMarkera.SetPixel(4, i, color);
			TeksturaMarkera.SetPixel(5, i, color);
			TeksturaMarkera.SetPixel(6, i, color);
			TeksturaMarkera.SetPixel(7, i, color);
		}
		
		TeksturaMarkera.Apply(false);
	}

	/// <summary>
	/// Spreads the brush over Height consecutive stripes, each showing a 1/Height slice flipped by
	/// the negative scale. For Height 4 the offsets are 1, 0.75, 0.5 and 0.25 with a scale of
	/// -0.25. Slots outside 0..31 are skipped, but the slice counter still advances.
	/// </summary>
	private void PasteTexture(int pos_y)
	{
		float current_len = 0;
		float one_step_height = 1.0f / wybrany_material.Height;
		
		for (int i = 0; i != wybrany_material.Height; i++)
		{
			if (pos_y >= 0 && pos_y <= 31)
			{
				Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
				Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0, 1f - current_len));
				Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -one_step_height));

			}
			pos_y++;
			current_len += one_step_height;
		}
		BakeCamera.instance.Bake();
	}

	/// <summary>
	/// Draws a single slice pasek_y into one slot, sized by wybrany_material, which
	/// MakeSaveWzorek's SetZnaczek call sets just before.
	/// </summary>
	private void PasteTexturePasek(int pos_y, int pasek_y)
	{
		float current_len = 0;
		float one_step_height = 1.0f / wybrany_material.Height;

		
		current_len += one_step_height * pasek_y;
		
		if (pos_y >= 0 && pos_y <= 31)
		{
			Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
			Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0, 1f - current_len));
			Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -one_step_height));
		}
	}
	
	public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
	{
		// An empty slot id of -1 is replaced by 200 before the lookup.
		if (material_id == -1)
		{
			material_id = 200;
		}
		Materialy material = Inventory.instance.getInventoryItemByID(material_id);
		
		SetZnaczek(Inventory.instance.getInventoryItemByID(material_id), false);
		if (Znaczek == null)
		{
			return;
		}
		
		int t =pozycja_y;
		
		// Version 0 records are drawn one slot lower with the slice index mirrored: Height 4 and
		// pasek 0 become slice 3. Save writes version 1, which is used as stored.
		if (save.version == 0)
		{
			t--;
			
			PasteTexturePasek(t, material.Height - pasek_y - 1);
		}
		else
		{
			PasteTexturePasek(t, pasek_y);
		}
	}
	
	public void Reset(bool instant)
	{
		// The instant path restores the chosen clay texture at unit scale and clears all stripes,
		// colours, used colours, pattern slots and pattern history. It then builds a random vessel
		// at once and bakes.
		if (instant)
		{	
			if (wybrana_glina == null)
				wybrana_glina = Inventory.instance.DefaultGlina;
			GlinaMaterial.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load ("_brushes/"+wybrana_glina.TeksturaName));
			GlinaMaterial.renderer.material.SetTextureScale("_MainTex",Vector2.one);

			for (int i = 0; i != Stripes.Length; i++)
			{
				Stripes[i].material.SetTexture("_MainTex", null);
			}

			//colory
			FillTexture(TeksturaKolorow, ClearColor);
			usedColors = new Color[3];
			usedColorsNo = 0;
						
			if (save != null)
			{
				for (int i = 0; i != 32; i++)
				{
					save.save_wzorkow[i].material_id = -1;
					save.save_wzorkow[i].pasek_y = 0;
				}
				
				save.historia_wzorkow.Clear();
			}
			
			
			
			makeRandomDzbanek(instant);
			
			OrderPreview.instance.UpdatePodobienswo();
			
			BakeCamera.instance.Bake();
			return;
		}
		else
		{
			// Outside demo, the Gniecenie path starts the animated Reset with fresh targets. The
			// Malowanie and None paths wipe decoration and both histories but keep the shape.
			if (!demo_mode)
			{
				if (tool_mode == ToolMode.Gniecenie)
				{
					tool_mode = ToolMode.Reset;
					reset_start_time = Time.time;
					makeRandomDzbanek(instant);
				}
				
				if (tool_mode == ToolMode.Malowanie || tool_mode == ToolMode.None)
				{
					for (int i = 0; i != Stripes.Length; i++)
					{
						Stripes[i].material.SetTexture("_MainTex", null);
					}
					
					//colory
					FillTexture(TeksturaKolorow, ClearColor);

					if (save != null)
					{
						for (int i = 0; i != 32; i++)
						{
							save.save_wzorkow[i].material_id = -1;
							save.save_wzorkow[i].pasek_y = 0;
						}

						save.historia_wzorkow.Clear();
						save.historia_farby.Clear();
				
						BakeCamera.instance.Bake();
					}
				}
			}
			else
			{
				// In demo each call re-targets one more ring.
				tool_mode = ToolMode.Demo;
				reset_start_time = Time.time;
				makeRandomDzbanekDemo(instant);
			}
		}
		OrderPreview.instance.UpdatePodobienswo();
	}
	
	/// <summary>
	/// Height is drawn from 0.2..0.4 and each ring from 0.9..1.1 on x and z with y 1. When not
	/// instant, the Reset block of Update eases toward these values.
	/// </summary>
	private void makeRandomDzbanek(bool instant)
	{
		reset_height_random = 0.3f + Random.Range(-0.1f, 0.1f);
		
		if (instant)
		{
			height_control = reset_height_random;
			height_control_target = reset_height_random;
		}
		
		for (int i = 0; i != PunktyKontrolne.Length; i++) 
		{
			Vector3 t;
			
			t.x = Random.Range(0.9f, 1.1f);
			t.y = 1.0f;
			t.z = Random.Range(0.9f, 1.1f);

			reset_scales_random[i] = t;
			
			if (instant)
			{
				PunktyKontrolne[i].localScale = t;
			}
		}
		
		UpdateHeight();
	}
	
	/// <summary>
	/// Changes one ring per call, cycling through the indices. The height target stays at the
	/// current height until the cycle wraps, when a new target is drawn from 0.3..0.9. The chosen
	/// ring gets a width of 0.3..2 with z within ±0.2 of x.
	/// </summary>
	private void makeRandomDzbanekDemo(bool instant)
	{
		reset_height_random = height_control;
		int loc_id = demo_ctrl_point;
		demo_ctrl_point++;
		
		if (demo_ctrl_point == PunktyKontrolne.Length)
		{
			reset_height_random = 0.5f + Random.Range(-0.2f, 0.4f);
			demo_ctrl_point = 0;
		}
		
		for (int i = 0; i != PunktyKontrolne.Length; i++) 
		{
			if (i == loc_id)
			{
				Vector3 t;
				t.x = Random.Range(0.3f, 2f);
				t.y = 1.0f;
				t.z = t.x + Random.Range(-0.2f, 0.2f);
				reset_scales_random[i] = t;
			}
		}
		
		UpdateHeight();
	}
	
	public void ActivateMode(ToolMode new_mode)
	{
		tool_mode =	new_mode; 
	}

		
	/// <summary>
	/// In shaping the selection becomes the clay, in painting it becomes the brush, and in any
	/// other mode it is ignored.
	/// </summary>
	public void onSelectorButton(Materialy selection)
	{
		if (tool_mode == ToolMode.Gniecenie)
		{
			SetGlinka(selection);
		}

		if (tool_mode == ToolMode.Malowanie)
		{
			SetZnaczek(selection, true);
		}
	}
	
	/// <summary>
	/// A null argument falls back to MeshDefaultowy. Init runs after every mesh swap, and the save
	/// is marked as changed.
	/// </summary>
	public void SetMesh(Materialy_Ornament new_mesh)
	{
		save.history_updated = false;

		if (new_mesh)
		{
			MeshFilterDzbanka.sharedMesh = new_mesh.Mesh;
			SkinnedMesh.instance.Szew = new_mesh.GetSzew();
		} 
		else
		{
			MeshFilterDzbanka.sharedMesh = MeshDefaultowy.Mesh;
			SkinnedMesh.instance.Szew = MeshDefaultowy.GetSzew();
		}
		SkinnedMesh.instance.Init();
	}
	
	/// <summary>
	/// Records the clay id and reapplies the unbaked clay textures through Wypal(false).
	/// </summary>
	public void SetGlinka(Materialy nowa_glinka)
	{
		if (nowa_glinka == null)
			return;
		
		save.glinka_id = nowa_glinka.id;

		wybrana_glina = nowa_glinka;
		Wypal (false);
		BakeCamera.instance.Bake();
	}
	
	public void ClearMemory()
	{
	}
	
	/// <summary>
	/// Ornament items swap the vessel mesh through PotterWheel and record ornament_id, leaving the
	/// brush unchanged. Other items become the brush, with their pixels read only for paint
	/// brushes, so znaczek_data keeps the last paint brush's pixels. A null item clears the brush.
	/// </summary>
	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
	{
		if(nowy_znaczek!=null)
		{
		
		if(nowy_znaczek.Kategoria!=ShopCategory.Ornaments)
		{
			wybrany_material=nowy_znaczek;
			Znaczek = (Texture2D)Resources.Load ("_brushes/"+nowy_znaczek.TeksturaName);

			if (nowy_znaczek.Farba == true)
			{
				znaczek_data = Znaczek.GetPixels();
			}
		}
		else
		{
			new_ornament= nowy_znaczek.gameObject.GetComponent(typeof(Materialy_Ornament)) as Materialy_Ornament; 
			save.ornament_id=nowy_znaczek.id;
			PotterWheel.instance.PodmienDzbanekOrnament();
		}
			if(clear_memory==true)
			{
				ClearMemory();
			}
		}else
		{
			wybrany_material=null;
		}
	}
	
	public void ChangeMesh()
	{
		SetMesh(new_ornament);
	}
	
	public DzbanekSave getSave()
	{
		return save;
	}
	
	public void Save()
	{
		if (save != null)
		{
			save.height = height_control;
			save.version = 1;
			save.save_farby = new Color[32];

			// Samples column 0 of every second row, 32 entries matching the two-row strokes of
			// PasteFarbe.
			for (int i = 0; i != 32; i++)
			{
				save.save_farby[i] = TeksturaKolorow.GetPixel(0, i * 2);
			}

			for (int i = 0; i != PunktyKontrolne.Length; i++) 
			{
				save.Skale[i] = PunktyKontrolne[i].localScale;
			}

			SaveGame.SetObject("TempDzban", save);
			PlayerPrefs.SetInt ("QuitWasOK", 1);
		}
		
	}

	//wypalanie tworzy w 3d obiekcie texture color, bump.

	public void Wypal(bool mode)
	{
		// bump_id is clamped to the lists it indexes: with id 5 and three bump textures, index 2
		// is used. true applies the baked colour, the bump map and the burned clay texture. false
		// restores the plain clay texture and ModelowanieBump at unit scale and zero offset.
		int bumpCounter=0;

		if (save!=null) {
			bumpCounter=save.bump_id;
		}

		if (mode==true) 
		{
			MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());
			int i=0;

			i=Mathf.Clamp(bumpCounter , 0,  wybrana_glina.TeksturaBump.Length-1);
			MeshZFreezowany.material.SetTexture("_BumpMap", (Texture2D)Resources.Load ("_brushes/"+wybrana_glina.TeksturaBump[i]));

			i=Mathf.Clamp(bumpCounter , 0,  wybrana_glina.TeksturaBurnedName.Length-1);
			GlinaMaterial.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load ("_brushes/"+wybrana_glina.TeksturaBurnedName[i]));
			
			UpdateTextures();
			
			BakeCamera.instance.Bake();

		}
		else 
		{
			MeshZFreezowany.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load ("_brushes/"+wybrana_glina.TeksturaName));
			MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,0));
			MeshZFreezowany.renderer.material.SetTextureScale("_MainTex",new Vector2(1.0f,1.0f));
			
			MeshZFreezowany.material.SetTexture("_BumpMap",ModelowanieBump);
			MeshZFreezowany.renderer.material.SetTextureOffset("_BumpMap",new Vector2(0,0));
			MeshZFreezowany.renderer.material.SetTextureScale("_BumpMap",new Vector2(1.0f,1.0f));
		}
	}
	
	public void Load(string name)
	{
		// A reset with the default clay runs first, so nothing from the previous vessel survives
		// when the record is applied.
		wybrana_glina = Inventory.instance.DefaultGlina;
		Reset(true);
		save = (DzbanekSave)SaveGame.GetObject(name, typeof(DzbanekSave));
		
		if (save != null)
		{
			height_control = save.height;

			wybrana_glina = Inventory.instance.getInventoryItemByID(save.glinka_id);

			if (wybrana_glina == null)
				wybrana_glina = Inventory.instance.DefaultGlina;

			Materialy ornament = Inventory.instance.getInventoryItemByID(save.ornament_id);

			if (ornament == null)
			{
				SetMesh(null);
			}
			else
			{
				Materialy_Ornament mm= ornament.gameObject.GetComponent(typeof(Materialy_Ornament)) as Materialy_Ornament;
				new_ornament = mm;
				SetMesh(mm);
			}

			for (int i = 0; i != PunktyKontrolne.Length; i++) 
			{
				PunktyKontrolne[i].localScale = save.Skale[i];
			}
			height_control_target = height_control;
			UpdateHeight();
			
			SaveGame.instance.loadHistory(save);
			
			// Named saves are always shown baked. "TempDzban" is shown baked only when the create
			// state is 2.
			if (name != "TempDzban")
			{
				Wypal(true);
			}
			else
			{
				if (SaveGame.getCreateState() == 2)
				{
					Wypal(true);
				}
				else
				{
					Wypal(false);
				}
			}
		}
		else
		{
			// An unreadable record falls back to a fresh save, an instant random vessel, unbaked
			// textures and the default mesh.
			Debug.LogError("Save sie nie wczytal!");
			save = new DzbanekSave();
			Reset(true);
			
			
			Wypal(false);
			
			GlinaMaterial.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load ("_brushes/"+wybrana_glina.TeksturaName));
	
			SetMesh(null);
		}
		
		height_control_target = height_control;
		UpdateHeight();
		wybrany_material=null;
		
		ClearMarker();
	}

	void   OnApplicationPause (bool aPause )
	{
		// The active menu can block saving. Otherwise the vessel is saved when the app is paused.
		if((GameMenu.instance)&&(GameMenu.instance.AktywneMenu.NieZapisujDzbanka))
		{
			return;
		}
		if(aPause)
		{
			Save();
		}
	}
	
	/// <summary>
	/// Fills the texture one row at a time from a single row-sized buffer, then uploads it without
	/// mipmaps.
	/// </summary>
	private void FillTexture(Texture2D tex, Color col)
	{
		Color[] col_tab = new Color[tex.width];
		
		for (int i = 0; i != tex.width; i++)
		{
			col_tab[i] = col;  
		}
		
		for (int i = 0; i != tex.height; i++)
		{
			tex.SetPixels(0, i, tex.width, 1, col_tab);
		}
		tex.Apply(false);
	}
	
	public void EnableDemoMode(bool onoff)
	{
		demo_mode = onoff;
		demo_timer = Time.time;
		// Entering demo saves first, so exiting can read the vessel back from "TempDzban" and ease
		// toward it in UnDemo.
		if (onoff) {
			Save();
		}
		if (!onoff)
		{
			tool_mode = ToolMode.UnDemo;
			undemo_time = Time.time;
			unDemo_save = (DzbanekSave)SaveGame.GetObject("TempDzban", typeof(DzbanekSave));
		}
	}

	public void LosujBumpa()
	{
		if (save!=null) {
			// The integer Random.Range excludes its maximum, so the id falls in 0..Length-1.
			save.bump_id = Random.Range (0, wybrana_glina.TeksturaBump.Length);
		}
	}
	
	private void DemoMode()
	{	
		// Every 0.5 seconds a non-instant Reset re-targets the next demo ring.
		if (demo_mode && Time.time > demo_timer + 0.5f)
		{
			demo_timer = Time.time;
			
			Reset(false);
		}
	}
}
