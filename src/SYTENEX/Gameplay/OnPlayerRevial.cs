/*
 * Revival callback whose only argument is the index of a checkpoint.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public delegate void OnPlayerRevial(int checkPointIndex);
}
