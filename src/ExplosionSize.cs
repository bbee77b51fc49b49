/// <summary>
/// Size of an enemy's death explosion; SpawnManager picks its prefab by this index.
/// </summary>
public enum ExplosionSize
{
    Small,
    Medium,
    Big
}
