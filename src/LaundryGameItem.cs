/*
 * A laundry item meant for reuse. Reset restores scale one, hides the dialogue cloud, reactivates
 * the object, sets its type to none and empties its action list. SetShirtSprite swaps the shirt
 * sprite and keeps the player animator in step with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaundryGameItem : GameItem
{
    [SerializeField] private GameObject dialogueCloud;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite[] shirtSprites;
    [SerializeField] private Animator playerAnimator;

    [HideInInspector] public List<LaundryActionType> laundryActionsTypes;

    public void Reset()
    {
        transform.localScale = new Vector3(1, 1, 1);

        dialogueCloud.SetActive(false);

        gameObject.SetActive(true);

        Type = ItemType.none;

        laundryActionsTypes.Clear();
    }

    public void SetShirtSprite(int shirtNumber)
    {
        // shirtNumber indexes shirtSprites directly. Only the value 1 sets the animator's Shirt2
        // flag; every other value clears it.
        spriteRenderer.sprite = shirtSprites[shirtNumber];

        if (shirtNumber == 1)
            playerAnimator.SetBool("Shirt2", true);
        else playerAnimator.SetBool("Shirt2", false);
    }
}
