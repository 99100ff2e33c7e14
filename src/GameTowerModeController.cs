using UnityEngine;
using SYTENEX.Segment;

/// <summary>
/// Tower mode controller with no behavior yet.
/// </summary>
public class GameTowerModeController : MonoBehaviour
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
