/*
 * Animates a pooled coin in two phases. For 0.23 seconds after enabling it eases toward
 * circleTarget each frame, then it makes one eased move to finalTarget after Delay seconds. When
 * no camera sees it any more it returns to CoinPool and resets its flags, so the next activation
 * repeats both phases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    [SerializeField] private float circleSpeed = 3f;
    private bool shouldMoveInCircle = true;

    [SerializeField] private float speed;

    private Transform circleTarget;
    /// <summary>
    /// Must be set before the first Update after enabling, because that Update reads
    /// circleTarget.position.
    /// </summary>
    public Transform CircleTarget { set { circleTarget = value; } }

    private Vector3 finalTarget;
    public Vector3 FinalTarget { set { finalTarget = value; } }

    private float delay;
    public float Delay { set { delay = value; } }

    private bool startedCoroutine;

    private void OnEnable()
    {
        StartCoroutine(MoveUp());
    }


    void Update()
    {
        if (shouldMoveInCircle)
        {
            transform.position = Vector3.Lerp(transform.position, circleTarget.position, circleSpeed * Time.deltaTime);
            return;
        }

        if (!startedCoroutine)
        {
            // ChangeObjectPosition sets startedCoroutine before its first yield, so this start
            // happens only once per activation.
            StartCoroutine(ChangeObjectPosition(finalTarget, 0.12f, true));
        }

    }

    IEnumerator MoveUp()
    {
        yield return new WaitForSeconds(0.23f);
        shouldMoveInCircle = false;
    }

    void OnBecameInvisible()
    {
        CoinPool.instance.ReturnObjToPool(this.gameObject);
        shouldMoveInCircle = true;
        startedCoroutine = false;
    }

    public IEnumerator ChangeObjectPosition(Vector3 targetPos, float duration, bool startedCo)
    {
        startedCoroutine = startedCo;

        yield return new WaitForSeconds(delay);

        float elapsed_time = 0f;
        Vector3 startPos = transform.position;

        while (elapsed_time <= duration)
        {
            transform.position = Vector3.Lerp(startPos, targetPos, EaseIn(elapsed_time / duration));
            yield return null;
            elapsed_time += Time.deltaTime;
        }
        transform.position = targetPos;
    }

    /// <summary>
    /// Squares the progress, so at half the duration the coin has covered a quarter of the
    /// distance.
    /// </summary>
    public static float EaseIn(float t)
    {
        return t * t;
    }
}
