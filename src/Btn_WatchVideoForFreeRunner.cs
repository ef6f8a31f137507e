/*
 * Click handler that shows a free-runner video for the stored shop item's character if a slot is
 * empty, and otherwise shows a message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_WatchVideoForFreeRunner : MonoBehaviour, IPointerClickHandler
{
    public ShopItem ShopItem { get; private set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.SlotManager.IsEmptySlot())
        {
            Core_Merge.ShopVideos.ShowFreeRunnerVideo(ShopItem.Character);
            return;
        }

        Core_Merge.InfoBarManager.ShowText("NO EMPTY SLOTS");
    }

    /// <summary>
    /// Must be called before the first click, because OnPointerClick reads ShopItem.Character.
    /// </summary>
    public void Setup(ShopItem shopItem)
    {
        ShopItem = shopItem;
    }
}
