/*
 * Runs the rounds of the dog minigame. Start hides the game-over screen, wires and disables both
 * buttons, and spawns the first obstacle through OnExitObstacle. Make picks a random obstacle and
 * places it a few seconds of runner travel ahead. Obstacles then call WaitForJump or WaitForCooky,
 * and a matching button press counts the obstacle, restores normal time and makes the runner act.
 * When an obstacle leaves the screen, OnExitObstacle wins once _obstacleReached reaches _winCount,
 * or spawns the next one. The State setter maps Normal to timeScale 1 and SlowMotion to 0.1.
 */
using UnityEngine;

public class Minigame_Dog_System : MonoBehaviour
{

    private static Minigame_Dog_System _refrence;
    public static Minigame_Dog_System Instnace
    {
        get { return _refrence; }
    }
    [SerializeField]
    private GameObject _gameOverObj;
    [SerializeField]
    private Transform _spawnPoint;
    [SerializeField]
    private Minigame_Dog_Base _base;
    [SerializeField]
    private Minigame_Dog_Obstacle[] _obstacles;
    [SerializeField]
    private Minigame_Dog_Button _jumpButton;
    [SerializeField]
    private Minigame_Dog_Button _cookyButton;
    [SerializeField]
    private int _winCount;
    [SerializeField]
    private int _obstacleReached;
    [SerializeField]
    private AudioSource[] _shoutOut;
    /// <summary>
    /// Last obstacle placed by Make; the Cooky handler calls Move on it.
    /// </summary>
    private Minigame_Dog_Obstacle _current;
    public enum GameState
    {
        Normal,
        WaitForJump,
        WaitForCooky
    }
    public GameState CurrentStateGame;
    private TimeState _state;
    public enum TimeState
    {
        Normal,
        SlowMotion
    }
    private void Awake()
    {
        _refrence = this;
    }

    private void Start()
    {
        _gameOverObj.SetActive(false);
        _jumpButton.OnClickEvent += _jumpButton_OnClickEvent;
        _cookyButton.OnClickEvent += _cookyButton_OnClickEvent;
        _jumpButton.Deactive();
        _cookyButton.Deactive();
        OnExitObstacle();
    }

    private void _cookyButton_OnClickEvent()
    {
        // A Cooky press counts only in the Cooky wait state. It plays one random shout clip and
        // animates the current obstacle before the runner acts.
        if (CurrentStateGame == GameState.WaitForCooky)
        {
            int rnd = Random.Range(0, _shoutOut.Length);
            _shoutOut[rnd].Play();
            _current.Move();
            _obstacleReached++;
            StopSlowMotion();
            _base.Cooky();
        }
    }

    private void _jumpButton_OnClickEvent()
    {
        // A jump press counts only in the jump wait state.
        if (CurrentStateGame == GameState.WaitForJump)
        {
            _obstacleReached++;
            StopSlowMotion();
            _base.Jump();
        }
    }

    public TimeState State
    {
        get => _state;
		set
		{
			_state = value;
			switch (_state)
			{
				case TimeState.Normal:
					Time.timeScale = 1;
					break;
				case TimeState.SlowMotion:
					Time.timeScale = 0.1f;
					break;
			}
		}
	}

    public void SlowMotion()
    {
        State = TimeState.SlowMotion;
    }

    public void StopSlowMotion()
    {
        State = TimeState.Normal;
    }

    public void WaitForJump(float time)
    {
        CurrentStateGame = GameState.WaitForJump;
        _jumpButton.Active(time);
    }
	public void WaitForCooky(float time)
	{
		CurrentStateGame = GameState.WaitForCooky;
		_cookyButton.Active(time);
	}

    public void BackToNormal()
    {
        _jumpButton.Deactive();
        _cookyButton.Deactive();
        CurrentStateGame = GameState.Normal;
    }

    public void Make(int second)
    {
        Vector3 pos = _spawnPoint.position;
        // For example, player x 0, speed 4 and second 3 give spawn x 12. The y and z values come
        // from _spawnPoint.
        pos.x = _base.GetPlayerPos().x + second * _base.GetSpeed();

        // The same obstacle can be picked again; Active simply moves it to the new position.
        int random = Random.Range(0, _obstacles.Length);

        _current = _obstacles[random];
        _obstacles[random].Active(pos);

    }

    public void OnExitObstacle()
    {
        if (_obstacleReached >= _winCount)
        {
            Win();
        }
        else
        {
            // The integer overload of Random.Range excludes its upper bound, so the gap is 3 or 4
            // seconds.
            int random = Random.Range(3, 5);
            Make(random);
        }
    }
    public void Win()
    {
        Minigame_Dog_Base.Instance.Win();
        // The delay runs in game time, which Minigame_Dog_Base.Win has just restored to normal
        // speed. After 5 seconds the win is reported to Minigame_Dog.
        Invoke("_endWin", 5);
    }

    void _endWin()
    {
        Minigame_Dog.Instance.OnEnd(true);
    }

    public void Lose()
    {
        _gameOverObj.SetActive(true);
    }

    /// <summary>
    /// The continue button on the game-over screen reports the end as a loss.
    /// </summary>
    public void OnContinueClick()
    {
        Minigame_Dog.Instance.OnEnd(false);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space spawns an extra obstacle 1 to 9 seconds ahead and logs the gap.
            int random = Random.Range(1, 10);
            Debug.Log(random);
            Make(random);
        }
    }
}
