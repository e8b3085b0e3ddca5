/*
 * Shows GameManager's helicopter button while a collider on layer 11 is inside this trigger,
 * passing this helicopter to GameManager on entry, and hides the button on exit.
 */
using UnityEngine;

public class Heli : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            GameManager.instance.helicopterBtnOn(this.gameObject);
            GameManager.instance.btnHeli.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            GameManager.instance.btnHeli.SetActive(false);
        }
    }
}
