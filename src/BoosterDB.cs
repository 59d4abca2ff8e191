/*
 * Holds an editor-authored list of booster definitions in one asset, and stores each booster's
 * owned count in UserData under a key built from its name. OnValidate keeps every Name equal to
 * its Type. GetBooster and UseBooster look boosters up by type, while the stored counts follow the
 * enum member names.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "DataBase/Booster")]
public class BoosterDB : ScriptableObject
{
    static BoosterDB _refrence;
    public static BoosterDB Instance
    {
        get
        {
            // Loads lazily from Resources on first access. Unity's null check also reloads the
            // asset if the cached one has been destroyed.
            if (!_refrence)
            {
                _refrence = Resources.Load<BoosterDB>("DataBases/BoosterDB");
            }

            return _refrence;
        }
    }

    public Booster[] Boosters;

    private void OnValidate()
    {
        for (int i = 0; i < Boosters.Length; i++)
        {
            // Count keys are built from Name, so renaming an enum member changes the key, and the
            // previously stored count then reads as 0.
            Boosters[i].Name = Boosters[i].Type.ToString();
        }
    }

    public enum BoosterType
    {
        DoubleCoin,
        ExtraPatience,
        ShowItemsInfo
    }
    [ContextMenu("Add test boosters")]
    private void AddTestBoosters()
    {
        for (int i = 0; i < Boosters.Length; i++)
        {
            Boosters[i].Count += 5;
        }
    }
    [System.Serializable]
    public class Booster
    {
        [HideInInspector]
        public string Name;
        public BoosterType Type;
        public int Value;
        public bool ShowValue;
        public int Count {
            // For DoubleCoin the key is "Booster-DoubleCoin-Count". A key that was never saved
            // reads as 0.
            get => UserData.GetInt("Booster-" + Name + "-Count", 0);
            set => UserData.SetInt("Booster-" + Name + "-Count", value);
        }
        public Sprite Icon;

        public string InfoLine1;
        public string InfoLine2;
    }

    public Booster GetBooster(BoosterType type)
    {
        for (int i = 0; i < Boosters.Length; i++)
        {
            if (Boosters[i].Type == type)
            {
                return Boosters[i];
            }
        }

        return null;
    }

    public bool UseBooster(BoosterType type)
    {
        Booster booster = GetBooster(type);
        if (booster != null)
        {
            // Decrements only when at least one booster is owned. With Count 0 it returns false
            // and writes nothing.
            if (booster.Count - 1 >= 0)
            {
                booster.Count--;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
