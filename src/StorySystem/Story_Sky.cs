/*
 * Plays a sky cycle: StartCycle scatters the clouds to random positions and speeds inside the
 * limits, fires the animator's Change trigger, and 4.5 seconds later EndCycle stops the clouds and
 * runs the callback. While the cycle runs, Update drifts each cloud sideways and wraps it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StorySystem
{
    public class Story_Sky : MonoBehaviour
    {
        public List<Transform> Clouds;
        public List<float> CloudSpeeds;
        public Vector2 LimitX;
        public Vector2 LimitY;
        public Vector2 Speeds;

        public Animator SkyAnimator;

        private Action _end;
        private bool isCycling;


        public void StartCycle(Action end)
        {
            isCycling = true;
            // CloudSpeeds is rebuilt in step with Clouds, so index i in both lists refers to the
            // same cloud.
            CloudSpeeds = new List<float>();
            for (int i = 0; i < Clouds.Count; i++)
            {
                Clouds[i].localPosition = new Vector3(UnityEngine.Random.Range(LimitX.x, LimitX.y), UnityEngine.Random.Range(LimitY.x, LimitY.y), Clouds[i].localPosition.z);
                CloudSpeeds.Add(UnityEngine.Random.Range(Speeds.x, Speeds.y));
            }
            _end = end;
            SkyAnimator.SetTrigger("Change");
            Invoke(nameof(EndCycle), 4.5f);
        }
        void Update()
        {
            if (isCycling)
                for (int i = 0; i < Clouds.Count; i++)
                {
                    Clouds[i].Translate(Vector3.right * CloudSpeeds[i] * Time.deltaTime);
                    // A cloud that leaves LimitX restarts at the left edge with a fresh y and
                    // speed; for example, with LimitX from -10 to 10, a cloud at 10.2 moves to
                    // -10.
                    if (Clouds[i].localPosition.x > LimitX.y || Clouds[i].localPosition.x < LimitX.x)
                    {
                        Clouds[i].localPosition = new Vector3(LimitX.x, UnityEngine.Random.Range(LimitY.x, LimitY.y), Clouds[i].localPosition.z);
                        CloudSpeeds[i] = UnityEngine.Random.Range(Speeds.x, Speeds.y);
                    }
                }
        }
        private void EndCycle()
        {
            CloudSpeeds = new List<float>();
            isCycling = false;
            _end?.Invoke();
        }
    }
}
