using UnityEngine;

public class GameConfig : MonoBehaviour
{
    // a user-acquisition build shows every row of the shop unlocked
    [SerializeField] private bool uaBuild = false;

    public bool UABuild { get { return uaBuild; } }
}
