/*
 * Moves the object along its facing at 300 units per second.
 */
using UnityEngine;

public class MainCameraMove : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        transform.position += transform.forward * 300 * Time.deltaTime;
    }
}
