using SYTENEX;
using SYTENEX.Combat;
using SYTENEX.Combat.Events;
using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour.
/// </summary>
public class SamuraiChaseState : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
