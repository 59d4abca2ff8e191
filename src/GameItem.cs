/*
 * Tags a scene object with the ItemType it stands for.
 */
using UnityEngine;

public class GameItem : MonoBehaviour
{
    public ItemType Type;
}
