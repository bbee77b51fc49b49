/// <summary>
/// The enemy an EnemySpawner takes from the pool, in the order of its OnSpawn switch.
/// </summary>
public enum EnemyType
{
    Arrow1,
    Arrow2,
    Arrow3,
    Blocker1,
    Blocker2,
    Torret1_r,
    Torret1_l,
    Torret2_r,
    Torret2_l,
    Ice,
    DoubleIce,
    Quad,
    Ghost1,
    Ghost2,
    Rotator,
    Stack,
    IceBoss,
    ArrowBoss,
    WhaleBoss,
    Endboss
}
