using UnityEngine;

/**
 * An interface denotes actions that a projectile should perform.
 */
namespace SYTENEX.Combat
{
	public interface IProjectile
	{	
		void Init (ISkill castBySkill);
		void Launch();
		/// <summary>
		/// Caller supplies start, direction, speed and lifetime here; the parameterless Launch
		/// takes none.
		/// </summary>
		void Launch(Vector3 startPos, Vector2 norDirection, float speed, float timeLife);
		void Destroyed();
		void Blocked();
	}
}
