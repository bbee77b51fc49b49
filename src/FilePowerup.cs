/*
 * Collectible for file fileNr: picking it up stores state 1 for that file, shows the rescued
 * window, plays an effect and a sound, and destroys itself. OnSpawn destroys it at once when that
 * file already has state 1, so each file is collected only once.
 */
using UnityEngine;

public class FilePowerup : PowerupClass
{
    public int fileNr;

    public override void DoPowerup()
    {
        DesktopConfig.instance.SetFile(fileNr, 1);
        GameConfig.instance.curGUI.ShowRescuedWindow();
        SpawnManager.instance.DoPowerupFileEffect(transform.position);
        SoundScript.instance.PlayFilePickupSound();
        Destroy(gameObject);
    }

    public override void OnSpawn()
    {
        if(DesktopConfig.instance.fileState[fileNr] == 1)
        {
            Destroy(gameObject);
        }
    }
}
