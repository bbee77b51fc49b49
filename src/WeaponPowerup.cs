/*
 * Weapon pickup that equips its weapon on the Player and plays the pickup effect and the sound for
 * weaponNr.
 */
using UnityEngine;

public class WeaponPowerup : PowerupClass
{
    public WeaponClass newWeapon;
    public int weaponNr;

    public Player player;

    public override void DoPowerup()
    {
        if (newWeapon == null) return;
        player.EquipWeapon(newWeapon);
        SpawnManager.instance.DoPowerupEffect(transform.position, transform.rotation);
        SoundScript.instance.PlayWeaponPickupSound(weaponNr);
        Destroy(gameObject);
    }

    public override void OnSpawn()
    {
        player = GameConfig.instance.player;

        // Removes itself if the player already holds a weapon with the same weaponNr; the check
        // runs again when it enters the screen area.
        foreach(WeaponClass w in player.curWeapons)
        {
            if(w != null && newWeapon != null && w.weaponNr == newWeapon.weaponNr)
            {
                Destroy(gameObject);
            }
        }
    }
}
