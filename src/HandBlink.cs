/*
 * Pulses scale between 1 and 1.2 in an endless half-second eased yoyo while enabled; disabling
 * kills the tween and restores scale 1.
 */
using UnityEngine;
using DG.Tweening;

public class HandBlink : MonoBehaviour
{
    void OnEnable()
    {
        transform.localScale = Vector3.one;
        transform.DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
    }
}
