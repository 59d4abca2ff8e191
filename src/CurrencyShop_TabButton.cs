/*
 * Animates one currency shop tab button toward a selected or normal look. Refresh sets the color
 * and the target scale and tilt, and Update eases the transform toward those targets every frame.
 * Clicking asks CurrencyShop to show this button's tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyShop_TabButton : MonoBehaviour
{
    public RectTransform MyRect;
    public float SelectedAngle;
    public CurrencyShop.Tab MyTab;
    public Image MyImage;
    public Color NormalColor;
    public Color SelectedColor;
    public float TargetAngle;
    public float TargetScale;

    public void Refresh(CurrencyShop.Tab current)
    {
        if (current == MyTab)
        {
            //I Am Selected :
            MyImage.color = SelectedColor;
            // The selected tab gets a random tilt of 5 to 11 degrees in either direction. It is
            // also moved last among its siblings so it draws on top of the others.
            TargetAngle = Random.Range(5f, 11f);
            if (Random.value < 0.5f)
            {
                //-Angle
                TargetAngle *= -1;
            }
            TargetScale = 1.3f;
            MyRect.SetAsLastSibling();
        }
        else
        {
            //I Am not selected
            MyImage.color = NormalColor;
            TargetAngle = 0;
            TargetScale = 1;
        }
    }

    public void OnClick()
    {
        CurrencyShop.Instance.ShowTab(MyTab);
    }

    public float SpeedRotate = 5;

    void Update()
    {
        if (Mathf.Abs(MyRect.localScale.x - TargetScale) > 0.05f)
        {
            MyRect.localScale = Vector3.Lerp(MyRect.localScale, new Vector3(TargetScale, TargetScale, TargetScale), SpeedRotate * Time.deltaTime);
        }

        if (Mathf.Abs(MyRect.localRotation.eulerAngles.z - TargetAngle) > 0.05f)
        {
            // Rotation eases at twice the speed used for scale.
            MyRect.localRotation = Quaternion.Lerp(MyRect.localRotation, Quaternion.Euler(0, 0, TargetAngle), SpeedRotate * 2 * Time.deltaTime);
        }
    }
}
