using UnityEngine;
using CnControls;

public class HeliController : MonoBehaviour
{
    public float turnSpeed = 60f;
    public float speed = 20f;

    void Update()
    {
        // The joystick turns the helicopter (horizontal) and flies it forward or back (vertical).
        transform.rotation *= Quaternion.Euler(0, CnInputManager.GetAxis("HorizontalJoystick") * turnSpeed * Time.deltaTime, 0);
        transform.position += transform.forward * (CnInputManager.GetAxis("VerticalJoystick") * speed * Time.deltaTime);
    }
}
