using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Create a sequence and animate a transform through a series of tweens.
        Sequence sequence = DOTween.Sequence();

        // Start simultaneous tweens:
        sequence.Append(target.DOMoveY(2f, 1));
        // Join runs alongside the tween appended just before it.
        sequence.Join(target.DORotate(new Vector3(0f, 135, 0), 1));

        // Start another that's appended to the sequence:
        sequence.Append(target.DOScaleY(0.2f, 1));

        // Insert and set a tween "go-to" location starting 0 seconds into the sequence:
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative());

        // Play the sequence on repeat 4 times, and then stop.
        sequence.SetLoops(4, LoopType.Yoyo);
    }
}
