using System;
using StorySystem;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A zone the hero selects with the interact button, or by walking in when Auto. Every job ends
/// in ActiveZoneJobIsDone, which frees the hero.
/// </summary>
public class InteractivePoint : MonoBehaviour, IInteractable, IInteractCancable
{
    [Serializable]
    public class BuyItem
    {
        public Sprite Icon;
        public string FarsiName;
        public int CoinPrice;
    }

    [Serializable]
    public class Job
    {
        public UnityEvent Event = new UnityEvent();
        /// <summary>
        /// The event runs only when Item is bought.
        /// </summary>
        public bool HasItem;
        public BuyItem Item;
    }

    public Transform MyTransform;
    public InteractivePointVisual Visual;
    public bool DontStopWhenEnterTrigger;
    public bool ForceToWalkNear;
    public bool Auto;
    public float NearDistance;
    public Job[] Jobs;

    [HideInInspector]
    public bool IsSelected;

    /// <summary>
    /// The nearer of the two points NearDistance to either side.
    /// </summary>
    public Vector3 GetNearPos(Vector3 from)
    {
        Vector3 left = MyTransform.position - new Vector3(NearDistance, 0, 0);
        Vector3 right = MyTransform.position + new Vector3(NearDistance, 0, 0);
        if (Mathf.Abs(from.x - left.x) < Mathf.Abs(from.x - right.x))
        {
            return left;
        }
        return right;
    }

    public void DoYourJob(int index)
    {
        Job job = Jobs[index];
        if (job.HasItem)
        {
            Story_GamePlay.Instance.ShowShop(job.Item, bought =>
            {
                if (bought)
                {
                    job.Event.Invoke();
                }
                Story_GamePlay.Instance.ActiveZoneJobIsDone(this, index);
            });
            return;
        }

        job.Event.Invoke();
        Story_GamePlay.Instance.ActiveZoneJobIsDone(this, index);
    }

    public bool CanInteract()
    {
        return !IsSelected;
    }

    public void OnInteract()
    {
        Story_GamePlay.Instance.SetCurrentZone(this, false);
    }

    public void OnCancleInteraction()
    {
        if (!IsSelected)
        {
            Story_GamePlay.Instance.SetNullCurrentZone(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (Auto && other.tag == "Player")
        {
            Story_GamePlay.Instance.SetCurrentZone(this, true);
        }
    }
}
