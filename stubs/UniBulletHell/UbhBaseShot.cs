// Working replacement for the UniBulletHell bullet pattern library: one shot of one or more bullets.
using UnityEngine;

/// <summary>
/// Shot takes _BulletNum bullets from UbhObjectPool.Instance at this position and sends each off at
/// _BulletSpeed in the direction _Angle (degrees: 0 = +x, 90 = up), spread _SpreadAngle apart around it.
/// </summary>
public class UbhBaseShot : MonoBehaviour
{
    public GameObject _BulletPrefab;
    public int _BulletNum = 1;
    public float _BulletSpeed;
    public float _Angle;
    public float _SpreadAngle;

    internal void Shot()
    {
        for (int i = 0; i < _BulletNum; i++)
        {
            GameObject bullet = UbhObjectPool.Instance.GetBullet(_BulletPrefab, transform.position);
            UbhBulletMover mover = bullet.GetComponent<UbhBulletMover>();
            if (mover == null) mover = bullet.AddComponent<UbhBulletMover>();
            mover.speed = _BulletSpeed;
            mover.angle = _Angle + _SpreadAngle * (i - (_BulletNum - 1) / 2f);
        }
    }
}

/// <summary>Moves its bullet every frame at speed units per second in the direction angle (degrees).</summary>
internal class UbhBulletMover : MonoBehaviour
{
    public float speed, angle;

    void Update()
    {
        float rad = angle * Mathf.Deg2Rad;
        transform.position += new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0) * (speed * Time.deltaTime);
    }
}
