/*
 * Plays a CamClip over its full duration with eased progress, optionally under a black page at the
 * start and the end. Play freezes the story character and stores the clip and callback; with
 * StartWithBlack the page shows, playback starts 0.18 s later and the page hides at 0.5 s. Update
 * advances t, eases t over the duration and drives the clip; at the end endClip applies the same
 * black-page timing before deactiveClip hides the clip, runs the callback and unfreezes the
 * character.
 */
using Conversation;
using System;
using StorySystem;
using UnityEngine;
using UnityEngine.UI;

public class CamClipPlayer : MonoBehaviour
{
    [SerializeField] GameObject _blackPageObj;
    [SerializeField] RawImage _blackPageImg;

    CamClip _currentClip;
    Action _onEnd;


    private void Awake()
    {
        _blackPageObj.SetActive(false);
    }

    public void Play(CamClip cam, Action onEnd)
    {
        Story_GamePlay.Instance.FreezeCharacter();
        _currentClip = cam;
        _onEnd = onEnd;
        t = 0;

        if (cam.StartWithBlack)
        {
            _blackPageObj.SetActive(true);

            // The clip starts while the page is up, and the page stays for about 0.32 s more.
            Invoke(nameof(playClip), 0.18f);
            Invoke(nameof(deactiveBlackPage), 0.5f);
        }
        else playClip();
    }

    private void deactiveBlackPage()
    {
        _blackPageObj.SetActive(false);
    }

    float durationT;
    float t;
    float flow;

    bool isPlaying;

    void playClip()
    {
        durationT = _currentClip.GetFullDuration();
        t = 0;
        isPlaying = true;

        _currentClip.Active();
    }

    void endClip()
    {
        isPlaying = false;

        if (_currentClip.EndWithBlack)
        {
            _blackPageObj.SetActive(true);

            Invoke(nameof(deactiveClip), 0.18f);
            Invoke(nameof(deactiveBlackPage), 0.5f);
        }
        else deactiveClip();

    }

    void deactiveClip()
    {
        _currentClip.Deactive();
        Action onEnd = _onEnd;
        // Cleared before the call so a later Play without a callback cannot rerun the old one, and a
        // Play from the callback keeps its own.
        _onEnd = null;
        onEnd?.Invoke();
        Story_GamePlay.Instance.UnFreeze();
    }

    private void Update()
    {
        if(isPlaying)
        {
            t += Time.deltaTime;

            // Cubic in-out easing of linear progress makes the camera speed up from the first shot
            // and slow into the last.
            flow = MathHelper.GetEaseFlow(t / durationT, GalvelioEaseMode.CubicInOut);

            // The final frame is forced to exactly 1, so the clip always ends on its last pose
            // whatever the overshoot.
            if(flow>=1)
            {
                _currentClip.UpdateByTimeLine(1);
                endClip();
                return;
            }

            _currentClip.UpdateByTimeLine(flow);
        }
    }
}
