using UnityEngine;

namespace SYTENEX.Segment
{
    /// <summary>
    /// Holds no state or behaviour; both Unity messages below are empty.
    /// </summary>
    public class Segment : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


    }

}
