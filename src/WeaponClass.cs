using UnityEngine;

/// <summary>
/// A weapon of the player; it fires through its UbhShotCtrl while the fire input is held.
/// </summary>
public class WeaponClass : MonoBehaviour
{
    public int weaponNr;
    public UbhShotCtrl shotCtrl;

    /// <summary>
    /// state: 0 nothing, 1 pressed and 2 held (firing), 3 released (stop).
    /// </summary>
    public void DoWeapon(int state)
    {
        if (state == 1 || state == 2)
        {
            shotCtrl.StartShotRoutine();
        }
        else if (state == 3)
        {
            shotCtrl.StopShotRoutine();
        }
    }

    public void Delete()
    {
        Destroy(gameObject);
    }
}
