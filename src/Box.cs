using UnityEngine;

public class Box : MonoBehaviour
{
    // the runner waits hidden in the slot until the box is opened
    public void Open(Slot slot)
    {
        slot.MergeItem.ComeOutOfBox();
        Destroy(gameObject);
    }
}
