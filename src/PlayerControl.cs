/*
 * Flies the player on a rope. The joystick steers yaw and camera pitch, and holding Space anchors
 * a rope where the camera looks and pulls the body toward it. A hard impact kills the player and
 * ends the game once the body almost stops.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Rope reach and speed cap, in world units and units per second.
    /// </summary>
    private const float at_dist = 2000, max_speed = 200;
    private DzJoystick js;
    private bool is_attach;
    private Vector3 at_pos;
    private Transform camera, ver;
    public Transform death_red, death_trup;
    private bool is_death;


    // Use this for initialization
    void Start()
    {
        js = FindObjectOfType<DzJoystick>();
        // The first child is used as the aiming camera and the second as the rope visual.
        camera = transform.GetChild(0);
        ver = transform.GetChild(1);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, js.GetHorizontalAxis() * Time.deltaTime * 50);
        camera.Rotate(Vector3.right, -js.GetVerticalAxis() * Time.deltaTime * 50);
        // Key events last one frame, and a frame may run no physics step, so they are read here.
        if (Input.GetKeyDown(KeyCode.Space))
            Attache();
        if (Input.GetKeyUp(KeyCode.Space))
            Detach();

    }

    void FixedUpdate()
    {

        if (is_death)
            Detach();
        if (is_attach)
        {
            // A pull of 25 toward the anchor plus 10 upward, applied as acceleration so mass has
            // no effect. The rope is stretched along Z to the anchor distance.
            GetComponent<Rigidbody>().AddForce((at_pos - transform.position).normalized * 25 + Vector3.up * 10, ForceMode.Acceleration);
            ver.localScale = new Vector3(1, 1, (at_pos - transform.position).magnitude);
            ver.LookAt(at_pos);
        }
        else
            ver.localScale = new Vector3(1, 1, 1);
        if (GetComponent<Rigidbody>().velocity.magnitude > max_speed)
            GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * max_speed;
        if (is_death)
        {
            if (GetComponent<Rigidbody>().velocity.sqrMagnitude < 1)
            {
                GameMenu.Instance.OnEnd(false);
            }
        }
    }

    public void Attache()
    {
        RaycastHit ht;
        // The ray starts 2 units ahead of and 1 unit right of the camera; a miss leaves the rope
        // state unchanged.
        if (Physics.Raycast(camera.position + camera.forward * 2 + camera.right, camera.forward, out ht, at_dist))
        {
            is_attach = true;
            at_pos = ht.point;
        }
    }

    public void Detach()
    {
        is_attach = false;
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.relativeVelocity.magnitude > 100)
        {
            Death();
        }
    }

    private void Death()
    {
        // Tumbles the body on every fatal hit, while the steps below run only on the first.
        transform.eulerAngles = new Vector3(Random.Range(-90, 90), Random.Range(-90, 90), Random.Range(-90, 90));
        if (is_death)
            return;
        death_red.gameObject.SetActive(true);
        death_trup.gameObject.SetActive(true);
        death_trup.SetParent(null);
        GameObject.Find("UserPanel").SetActive(false);
        is_death = true;
    }
}
