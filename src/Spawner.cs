/*
 * Adds characters to the board. While no tutorial wait is on, Update counts a timer down. When the
 * timer runs out and a slot is free, it spawns a boxed character of a chosen level and restarts
 * the timer. SpawnMergeItem makes the character object and either hides it under a new box on the
 * slot or plays its unbox animation, then registers it with CharacterManager.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField] private GameObject spawnCharacterPrefab;
    [SerializeField] private GameObject boxPrefab;
    [SerializeField] private float maxToNextSpawn = 5f;

    private float timeToSpawn = 1f;

    private void Start()
    {
        // A new game spawns after one second, while a loaded game waits the full interval.
        if (Core_Merge.SaveLoad.IsANewGame)
        {
            timeToSpawn = 1f;
        }
        else
        {
            timeToSpawn = maxToNextSpawn;
        }
    }

    private void Update()
    {
        if (!Core_Merge.TutorialManager.WaitForTutorial)
        {
            timeToSpawn -= Time.deltaTime; //reduce respawn time

            //can spawn - an empty slot exists, and time to spawn is 0
            if (timeToSpawn <= 0f && Core_Merge.SlotManager.IsEmptySlot())
            {
                ChooseRandomSlotAndSpawnMergeItem(ChooseCharacterToSpawn(), true);
                // The timer resets only after a spawn, so with a full board it stays at or below
                // zero and a spawn fires as soon as a slot frees up.
                timeToSpawn = maxToNextSpawn;
            }
        }
    }

    //spawns a character on the first empty slot
    public void ChooseRandomSlotAndSpawnMergeItem(int level, bool isInBox)
    {
        Slot slot = Core_Merge.SlotManager.GetEmptySlot();
        SpawnMergeItem(slot, level, isInBox);
    }

    //spawns a character on this slot
    public void SpawnMergeItem(Slot slot, int level, bool isInBox)
    {
        GameObject go = Instantiate(spawnCharacterPrefab); //spawn character

        if (isInBox)
        {
            GameObject newBox = Instantiate(boxPrefab);

            newBox.transform.SetParent(slot.transform);
            newBox.transform.localPosition = Vector3.zero;
            newBox.transform.localScale = Vector3.one;

            slot.AssignBox(newBox.GetComponent<Box>()); //assign box to this slot

            // The character stays inactive while boxed, and the box on the slot is what shows.
            go.SetActive(false);
        }
        else
        {
            MergeItem mergeItem = go.GetComponent<MergeItem>();
            mergeItem.UnboxAnimation();
        }

        Core_Merge.CharacterManager.AddCharacter(go, level, slot); //add it to the character manager
    }

    private int ChooseCharacterToSpawn()
    {
        int upperRange = 0;
        int lowerRange = 0;

        // For example, HighestLevelCreated 12 gives an upper range of 3 and a lower range of 4. At
        // 7 the upper range is 0 and the lower range becomes 1, and at 4 or below both are 0.
        if (Core_Merge.UnlockManager.HighestLevelCreated > 9)
        {
            upperRange = Core_Merge.UnlockManager.HighestLevelCreated - 9;
        }

        if (Core_Merge.UnlockManager.HighestLevelCreated > 4)
        {
            lowerRange = upperRange + 1;
        }

        // Random.Range with ints excludes 100, so 31 to 99 (69 of 100 values) pick upperRange and
        // 0 to 30 (31 values) pick lowerRange.
        int random = Random.Range(0, 100);

        if (random > 30)
        {
            return upperRange;
        }
        else
        {
            return lowerRange;
        }
    }
}
