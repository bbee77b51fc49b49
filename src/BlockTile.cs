using UnityEngine;

public class BlockTile : MonoBehaviour
{
    void Start()
    {
        // Random.RandomRange's int max is exclusive, so any sprite in blockTiles can be picked.
        GetComponent<SpriteRenderer>().sprite = SpawnManager.instance.blockTiles[Random.RandomRange(0, SpawnManager.instance.blockTiles.Length)];
    }
}
