/// <summary>
/// Enumeration of laundry action kinds, declared with no members.
/// </summary>
public enum LaundryActionType
{
}
