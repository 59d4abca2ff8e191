/*
 * Asset holding free-coin amounts for Telegram, Instagram and sharing, loaded on demand from
 * Resources.
 */
using UnityEngine;

/// <summary>
/// Free-coin amounts, loaded lazily from Resources/DataBases/NecessaryInfo.
/// </summary>
[CreateAssetMenu(menuName = "DataBase/NecessaryInfo")]
public class NecessaryInfo : ScriptableObject
{
    static NecessaryInfo _refrence;
    public static NecessaryInfo Instance
    {
        get
        {
            // Unity's object check also reloads the asset if the loaded one was destroyed.
            if (!_refrence)
            {
                _refrence = Resources.Load<NecessaryInfo>("DataBases/NecessaryInfo");
            }

            return _refrence;
        }
    }

    public int FreeCoin_Telegram;
    public int FreeCoin_Instagram;
    public int FreeCoin_Share;
}
