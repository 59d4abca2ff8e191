/*
 * Runs a timed two-button boxing reaction minigame inside a story additive. Each round, StartMove
 * picks a random move, shows its button with a random time limit, and starts a coroutine that
 * counts a miss when the time runs out. A click stops that coroutine and counts a success instead.
 * After each outcome, CheckForNext ends the game once successes reach _winCount or misses reach
 * _loseCount, and otherwise schedules the next round. Winning records the success through
 * EndAdditive; losing shows a game-over panel whose continue button ends the additive as a
 * failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MG_Boxing : StoryAdditive.AdditiveBase
{
    [SerializeField] private Animator _hoshangAnimator;
    [SerializeField] private Animator _guyAnimator;
    [SerializeField] private Animator _camAnimator;
    [Space]
    [SerializeField] private float _minTime;
    [Space]
    [SerializeField] private float _maxTime;
    [Space]
    [SerializeField] private int _winCount;
    [SerializeField] private int _successMove;

    [SerializeField] private int _loseCount;
    [SerializeField] private int _wrongMove;
    [Space]
    [SerializeField] private GameObject _gameOver;
    [SerializeField] private Slider _winSlider;
    [SerializeField] private Slider _loseSlider;
    [SerializeField] private string SuccesEvent;
    [SerializeField] private bool ReachCheckPoint;
    [SerializeField] private bool RefreshEnv;

    [SerializeField] private AudioSource[] _punchSfx;
    [SerializeField] private AudioSource _defendSfx;
    
    public Move[] Moves;

    private Coroutine _waitForMoveCoroutine;
    private int _currentMove;

    public void RefreshSlider()
    {
        // The win bar fills with successes and the lose bar empties with misses; with _loseCount 4
        // and one miss it shows 0.75. Both counts must be nonzero.
        _winSlider.value = (float)_successMove/_winCount;
        _loseSlider.value = 1 - ((float)_wrongMove / _loseCount);
    }

    private void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        _gameOver.SetActive(false);
        // Moves needs at least two entries. Index 0 is wired as the attack button and index 1 as
        // the defend button, whatever each Move's MoveType says.
        Moves[0].Button.Deactive();
        Moves[0].Button.OnClickEvent += Button0_OnClickEvent;

        Moves[1].Button.Deactive();
        Moves[1].Button.OnClickEvent += Button1_OnClickEvent;

        // Waits three seconds before the first round.
        Invoke("startingPlay", 3);
        RefreshSlider();
    }

    void startingPlay() {
        StartMove();
    }

    private void Button0_OnClickEvent()
    {
        Time.timeScale = 1;
        Moves[0].Button.Deactive();
        // Stopping the pending timeout coroutine keeps the same round from also counting as a
        // miss.
        StopCoroutine(_waitForMoveCoroutine);
        _waitForMoveCoroutine = null;

        Attack();
        _successMove++;
        RefreshSlider();
        CheckForNext();
    }

    private void Button1_OnClickEvent()
    {
        Time.timeScale = 1;
        Moves[1].Button.Deactive();
        StopCoroutine(_waitForMoveCoroutine);
        _waitForMoveCoroutine = null;

        Defend();
        _successMove++;
        RefreshSlider();
        CheckForNext();
    }

    public void StartMove()
    {
        // The integer Random.Range excludes its upper bound, so any entry of Moves can be chosen.
        _currentMove = Random.Range(0, Moves.Length);
        float waitTime = Random.Range(_minTime, _maxTime);
        Moves[_currentMove].Button.Active(waitTime);
        _waitForMoveCoroutine = StartCoroutine(_waitForMove(waitTime));
    }

    IEnumerator _waitForMove(float time)
    {
        // Slows the game to a tenth while the player decides. WaitForSeconds uses scaled time, so
        // a limit of 2 lasts about 20 real seconds. This stays in step with the button's outline
        // timer, which also uses scaled deltaTime.
        Time.timeScale = .1f;
        yield return new WaitForSeconds(time);
        Time.timeScale = 1f;
        Moves[_currentMove].Button.Deactive();
        GetHit();
        _wrongMove++;
        RefreshSlider();
        CheckForNext();
    }

    public void CheckForNext()
    {
        if (_successMove >= _winCount)
        {
            Win();
        }
        else if (_wrongMove >= _loseCount)
        {
            Lose();
        }
        else
        {
            // The next round starts 0.5 to 1 seconds later. Invoke's delay is in scaled time, and
            // timeScale is back to 1 at this point.
            Invoke("StartMove", Random.Range(0.5f, 1f));
        }
    }


    public void GetHit()
    {
        _punchSfx[Random.Range(0, _punchSfx.Length)].Play();
        _hoshangAnimator.SetTrigger("GetHit");
        _guyAnimator.SetTrigger("GetHit");
        _camAnimator.SetTrigger("GetHit");
    }
    public void Defend()
    {
        _defendSfx.Play();
        _hoshangAnimator.SetTrigger("Defend");
        _guyAnimator.SetTrigger("Defend");
        _camAnimator.SetTrigger("GetHit");
    }
    public void Attack()
    {
        _punchSfx[Random.Range(0, _punchSfx.Length)].Play();
        _hoshangAnimator.SetTrigger("Attack");
        _guyAnimator.SetTrigger("Attack");
        _camAnimator.SetTrigger("Attack");
    }


    public void Win()
    {
        _hoshangAnimator.SetTrigger("Win");
        _guyAnimator.SetTrigger("Win");
        _camAnimator.SetTrigger("GetHit");
        Time.timeScale = 1;
        // Resets the time scale and runs EndAdditive(true) four seconds later, after the win
        // animations have played.
        Invoke("goWin", 4);
    }
    void goWin() {
        EndAdditive(true);
    }

    public void Lose()
    {
        _hoshangAnimator.SetTrigger("Dead");
        _guyAnimator.SetTrigger("Dead");
        _camAnimator.SetTrigger("GetHit");
        _gameOver.SetActive(true);
    }

    public void OnContinueClick()
    {
        EndAdditive(false);
        MainManager.Instance.PlayStory();
    }

    public override void EndAdditive(bool result = false)
    {
        base.EndAdditive(result);
        if (result)
        {
            // The success event is added only once, even if the game is won again.
            if (!GameEvents.EventManager.Instance.IsExistEvent(SuccesEvent))
            {
                GameEvents.EventManager.Instance.AddEvent(SuccesEvent);
            }
            if (ReachCheckPoint)
            {
                StoryData.Instance.ReachCheckPoint(false);
            }
            if (RefreshEnv)
            {
                MainManager.Instance.PlayStory();
            }
        }
    }

    [System.Serializable]
    public class Move
    {
        public string Name;
        public Minigame_Dog_Button Button;
        public MoveType MoveType;
    }

    public enum MoveType {
        Defend,
        Attack
    }
}
