using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the interact button while the player overlaps an object that can be interacted with.
/// </summary>
public class InteractionManager : MonoBehaviour
{
    private IInteractable currentInteractable; // store current interactable object
    [SerializeField] private Button interactButton; // ui button

    private void Start()
    {
        interactButton.gameObject.SetActive(false); // upon start, set the button inactive
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Entering any collider replaces the current target, even with null when it has no
        // interactable.
        currentInteractable = other.GetComponent<IInteractable>(); // if colliding object has IInteractable component, set it as current item

        if (currentInteractable != null) // if it exists
        {
            Debug.Log("Interact: " + currentInteractable.CanInteract().ToString());
            if (currentInteractable.CanInteract()) // and it can be pressed (if box is open, it returns false, so can't close it while walking by)
            {
                interactButton.gameObject.SetActive(true); // set interact button true
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        IInteractCancable interactCancable = other.GetComponent<IInteractCancable>();

        // Cancelable objects are notified on every exit, even when no interaction started.
        if(interactCancable != null)
            interactCancable.OnCancleInteraction();

        // Leaving any collider clears the current target, not only the one entered last.
        if (currentInteractable != null) // if collider exits, currentInteracatble becomes null and button becomes invisible
        {
            currentInteractable = null;
            interactButton.gameObject.SetActive(false);
        }
    }

    public void Interact() // called by button press
    {
        if (currentInteractable != null)
        {
            currentInteractable.OnInteract(); // the open/close method is called
            // Cleared after use so the button needs a fresh trigger entry to come back.
            currentInteractable = null;
            interactButton.gameObject.SetActive(false);
        }
    }
}
