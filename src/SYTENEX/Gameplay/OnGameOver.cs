/*
 * Same parameter shape as IGameModeController.OnGameoverHandler, so that handler fits this
 * delegate.
 */
namespace SYTENEX.Gameplay
{
	public delegate void OnGameOver(bool isPlayerSuccess, int direction);
}
