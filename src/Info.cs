/*
 * Holds tuning values for matches and player behaviour, loaded once from Resources as a single
 * asset through Instance. The Header attributes group the fields: match length and reward, then
 * distance thresholds for attack, defence and goalkeeper decisions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "DataBase/Info")]
public class Info : ScriptableObject
{
    static Info _refrence;
    public static Info Instance
    {
        get
        {
            if (!_refrence)
            {
                // Cached after the first load. The asset must sit at this path under a Resources
                // folder, or Instance returns null.
                _refrence = Resources.Load<Info>("DataBases/Info");
            }

            return _refrence;
        }
    }


    [Header("Match Settings")]
    public float GameTime;
    public int WinCoin;


    [Header("GamePlay")]
    public float DistanceToInitialPosition = 0.5f;

    [Header("Attack")]
    public float PenaltyAreaRadiusRatioForShoot = 1.1f;
    public float DistanceToWingmanPosForWander = 5;
    public float DistanceToCheckOpponentTackling = 5f;

    [Header("Deffence")]
    public float DistanceToBallForPursueBall = 50; 
    public float DistanceToBallForStealBall = 20;
    public float DistanceToBallForStealBallWithPlayer = 2.5f;
    public float DistanceToInitPosForPatroling = 5f;
    public float DistanceToCharacterForTackle_Player = 5f;
    public float DistanceToCharacterForTackle_PlayerTeam = 5f;
    public float DistanceToCharacterForTackle_Opponent = 5f;
    public float WaitTimeToTackle = 1;

    [Header("GoalKeeper")]
    public float DistanceGoalkeeprToCharacterForTackle = 3;
}
