/*
 * Turns a mouse drag across layer 12 objects into the potter wheel's Mnoznik each frame. The
 * horizontal screen movement of the nearest hit adds to dx_target, dx eases toward it, and both
 * decay. Releasing the button or disabling the component resets them, and Mnoznik returns to 1.
 */
using UnityEngine;

public class WheelControl : MonoBehaviour
{
    public PotterWheel Wheel;

    private float dx_target;
    private float dx;
    private float prev_x;

    // Use this for initialization
    void Start()
    {
    }

    void OnDisable()
    {
        dx = 0;
        dx_target = 0;
        Wheel.Mnoznik = 1.0f;
    }

    void Update()
    {
        Wheel.Mnoznik = 1.0f;

        if (Input.GetMouseButton(0))
        {
            // The mask covers layers 12 and 13. The closest hit decides, so a layer 13 object in
            // front blocks the drag.
            RaycastHit[] hit = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, 1 << 12 | 1 << 13);

            if (hit.Length > 0)
            {
                RaycastHit t = new RaycastHit();
                float min_dist = Mathf.Infinity;
                for (int i = 0; i != hit.Length; i++)
                {
                    if (hit[i].distance < min_dist)
                    {
                        min_dist = hit[i].distance;
                        t = hit[i];
                    }
                }

                if (t.transform.gameObject.layer == 12)
                {
                    // Uses dx from the previous frame: dx 4 gives Mnoznik -3.
                    Wheel.Mnoznik = -dx * 0.5f * 1.5f;

                    // A prev_x of exactly 0 means no earlier sample, so the first frame of a drag
                    // only records a position.
                    if (prev_x > 0 || prev_x < 0)
                        dx_target += Camera.main.WorldToScreenPoint(t.point).x - prev_x;

                    prev_x = Camera.main.WorldToScreenPoint(t.point).x;
                }

            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            prev_x = 0;
            dx = 0;
            dx_target = 0;
        }

        // With factor 0.8, dx moves 80 percent toward its target each frame, and the target
        // shrinks to 20 percent, so 10 becomes 2.
        dx = Mathf.Lerp(dx, dx_target, 0.8f);
        dx_target = Mathf.Lerp(dx_target, 0, 0.8f);

    }
}
