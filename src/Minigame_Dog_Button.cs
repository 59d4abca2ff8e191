/*
 * Shows a timed prompt button whose outline fill drains from 1 to 0 over the time given to Active.
 * The button hides when the time runs out or after a click, and a click raises OnClickEvent before
 * hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class Minigame_Dog_Button : MonoBehaviour
{
    [SerializeField] private Image _outline;
    [SerializeField] private GameObject _obj;

    private float _maxTimer;
    private float _currentTime;
    private bool isTiming;

    public event System.Action OnClickEvent;

    public void Active(float time)
    {
        _obj.SetActive(true);
        isTiming = true;
        _currentTime = 0f;
        _maxTimer = time;
    }

    public void OnClick()
    {
        OnClickEvent?.Invoke();
        Deactive();
    }

    public void Deactive()
    {
        _obj.SetActive(false);
        isTiming = false;
    }

    private void Update()
    {
        if (isTiming)
        {
            _currentTime += Time.deltaTime;
            // Example: with time 2, the fill is 0.75 after 0.5 seconds.
            _outline.fillAmount = 1f - (_currentTime/_maxTimer);

            if (_currentTime >= _maxTimer)
            {
                Deactive();
            }
        }
    }
}
