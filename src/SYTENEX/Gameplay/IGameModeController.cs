/*
 * Contract for a mode controller told of game over, with outcome and direction.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public interface IGameModeController
	{
		void OnGameoverHandler(bool isVictory, int direction);			
	}
}
