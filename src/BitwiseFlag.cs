/// <summary>
/// Reads an int as a set of flags, bit 0 first.
/// </summary>
public class BitwiseFlag
{
    int _value;

    public static BitwiseFlag FromInt(int value)
    {
        return new BitwiseFlag { _value = value };
    }

    public bool this[int bit]
    {
        get { return bit >= 0 && bit < 32 && (_value & (1 << bit)) != 0; }
    }
}
