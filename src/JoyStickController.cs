/*
 * Turns a mouse or touch drag into hero movement commands. While the button is held and the
 * pointer stays within maxRadius of the knob's resting position, Update moves the knob under the
 * pointer and MakeDirection maps the drag angle to one of six directions. lastPressed is shared
 * state: each new direction first releases the old one through UnPress and then presses its own on
 * HeroController. MouseUp releases and recenters everything.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoyStickController : MonoBehaviour
{
    /// <summary>
    /// The knob's resting anchored position, captured in Start; the radius test and the direction
    /// angle are both measured from it.
    /// </summary>
    private Vector2 defPosition;
    private bool isTouched = false;
    /// <summary>
    /// Drag limit in the parent's unscaled units; going past it counts as letting go.
    /// </summary>
    private float maxRadius = 160;
    private const string TOP = "top";
    private const string RIGHT_TOP = "right_top";
    private const string LEFT_TOP = "left_top";
    private const string RIGHT = "right";
    private const string LEFT = "left";
    private const string BOTTOM = "bottom";
    /// <summary>
    /// Direction currently held on the hero, or empty when none; it stops each Down call from
    /// repeating every frame.
    /// </summary>
    private string lastPressed = string.Empty;
    private HeroController heroController;

    // Start is called before the first frame update
    void Start()
    {
        defPosition = GetComponent<RectTransform>().anchoredPosition;
        heroController = GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isTouched = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            MouseUp();
        }

        if (isTouched == true)
        {
            if (IsInRadius() == true)
            {
                // Dividing by the parent's scale turns screen pixels into the parent's unscaled
                // units, so they compare with defPosition.
                float x = Input.mousePosition.x / transform.parent.localScale.x;
                float y = Input.mousePosition.y / transform.parent.localScale.y;

                GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
                MakeDirection(defPosition, GetComponent<RectTransform>().anchoredPosition);
            }
            else
            {
                // After leaving the radius, isTouched stays false until the next button press,
                // even if the button is still held.
                MouseUp();
            }

        }
    }

    private void MouseUp()
    {
        UnPress();
        isTouched = false;
        GetComponent<RectTransform>().anchoredPosition = defPosition;
        lastPressed = string.Empty;
    }

    private void MakeDirection(Vector2 defPosition, Vector2 newPosition)
    {
        // Angle in degrees of the center seen from the pointer: 0 is straight down, 90 left, 180
        // or -180 up, -90 right. Example: pointer 30 right and 30 up gives atan2(-30, -30), about
        // -135, so RIGHT_TOP.
        float angle = Mathf.Atan2(defPosition.x - newPosition.x, defPosition.y - newPosition.y) * 180 / Mathf.PI;

        // Bounds are strict, so an angle of exactly 0 or one on a wedge boundary reaches the final
        // else.
        if ((angle < 67.5 && angle > 0) || (angle > -67.5 && angle < 0))
        {
            if (lastPressed != BOTTOM)
            {
                print(BOTTOM);
                UnPress();
                heroController.BottomDown();
                lastPressed = BOTTOM;
            }
        }
        else if (angle < 112.5 && angle > 67.5)
        {
            if (lastPressed != LEFT)
            {
                print(LEFT);
                UnPress();
                heroController.LeftDown();
                lastPressed = LEFT;
            }
        }
        else if (angle < 157.5 && angle > 112.5)
        {
            if (lastPressed != LEFT_TOP)
            {
                print(LEFT_TOP);
                UnPress();
                heroController.LeftTopDown();
                lastPressed = LEFT_TOP;
            }
        }
        else if (angle < -157.5 || angle > 157.5)
        {
            if (lastPressed != TOP)
            {
                print(TOP);
                UnPress();
                heroController.TopDown();
                lastPressed = TOP;
            }
        }
        else if (angle < -112.5 && angle > -157.5)
        {
            if (lastPressed != RIGHT_TOP)
            {
                print(RIGHT_TOP);
                UnPress();
                heroController.RightTopDown();
                lastPressed = RIGHT_TOP;
            }
        }
        else if (angle < -67.5 && angle > -112.5)
        {
            if (lastPressed != RIGHT)
            {
                print(RIGHT);
                UnPress();
                heroController.RightDown();
                lastPressed = RIGHT;
            }
        }
        else
        {
            print("Undefined");
        }
    }

    private void UnPress()
    {
        // An empty lastPressed matches no case, so nothing is released.
        switch (lastPressed)
        {
            case LEFT:
                heroController.LeftUp();
                break;
            case LEFT_TOP:
                heroController.LeftTopUp();
                break;
            case RIGHT:
                heroController.RightUp();
                break;
            case RIGHT_TOP:
                heroController.RightTopUp();
                break;
            case TOP:
                heroController.TopUp();
                break;
            case BOTTOM:
                heroController.BottomUp();
                break;
        }
    }

    private bool IsInRadius()
    {
        float x = Input.mousePosition.x / transform.parent.localScale.x;
        float y = Input.mousePosition.y / transform.parent.localScale.y;

        var distance1 = defPosition.x - x;
        var distance2 = defPosition.y - y;

        if (distance1 < 0f)
        {
            distance1 *= -1f;
        }

        if (distance2 < 0f)
        {
            distance2 *= -1f;
        }

        var radius = Mathf.Sqrt(distance1 * distance1 + distance2 * distance2);

        // The comparison is strict: an offset of (96, 128) has a radius of exactly 160 and fails.
        if (maxRadius > radius)
        {
            return true;
        }

        return false;
    }
}
