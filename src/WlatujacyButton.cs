/*
 * A button that slides itself left by DlugoscWylotu when tapped and back on the next tap, easing
 * each frame from its starting local position. Nothing happens while its renderer is not visible.
 */
using UnityEngine;

public class WlatujacyButton : MonoBehaviour {
    Camera GUICamera;
    Vector3 orginal_photo_pos;

    float slide_x;
    float slide_target;

    bool activated;
    bool started;

    public float DlugoscWylotu;

    void RefreshAspectRatio ()
    {
        // Takes the current local position as the new base from which slide offsets are measured.
        orginal_photo_pos = transform.localPosition;
    }

    // Use this for initialization
    void Start ()
    {
        GUICamera = GameMenu.instance.GUICamera;
        orginal_photo_pos = transform.localPosition;

        slide_x = 0.0f;
        slide_target = 0.0f;

        activated = false;
        started = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!renderer.isVisible)
            return;

        // Moves 20% of the way to slide_target each frame; a value of 1 means fully slid out.
        slide_x = Mathf.Lerp(slide_x, slide_target, 0.2f); //unosenie a zaniesienie
        Vector3 newpos = orginal_photo_pos;
        newpos.x -= slide_x * DlugoscWylotu;
        transform.localPosition = newpos;

        RaycastHit hit;
        // A toggle needs both the press and the release over the button; releasing elsewhere
        // cancels it.
        if (Input.GetMouseButtonDown(0) && collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100))
        {
            started = true;
        }

        if (Input.GetMouseButtonUp(0) && collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100) && started)
        {
            started = false;
            ToggleHide();
        }
        else if (Input.GetMouseButtonUp(0))
            started = false;
    }

    void ToggleHide()
    {
        // Flips the target between 0 and 1.
        slide_target = 1.0f - slide_target;
    }
}
