/*
 * Spawns one pickup at Start as a child of this object, so it moves with the spawner. A weapon
 * pickup takes precedence over a file pickup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupSpawner : MonoBehaviour
{
    public bool spawnWeapon;
    public bool spawnFile;
    public int fileNr;
    private List<PowerupClass> powerups = new List<PowerupClass>();
    public List<GameObject> texts = new List<GameObject>(2);

    private void Start()
    {
        if(spawnWeapon)
        {
            SpawnWeapon();
        }
        else
        if (spawnFile)
        {
            SpawnFile();
        }
    }

    private void SpawnWeapon()
    {
        PowerupClass newPowerup = LevelManager.instance.GetWeaponPowerup();
        newPowerup = Instantiate(newPowerup, transform.position, Quaternion.identity, transform);
    }

    private void SpawnFile()
    {
        FilePowerup newFilePowerup = Instantiate(LevelManager.instance.filePowerup, transform.position, Quaternion.identity, transform) as FilePowerup;
        // The file pickup is told which file number to carry.
        newFilePowerup.fileNr = fileNr;
    }
}
