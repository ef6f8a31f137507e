using System.Numerics;
using UnityEngine;

[CreateAssetMenu (fileName = "Character")]
public class Character : ScriptableObject
{
    // Inspector
    // the level must be the character's position in the CharacterList
    [SerializeField] private int level;
    [SerializeField] private string characterName;
    [SerializeField] private Sprite mergeSprite;
    [SerializeField] private GameObject trackPrefab;
    [SerializeField] private float timePerLap = 10f;
    [SerializeField] private int xp;

    // Unity can't serialize a BigInteger, so the amounts are kept as text
    [SerializeField] private string startPrice = "0";
    [SerializeField] private string revenue = "0";
    [SerializeField] private string revenuePerSecond = "0";

    public int Level { get { return level; } }
    public string Name { get { return characterName; } }
    public Sprite MergeSprite { get { return mergeSprite; } }
    public GameObject TrackPrefab { get { return trackPrefab; } }
    public float TimePerLap { get { return timePerLap; } }
    public int XP { get { return xp; } }

    public BigInteger StartPrice { get { return BigInteger.Parse(startPrice); } }
    // the money for each lap of the track
    public BigInteger Revenue { get { return BigInteger.Parse(revenue); } }
    public BigInteger RevenuePerSecond { get { return BigInteger.Parse(revenuePerSecond); } }
}
