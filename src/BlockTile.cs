using UnityEngine;

public class BlockTile : MonoBehaviour
{
    void Start()
    {
        // Random.RandomRange's int max is exclusive, so the last sprite in blockTiles is never
        // picked.
        GetComponent<SpriteRenderer>().sprite = SpawnManager.instance.blockTiles[Random.RandomRange(0, SpawnManager.instance.blockTiles.Length - 1)];
    }
}
