/*
 * Drives an on-screen stick from the keyboard or gamepad axes or from a single captured touch, and
 * reports its deflection as two axes in [-1, 1]. Stick positions are in viewport units, while
 * distances and the radius are in screen pixels. So each comparison converts def_pos to pixels
 * first, and each placement converts back.
 */
using UnityEngine;

public class DzJoystick : MonoBehaviour
{
    private int fingerId;
    private bool is_on;
    private Transform stick;

    /// <summary>
    /// Start overwrites this with the Stick child's starting position, which becomes the stick's
    /// rest point and centre.
    /// </summary>
    private Vector3 def_pos = new Vector3(0.3f, 0.3f, 0);
    public float radius_pixels = 100;

    // Use this for initialization
    void Start()
    {
        stick = transform.FindChild("Stick");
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
        // Axis input wins over touch: the stick is pushed up to radius_pixels from the centre in
        // the axis direction.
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
                // With no finger captured, the first touch within twice the radius of the centre
                // captures the stick. After that, only that fingerId moves it.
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
            // The captured finger is gone, so capture is released and the stick returns to rest.
            if (is_on && !is_one_on)
                is_on = false;
            if (!is_on)
            {
                stick.position = def_pos;
            }
        }
        else
        {
            is_on = false;
            stick.position = def_pos;
        }
    }

    /// <summary>
    /// Clamps the stick to a circle around the centre: with radius 100, a touch 150 px right of
    /// centre puts the stick 100 px right.
    /// </summary>
    void SetStickPos(Vector3 screen_pos)
    {
        if ((Camera.main.ViewportToScreenPoint(def_pos) - screen_pos).magnitude < radius_pixels)
            stick.position = Camera.main.ScreenToViewportPoint(screen_pos);
        else
            stick.position = Camera.main.ScreenToViewportPoint(Camera.main.ViewportToScreenPoint(def_pos) + (screen_pos - Camera.main.ViewportToScreenPoint(def_pos)).normalized * radius_pixels);
    }

    public float GetHorizontalAxis()
    {
        // The viewport offset is scaled to pixels, divided by the radius and clamped; a stick 50
        // px left of centre with radius 100 gives -0.5.
        if (Camera.main.ViewportToScreenPoint(stick.position - def_pos).x / radius_pixels > 1)
            return 1;
        if (Camera.main.ViewportToScreenPoint(stick.position - def_pos).x / radius_pixels < -1)
            return -1;
        return Camera.main.ViewportToScreenPoint(stick.position - def_pos).x / radius_pixels;
    }

    public float GetVerticalAxis()
    {
        if (Camera.main.ViewportToScreenPoint(stick.position - def_pos).y / radius_pixels > 1)
            return 1;
        if (Camera.main.ViewportToScreenPoint(stick.position - def_pos).y / radius_pixels < -1)
            return -1;
        return Camera.main.ViewportToScreenPoint(stick.position - def_pos).y / radius_pixels;
    }
}
