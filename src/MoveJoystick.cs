/*
 * Turns pointer touches on a UI pad into a movement direction. The knob follows the touch but is
 * clamped to movementRange around the pad's centre. The direction and angle are static, so game
 * code reads them without holding a reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{

    public int movementRange;
    public RectTransform buttonBack;
    public RectTransform buttonKnob;
    public static Vector2 direction;
    public static float angle;


    public void Reset()
    {
        buttonKnob.position = buttonBack.position;
        direction = Vector2.zero;
    }

    void MyUpdate(PointerEventData data)
    {

        Vector2 touchPos = new Vector2(data.position.x, data.position.y);
        Vector2 buttonPos = buttonBack.position;

        Vector2 dir = touchPos - buttonPos;
        // A touch exactly on the centre leaves direction and angle unchanged.
        if (dir.sqrMagnitude > 0)
        {

            if (dir.magnitude > movementRange)
            {
                // Example: range 100 with a touch 150 px to the right puts the knob 100 px right,
                // with direction (1, 0) and angle 0.
                touchPos = buttonPos + dir.normalized * movementRange;
            }
            buttonKnob.position = touchPos;

            direction = dir.normalized;
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

    }
    public void OnDrag(PointerEventData eventData)
    {
        MyUpdate(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {


        MyUpdate(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }
}
