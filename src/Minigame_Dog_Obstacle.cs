/*
 * An obstacle in the dog minigame. Hitting its start trigger slows time and opens a jump or Cooky
 * window on Minigame_Dog_System. If the player's collider then reaches the main trigger, the
 * buttons and state are reset and the run is lost. Active places the obstacle and shows one random
 * look from RandomObjects. Update hides it once its end passes the deactivate point and asks the
 * system for the next obstacle.
 */
using UnityEngine;

public class Minigame_Dog_Obstacle : MonoBehaviour
{
    [SerializeField]
    private GameObject _obj;
    public enum Type
    {
        Jump,
        Cooky
    }
	[SerializeField]
	private Transform _transform;
    [SerializeField]
    private Minigame_Dog_Trigger _trigger;
    [SerializeField]
    private Minigame_Dog_Trigger _startTrigger;
    [SerializeField]
    private Transform _deactivePointTransform;
    [SerializeField]
    private Transform _end;
    [SerializeField]
    private GameObject[] RandomObjects;
	public Type MyType =Type.Jump;
	[SerializeField]
	private Animator _customeAnimator;

    private void Start()
    {
        _trigger.OnEnter += _trigger_OnEnter;
        _startTrigger.OnEnter += _startTrigger_OnEnter;
    }

    private void _startTrigger_OnEnter()
    {
        Minigame_Dog_System.Instnace.SlowMotion();
        // Time left before the player reaches the obstacle is x distance divided by runner speed.
        // For example, 6 units apart at speed 3 gives 2, which is passed to the button's Active.
        float time = Mathf.Abs(Minigame_Dog_Base.Instance.GetPlayerPos().x - _transform.position.x) / Minigame_Dog_Base.Instance.GetSpeed();
        if (MyType == Type.Jump)
        {
            Minigame_Dog_System.Instnace.WaitForJump(time);
        }
        else if (MyType == Type.Cooky)
        {
			Minigame_Dog_System.Instnace.WaitForCooky(time);
        }
    }

    private void _trigger_OnEnter()
    {
        Minigame_Dog_System.Instnace.BackToNormal();
        Minigame_Dog_Base.Instance.GameOver();
    }

    public void Active(Vector3 pos)
    {

        _obj.SetActive(true);
        _transform.position = pos;

        int random = Random.Range(0, RandomObjects.Length);
        for (int i = 0; i < RandomObjects.Length; i++)
        {
            RandomObjects[i].SetActive(i == random);
        }
    }

    private void Update()
    {
        // Passing the deactivate point is what drives spawning: OnExitObstacle either declares a
        // win or makes the next obstacle.
        if (_end.position.x <= _deactivePointTransform.position.x)
        {
            Deactive();
            Minigame_Dog_System.Instnace.OnExitObstacle();
        }
    }

    public void Deactive()
    {
		_obj.SetActive(false);
    }

	public void Move()
	{
		// Only obstacles given a custom animator react visibly to a successful Cooky press.
		if (_customeAnimator != null)
		{
			_customeAnimator.SetTrigger("Up");
		}
	}
}
