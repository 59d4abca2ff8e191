/*
 * On each enable, resets the rotation and turns the object about z from 0 to 178 degrees over 0.2
 * seconds with a squared ease-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinCircleRotator : MonoBehaviour
{
    private void OnEnable()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        StartCoroutine(ChangeObjectRotation(178, 0.2f));
        
    }

    public IEnumerator ChangeObjectRotation(float targetZ, float duration)
    {
        float elapsed_time = 0f;

        Vector3 rotEulers = this.transform.rotation.eulerAngles;
        float startRotZ = rotEulers.z;

        while (elapsed_time <= duration)
        {
            // Interpolating the Euler z value keeps the turn going one way; after the loop z is
            // set to exactly targetZ, since the last frame may stop short of it.
            rotEulers.z = Mathf.Lerp(startRotZ, targetZ, EaseIn(elapsed_time / duration));
            transform.rotation = Quaternion.Euler(rotEulers);
            yield return null;
            elapsed_time += Time.deltaTime;
        }
        rotEulers.z = targetZ;
        transform.rotation = Quaternion.Euler(rotEulers);
    }

    public float EaseIn(float t)
    {
        return t * t;
    }
}
