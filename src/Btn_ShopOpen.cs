/*
 * Opens the shop when this object is clicked, but only if the tutorial currently allows the
 * control tagged by tutorialTag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_ShopOpen : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.ShopOpenButton;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Merge.ShopManager.Open();
        }

    }
}
