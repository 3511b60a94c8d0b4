/*
 * Works as an on-screen stick driven by the keyboard or gamepad axes or one captured touch,
 * returning deflection per axis in [-1, 1]. Every read and write looks up the child named Stick by
 * name, so each method needs that child to exist. Its position is treated as viewport coordinates
 * while distances use screen pixels.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
    private int fingerId;
    private bool is_on;

    /// <summary>
    /// Replaced in Start by the Stick child's position, which then serves as the rest point.
    /// </summary>
    private Vector3 def_pos = new Vector3(0.3f, 0.3f, 0);
    public float radius_pixels = 100;

    // Use this for initialization
    void Start()
    {
        def_pos = transform.FindChild("Stick").position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Camera.main == null)
            return;
        Vector3 vec = Vector3.zero;
        vec.y = Input.GetAxis("Vertical");
        vec.x = Input.GetAxis("Horizontal");
        // Any nonzero axis input takes priority and places the stick up to the radius from the
        // centre along the input direction.
        if (vec != Vector3.zero)
        {
            SetStickPos(Camera.main.ViewportToScreenPoint(def_pos) + vec * radius_pixels);
        }
        else if (Input.touchCount > 0)
        {
            bool is_one_on = false;
            foreach (Touch touch in Input.touches)
            {
                vec = new Vector3(touch.position.x, touch.position.y, 0);
                // A touch within 2 * radius_pixels of the centre captures the stick. Later touches
                // only matter if they carry the captured fingerId.
                if (!is_on)
                {
                    if ((vec - Camera.main.ViewportToScreenPoint(def_pos)).magnitude < radius_pixels * 2)
                    {
                        fingerId = touch.fingerId;
                        is_one_on = true;
                        SetStickPos(vec);
                        is_on = true;
                    }
                }
                else
                    if (touch.fingerId == fingerId)
                    {
                        SetStickPos(vec);
                        is_one_on = true;
                    }
            }
            // No touch this frame matched the captured finger, so the capture ends and the stick
            // snaps back to rest.
            if (is_on && !is_one_on)
                is_on = false;
            if (!is_on)
            {
                transform.FindChild("Stick").position = def_pos;
            }
        }
        else
        {
            is_on = false;
            transform.FindChild("Stick").position = def_pos;
        }
    }

    void SetStickPos(Vector3 screen_pos)
    {
        // Outside the radius, the point is pulled back onto the circle: radius 100 and a touch 300
        // px above centre place the stick 100 px above.
        if ((Camera.main.ViewportToScreenPoint(def_pos) - screen_pos).magnitude < radius_pixels)
            transform.FindChild("Stick").position = Camera.main.ScreenToViewportPoint(screen_pos);
        else
            transform.FindChild("Stick").position = Camera.main.ScreenToViewportPoint(Camera.main.ViewportToScreenPoint(def_pos) + (screen_pos - Camera.main.ViewportToScreenPoint(def_pos)).normalized * radius_pixels);
    }

    public float GetHorizontalAxis()
    {
        // Pixel offset divided by the radius, clamped to [-1, 1]; 200 px right of centre with
        // radius 100 returns 1.
        if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).x / radius_pixels > 1)
            return 1;
        if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).x / radius_pixels < -1)
            return -1;
        return Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).x / radius_pixels;
    }

    public float GetVerticalAxis()
    {
        if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).y / radius_pixels > 1)
            return 1;
        if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).y / radius_pixels < -1)
            return -1;
        return Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).y / radius_pixels;
    }
}
