/*
 * Defines only empty Start and Update methods, so it has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SfxUITogglePlayer : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
