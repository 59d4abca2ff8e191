using UnityEngine;

/// <summary>
/// Values the game may take from its server; GetDiscount multiplies cash prices (1 = none).
/// </summary>
public class ServerSystem : MonoBehaviour
{
    static ServerSystem _refrence;
    public static ServerSystem Instance { get { return _refrence; } }

    [SerializeField]
    private float _discount = 1f;

    public float GetDiscount { get { return _discount; } }

    private void Awake()
    {
        _refrence = this;
    }
}
