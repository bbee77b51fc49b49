/*
 * Drifts this object toward random nearby points: each Move call with no tween running picks an
 * offset of -3 to 2 units per axis, clamps it inside the GameConfig borders and tweens there over
 * 5 seconds.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// This scripts calculates random movement within the game screen (set in the config)
/// </summary>

public class RandomMovement : MovementBehaviourClass
{
    GameConfig gameConfig;
    bool moving;


    void Start()
    {
        gameConfig = GameConfig.instance;
    }

    public override void Move(Transform parent)
    {
        // Set until the tween's OnComplete calls Reset, so a new target is picked only after the
        // previous move ends.
        if (moving) return;

        Vector2 target = new Vector2(transform.position.x + Random.Range(-3, 3), transform.position.y + Random.Range(-3, 3));
        target = CheckBorders(target);

        // Do movement
        transform.DOLocalMove(transform.parent.InverseTransformPoint(target), 5, false).OnComplete(Reset);

        moving = true;
    }

    void Reset()
    {
        moving = false;
    }

    Vector2 CheckBorders(Vector2 pos)
    {
        float newPosX = pos.x;
        // borders[0] acts as the lower-left and borders[1] as the upper-right corner; margins are
        // 2 on x, 25 above the bottom and 5 below the top. Example: a bottom at -10 clamps y up to
        // at least 15.
        if (newPosX < gameConfig.borders[0].position.x + 2)
        {
            newPosX = gameConfig.borders[0].position.x + 2;
            Debug.Log("kleienr als links unten XXX");
        }
        else if (newPosX > gameConfig.borders[1].position.x - 2)
        {
            newPosX = gameConfig.borders[1].position.x - 2;
            Debug.Log("groesser als rechts oben XXX");
        }

        float newPosY = pos.y;
        if (newPosY < gameConfig.borders[0].position.y + 25)
        {
            newPosY = gameConfig.borders[0].position.y + 25;
            Debug.Log("kleienr als links unten YYY");
        }
        else if (newPosY > gameConfig.borders[1].position.y - 5)
        {
            newPosY = gameConfig.borders[1].position.y - 5;
            Debug.Log("groesser als rechts oben YYY");
        }
        pos.Set(newPosX, newPosY);
        return pos;
    }
}
