/*
 * Moves the object one whole unit at a time along X or Y, chosen by a coin flip, in 1-second eased
 * steps after a random whole-second delay. Each step restarts the next from OnComplete,
 * indefinitely.
 */
using UnityEngine;
using DG.Tweening;

public class LivingDot : MonoBehaviour
{
    void Start()
    {
        DoAnimate();
    }

    void DoAnimate(){
            // Random.Range with ints excludes its maximum, so the offset is -1, 0 or 1.
            if (Random.Range(0f, 1f) < 0.5f)
                transform.DOMoveX(Mathf.RoundToInt(Random.Range(-1, 2)), 1f).SetEase(Ease.InOutCubic).SetDelay(Random.Range(0, 10)).SetRelative(true).SetDelay(Random.Range(0, 10)).OnComplete(DoAnimate);
            else
                transform.DOMoveY(Mathf.RoundToInt(Random.Range(-1, 2)), 1f).SetEase(Ease.InOutCubic).SetDelay(Random.Range(0, 10)).SetRelative(true).SetDelay(Random.Range(0, 10)).OnComplete(DoAnimate);

    }
}
