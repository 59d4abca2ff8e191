/*
 * Shows or hides a black page by switching its _obj object.
 */
using UnityEngine;

public class BlackPage : MonoBehaviour
{
    [SerializeField]
    private GameObject _obj;

    public void Show()
    {
        _obj.SetActive(true);
    }

    public void Hide()
    {
        _obj.SetActive(false);
    }
}
