/*
 * Sets the shared Gun.isFire flag while a pointer is held down on this element and clears it on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ButtonUpDownScript : EventTrigger
{

    // Use this for initialization
    void Start()
    {

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
		Gun.isFire = true;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
		Gun.isFire = false;

    }

}
