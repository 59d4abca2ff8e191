/*
 * Shows or hides an interactive point's open-state object.
 */
using UnityEngine;

public class InteractivePointVisual : MonoBehaviour
{
    [SerializeField]
    private GameObject _openObj;

    public void SetOpen(bool open)
    {
        _openObj.SetActive(open);
    }
}
