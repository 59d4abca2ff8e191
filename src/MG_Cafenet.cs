/*
 * Runs a reaction minigame. After a 3 second delay, StartMove activates one random move button and
 * drops timeScale to 0.1 for a random wait between _minTime and _maxTime. Pressing that button
 * counts a success, and letting the wait run out counts a wrong move. After each outcome,
 * CheckForNext wins at _winCount successes, loses at _loseCount wrong moves, or schedules the next
 * move 0.5 to 1 seconds later. A win ends the additive with true after 4 seconds; a loss shows the
 * game-over panel, and OnContinueClick ends the additive with false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MG_Cafenet : StoryAdditive.AdditiveBase
{
    public enum MoveType
    {
        Sefr, Yek
    }
    [System.Serializable]
    public class Move
    {
        public string Name;
        public Minigame_Dog_Button Button;
        public MoveType MoveType;
    }
    [SerializeField]
    SpriteRenderer _light;

    [SerializeField]
    Animator _animator;

    [SerializeField]
    Color _loseColor, _normalColor, _winColor, _wrongColor;


    [SerializeField]
    float _minTime, _maxTime;


    [Space]
    [SerializeField]
    int _winCount;
    /// <summary>
    /// _successMove and _wrongMove are serialized and Init does not reset them, so a run counts on
    /// from their inspector values.
    /// </summary>
    [SerializeField]
    int _successMove;

    [SerializeField]
    int _loseCount;
    [SerializeField]
    int _wrongMove;

    [Space]

    [SerializeField]
    GameObject _gameOver;

    [SerializeField]
    Slider _winSlider, _loseSlider;

    public void RefreshSlider()
    {
        // The win bar fills with successes and the lose bar empties with mistakes: _winCount 5
        // with _successMove 2 gives 0.4, and _loseCount 3 with _wrongMove 1 gives about 0.67.
        _winSlider.value = ((float)_successMove / _winCount );
        _loseSlider.value = 1- ((float)_wrongMove/_loseCount );

    }



    public Move[] Moves;
    public override void Init()
    {
        base.Init();

        SetLightColor(_normalColor);
        
        _gameOver.SetActive(false);

        // Only Moves[0] and Moves[1] get click handlers here, so Moves needs at least two entries,
        // and any further entries get no handler.
        Moves[0].Button.Deactive();
        Moves[0].Button.OnClickEvent += Button0_OnClickEvent;


        Moves[1].Button.Deactive();
        Moves[1].Button.OnClickEvent += Button1_OnClickEvent;


        Invoke("startingPlay", 3);
        RefreshSlider();
    }


    void startingPlay()
    {
        StartMove();
    }

    private void Button0_OnClickEvent()
    {
        Time.timeScale = 1;
        Moves[0].Button.Deactive();
        // Restoring timeScale and stopping the timeout keep this success from also counting as a
        // wrong move.
        StopCoroutine(_waitForMoveCoroutine);
        _waitForMoveCoroutine = null;
        _successMove++;
        RefreshSlider();
        SetLightColor(_winColor);
        CheckForNext();
    }


    private void Button1_OnClickEvent()
    {
        Time.timeScale = 1;
        Moves[1].Button.Deactive();
        StopCoroutine(_waitForMoveCoroutine);
        _waitForMoveCoroutine = null;
        _successMove++;
        RefreshSlider();
        SetLightColor(_winColor);
        CheckForNext();
    }

    int _currentMove;
    public void StartMove()
    {

        SetLightColor(_normalColor);
        _currentMove = UnityEngine.Random.Range(0,Moves.Length);
        var waitTime = UnityEngine.Random.Range(_minTime, _maxTime);
        Moves[_currentMove].Button.Active(waitTime);
        _waitForMoveCoroutine = StartCoroutine(_waitForMove(waitTime));
    }
    
    Coroutine _waitForMoveCoroutine;
    IEnumerator _waitForMove(float time)
    {
        Time.timeScale = 0.1f;
        // WaitForSeconds runs on scaled time, so at timeScale 0.1 a wait of 2 lasts about 20 real
        // seconds.
        yield return new WaitForSeconds(time);
        Time.timeScale = 1;
        Moves[_currentMove].Button.Deactive();
        _wrongMove++;
        RefreshSlider();
        SetLightColor(_wrongColor);
        CheckForNext();
    }
    public void CheckForNext()
    {
        if(_successMove>=_winCount)
        {
            Win();
            return;
        }
        if(_wrongMove>=_loseCount)
        {
            Lose();
            return;

        }
        Invoke("StartMove",UnityEngine.Random.Range(0.5f,1f));
    }

    


    public void Win()
    {
        SetLightColor(_winColor);
        _animator.SetTrigger("Win");
        Invoke("goWin", 4);
    }
    void goWin()
    {
        EndAdditive(true);
    }
    public void Lose()
    {
        SetLightColor(_loseColor);
        _animator.SetTrigger("Lose");
        Invoke("showGameOver", 2);
    }

    void showGameOver()
    {
        _gameOver.SetActive(true);
    }

    public void OnContinueClick()
    {
        EndAdditive(false);
    }

    public void SetLightColor(Color c)
    {
        _light.color = c;
    }

}
