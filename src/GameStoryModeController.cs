using UnityEngine;
using SYTENEX.Segment;

/// <summary>
/// Story mode controller with no behavior yet.
/// </summary>
public class GameStoryModeController : MonoBehaviour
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
