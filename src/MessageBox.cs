/*
 * Shows a two-line panel in one of two modes: ok-only messages report to a plain callback, yes/no
 * questions to a bool callback. show resets both callbacks and toggles the buttons before the
 * public method stores its own callback. Each click handler clears its callback and hides the
 * panel before invoking it, so a callback runs at most once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-line message panel: a message with an ok button, or a question with yes and no.
/// </summary>
public class MessageBox : MonoBehaviour
{
    private static MessageBox _refrence;
    public static MessageBox Instance { get { return _refrence; } }

    [SerializeField]
    private GameObject _obj;
    [SerializeField]
    private Text _line1;
    [SerializeField]
    private Text _line2;
    [SerializeField]
    private GameObject _okObj;
    [SerializeField]
    private GameObject _yesObj;
    [SerializeField]
    private GameObject _noObj;

    private Action _ok;
    private Action<bool> _result;

    private void Awake()
    {
        _refrence = this;
        DontDestroyOnLoad(gameObject);
        // The panel starts hidden until a message is shown.
        _obj.SetActive(false);
    }

    public void ShowMessage(string line1, string line2, Action ok)
    {
        show(line1, line2, true);
        // Stored after show, because show resets both callbacks.
        _ok = ok;
    }

    public void AskMeessage(string line1, string line2, Action<bool> result)
    {
        show(line1, line2, false);
        _result = result;
    }

    void show(string line1, string line2, bool isMessage)
    {
        _line1.text = line1;
        _line2.text = line2;
        // Drops the callback of an earlier, unanswered panel, so the new one replaces it instead
        // of firing later.
        _ok = null;
        _result = null;
        _okObj.SetActive(isMessage);
        _yesObj.SetActive(!isMessage);
        _noObj.SetActive(!isMessage);
        _obj.SetActive(true);
    }

    public void OnOkClick()
    {
        // Cleared before the callback, so the callback may show another message.
        Action ok = _ok;
        _ok = null;
        _obj.SetActive(false);
        ok?.Invoke();
    }

    public void OnYesClick()
    {
        answer(true);
    }

    public void OnNoClick()
    {
        answer(false);
    }

    void answer(bool yes)
    {
        Action<bool> result = _result;
        _result = null;
        _obj.SetActive(false);
        result?.Invoke(yes);
    }
}
