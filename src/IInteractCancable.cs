/// <summary>
/// Implemented by interactables that react when an interaction is cancelled.
/// </summary>
public interface IInteractCancable
{
    void OnCancleInteraction();
}
