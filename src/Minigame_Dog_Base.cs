/*
 * Drives the runner in the dog minigame. Update moves _transform along x at _speed per second, and
 * after GameOver also pushes the dog forward at 10 units per second. The up and down arrow keys
 * call Jump and Cooky, just as the on-screen buttons do. Both moves fire an animator trigger and
 * disable the player collider for one second, so obstacle triggers cannot register the player
 * meanwhile. Win and GameOver zero the speed, stop the animators and restore normal time through
 * Minigame_Dog_System. GameOver also shows the lose screen.
 */
using UnityEngine;

public class Minigame_Dog_Base : MonoBehaviour
{
    private static Minigame_Dog_Base _refrence;
    public static Minigame_Dog_Base Instance
    {
        get { return _refrence; }
    }

    [SerializeField]
    private Transform _transform;
    [SerializeField]
    private Transform _playerTransform;
    [SerializeField]
    private Animator _playerAnimator;
    [SerializeField]
    private Animator _camAnimator;
    [SerializeField]
    private Animator _dogAnimator;
    [SerializeField]
    private BoxCollider _playerCollider;
    [SerializeField]
    private float _speed;

    private bool isGameOver;
    private void Awake()
    {
        _refrence = this;
    }

    public float GetSpeed()
    {
        return _speed;
    }

    private void Update()
    {
        _transform.Translate(_speed * Time.deltaTime, 0, 0);

        if (isGameOver)
        {
            _dogAnimator.transform.Translate(10 * Time.deltaTime, 0, 0);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Cooky();
        }
    }

    public Vector3 GetPlayerPos()
    {
        return _playerTransform.position;
    }

    public void Cooky()
    {
        _playerAnimator.SetTrigger("Cooky");
        _playerCollider.enabled = false;

        // The one-second delay is in game time. A second call inside the window does not cancel
        // the first, so the earlier endJump still re-enables the collider on its own schedule.
        Invoke("endJump", 1); 
    }

    public void Jump()
    {
        _playerAnimator.SetTrigger("Jump");
        _playerCollider.enabled = false;

        Invoke("endJump", 1); 
    }

    void endJump()
    {
        _playerCollider.enabled = true;
    }

    public void Win()
    {
        _speed = 0;
        _playerAnimator.SetTrigger("Stop");
        _dogAnimator.SetTrigger("Stop");
        _camAnimator.SetTrigger("Stop");
        Minigame_Dog_System.Instnace.StopSlowMotion();
    }


    public void GameOver()
    {
        isGameOver = true;
        _speed = 0;
        _playerAnimator.SetTrigger("Dead2");
        _camAnimator.SetTrigger("Stop");
        Minigame_Dog_System.Instnace.StopSlowMotion();
        Minigame_Dog_System.Instnace.Lose();
    }
}
