using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        // Safe mode stops tweens whose target is destroyed instead of throwing.
        DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);

        // Animate anything by creating, and executing a Tweener.
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Use it on something that is not a transform, or use a specific set of options. 
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
