/// <summary>
/// Kinds of game item a GameItem can carry.
/// </summary>
public enum ItemType
{
    none
}
