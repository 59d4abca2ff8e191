/*
 * Scrolls a ground chunk along x at _speed each frame. Once its _end point reaches the deactivate
 * point, the chunk jumps to its _friend's end, so paired chunks leapfrog into an unbroken strip.
 */
using UnityEngine;

public class Minigame_Dog_Chunk : MonoBehaviour
{
    [SerializeField]
    private Transform _transform;
    [SerializeField]
    private Transform _end;
    [SerializeField]
    private Minigame_Dog_Chunk _friend;
    [SerializeField]
    private Transform _deactivePointTransform;
    [SerializeField]
    private float _speed;

    public Vector3 GetEnd()
    {
        return _end.position;
    }

    public void GoBack()
    {
        _transform.position = _friend.GetEnd();
    }

    private void Update()
    {
        _transform.Translate(_speed * Time.deltaTime, 0, 0);

        if (_end.position.x <= _deactivePointTransform.position.x)
        {
            GoBack();
        }
    }
}
