// Working replacement for the UniBulletHell bullet pattern library: fires a list of shots at an interval.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Between StartShotRoutine and StopShotRoutine, fires every shot of the list, then waits _Interval seconds (scaled), again and again.</summary>
public class UbhShotCtrl : MonoBehaviour
{
    public List<UbhBaseShot> _ShotList = new List<UbhBaseShot>();
    public float _Interval;

    Coroutine routine;

    /// <summary>Does nothing while the routine already runs.</summary>
    public void StartShotRoutine()
    {
        if (routine != null) return;
        routine = StartCoroutine(ShotRoutine());
    }

    public void StopShotRoutine()
    {
        if (routine != null) StopCoroutine(routine);
        routine = null;
    }

    IEnumerator ShotRoutine()
    {
        while (true)
        {
            foreach (UbhBaseShot shot in _ShotList)
                if (shot != null) shot.Shot();
            yield return new WaitForSeconds(_Interval);
        }
    }

    // Deactivation ends the coroutine, so a later StartShotRoutine must start it again.
    void OnDisable() => routine = null;
}
