/*
 * Asset that lists, per laundry action type, an icon, a spawn rate and a coin reward range from
 * minCoinAmount to maxCoinAmount.
 */
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "LaundryActions", fileName = "LaundryActions")]
public class LaundryActions : ScriptableObject
{
    [Serializable]
    public class ActionProperties
    {
        public Sprite actionIcon;
        public LaundryActionType actionType;
        public int spawnRate;
        public int minCoinAmount;
        public int maxCoinAmount;
    }

    public ActionProperties[] actionProperties;
}
