using System.Collections.Generic;
using UnityEngine;

public class CharacterList : MonoBehaviour
{
    [SerializeField] private List<Character> characterList = null;

    public Character CharacterOfLevel(int level)
    {
        if (level >= characterList.Count)
        {
            Debug.Log("ERROR: Asked for level " + level);
            return null;
        }

        return characterList[level];
    }

    // Return the Character after the level of the Character you are currently on in the Merge Game
    // The level is according to its position in the List
    public Character NextCharacter(int level)
    {
        if (characterList.Count > level + 1)
        {
            return characterList[level + 1];
        }

        Debug.Log("Error");
        return null;
    }

    public int HighestLevel()
    {
        int highestLevel = 0;
        foreach (Character character in characterList)
        {
            if (character.Level > highestLevel)
            {
                highestLevel = character.Level;
            }
        }

        return highestLevel;
    }

    public int NumberOfCharacters()
    {
        return characterList.Count;
    }
}
