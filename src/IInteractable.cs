/// <summary>
/// Contract for objects the player interacts with: a readiness check and an action.
/// </summary>
public interface IInteractable
{
    bool CanInteract();
    void OnInteract();
}
