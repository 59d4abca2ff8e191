/// <summary>
/// Easing curves for MathHelper.GetEaseFlow, which applies CubicInOut whatever mode is passed.
/// </summary>
public enum GalvelioEaseMode
{
    CubicInOut
}
