using System;
using UnityEngine;

public class Story_CarLocator : MonoBehaviour
{
    public RectTransform Arrow;
    
    public Transform Car;
    public Canvas _canvas;
    public RectTransform _canvasRect;
    public Camera _cam;
    public Animator _animator;

    private void Update()
    {
        if (Car!=null)
        {
            setPosOfIcon(ref Arrow, _cam, _canvasRect, Car.position);
        }
    }

    public float y = 100;
    /// <summary>
    /// Pins the arrow to a fixed height y and slides it along x, clamped inside the canvas by half
    /// its width.
    /// </summary>
    void setPosOfIcon(ref RectTransform icon,Camera MyCam,RectTransform CanvasRect,Vector3 target)
    {
        //must have origin to (0,0) in screen/canvas space
        // this step will make the world position into screen/canvas position
        // this step will convert world space to screen/canvas space
        Vector2 ScreenPoint_TargetPosition = MyCam.WorldToViewportPoint(target);

        //The ViewPort method makes the edges of your screen always constrained between 0 and 1 vertically and horizontally, 
        //with 0 being the lower left corner, 1 being the upper right corner. 
        //You can visualize the viewport as being a unit square sitting on top of your screen no matter the screen size.

        // this step will simulate origin at (0,0) in screen space by
        //multiply screen position with screen size , calling it new Vector2
        Vector2 ScreenPoint_Viewport = new Vector2(ScreenPoint_TargetPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * .5f, ScreenPoint_TargetPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * .5f);

        float arrowHalfWidth = (icon.sizeDelta.x) /2;
        float arrowHalfHeight = (icon.sizeDelta.y) / 2;

        // The arrow animates in only while the car is near or beyond a screen side; while the car
        // is clearly on screen it is hidden.
        if (ScreenPoint_Viewport.x < -CanvasRect.sizeDelta.x/2 + arrowHalfWidth || ScreenPoint_Viewport.x > CanvasRect.sizeDelta.x / 2 - arrowHalfWidth)
        {
            _animator.SetBool("Hide", false);
        }
        else
        {
            _animator.SetBool("Hide", true);
        }

        ScreenPoint_Viewport = new Vector2(Mathf.Clamp(ScreenPoint_Viewport.x, -CanvasRect.sizeDelta.x / 2 + arrowHalfWidth, CanvasRect.sizeDelta.x / 2 - arrowHalfWidth), ScreenPoint_Viewport.y);
        float angleToRot = Vector3.SignedAngle(target - MyCam.transform.position, MyCam.transform.forward, Vector3.up);
        // A target behind the camera projects mirrored, so it is forced to the side its signed
        // angle points to, and the arrow shows.
        if (Mathf.Abs(angleToRot) > 90)
        {
            _animator.SetBool("Hide", false);
            ScreenPoint_Viewport = new Vector2(ScreenPoint_Viewport.x, -CanvasRect.sizeDelta.y / 2 + arrowHalfHeight);
            if (angleToRot > 0)
            {
                ScreenPoint_Viewport = new Vector2(-CanvasRect.sizeDelta.x / 2 + arrowHalfWidth, ScreenPoint_Viewport.y);
            }
            else
            {
                ScreenPoint_Viewport = new Vector2(CanvasRect.sizeDelta.x / 2 - arrowHalfWidth, ScreenPoint_Viewport.y);
            }
        }

        // This overrides the y computed above, so only x follows the target.
        ScreenPoint_Viewport = new Vector2(ScreenPoint_Viewport.x, y);

        //assign new variable to store our new canvas space and set it to your icon's anchored position.
        icon.anchoredPosition = ScreenPoint_Viewport;


    }

    public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        //Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        Vector2 movePos;

        //Convert the screenpoint to ui rectangle local point
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
        //Convert the local point to world point
        return parentCanvas.transform.TransformPoint(movePos);
    }
}
