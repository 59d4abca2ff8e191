/*
 * Loads one Adivery native ad and, once it arrives, shows a button filled with the ad's headline
 * and icon; clicking the button records the click on the ad.
 */
using AdiveryUnity;
using UnityEngine;
using UnityEngine.UI;

public class AdiveryMainMenu : MonoBehaviour
{
    public string HamsanAdID;
    public NativeAd HamsanAd;
    public GameObject HamsanButtonObj;
    public Text HamsanButtonText;
    public Image HamsanButtonImage;

    public RectTransform hamsanRect;
    public int LetterSize;
    string tempText;


    void Start()
    {
        HamsanButtonObj.SetActive(false);
        
        // Init is called by name after 0.1 seconds, so renaming it breaks the delayed start.
        Invoke("Init", 0.1f);
    }

    public void Init()
    {
        Debug.Log("Start init Adivery native");

        HamsanAd = new NativeAd(HamsanAdID);
        HamsanAd.OnAdLoaded += HamsanAd_OnAdLoaded;
        HamsanAd.OnError += HamsanAd_OnError;

        HamsanAd.LoadAd();
    }

    void HamsanAd_OnError( object sender, string e)
    {
        Debug.LogError("HamsanAd_OnError: " + e);
    }

    void HamsanAd_OnAdLoaded( object sender, System.EventArgs e)
    {

        _hamsanActive();
    }

    void _hamsanActive()
    {
        Debug.Log("Adivery native Loaded");
        HamsanButtonObj.SetActive(true);

        var s = HamsanAd.GetHeadline();
        tempText = s;
        // The raw headline is kept in tempText, while the label shows it passed through
        // PersianLang.Instance.GetText.
        HamsanButtonText.text = PersianLang.Instance.GetText(s);
        var tex = HamsanAd.GetIconTexture2D();
        // The icon texture becomes a full-size sprite with a centred pivot at 100 pixels per unit.
        HamsanButtonImage.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
        
    }

    void Update()
    {

    }

    string changeLineOrder( string text, float x)
    {
        // Letters per line is the width divided by LetterSize, rounded: x 300 with LetterSize 20
        // gives 15.
        var number = Mathf.RoundToInt(x / LetterSize);
        return PersianLang.Instance.GetText(MathHelper.BreakIntoLines(text, number));
    }


    public void OnHamsanClick()
    {
        if (HamsanAd != null)
            HamsanAd.RecordClick();
    }
}
