using UnityEngine;

/// <summary>
/// Behaviour with no logic. Its Start and Update methods are empty.
/// </summary>
public class IdleStateBehavior : MonoBehaviour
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
