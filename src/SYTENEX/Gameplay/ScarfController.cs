/*
 * Turns a cloth scarf's wind to trail behind the hero whenever the hero's Direction reverses. The
 * HeroMovement is searched for from modelObject upward through its parents.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public class ScarfController : MonoBehaviour
	{
		private Cloth scarf;
        public GameObject modelObject;
        private SYTENEX.Combat.HeroMovement heroMovement;

        public float strength= 5;

		void Start()
		{
			scarf = GetComponentInChildren<Cloth>();
            heroMovement = modelObject.transform.GetComponentInParent<SYTENEX.Combat.HeroMovement>();
		}

		void Update()
		{
			// The acceleration is rewritten only when its x sign disagrees with Direction, so it
			// is set once per turn; an x of exactly 0 matches neither check.
			if(heroMovement.Direction == 1)
			{
				if(scarf.externalAcceleration.x > 0)
				{
					scarf.externalAcceleration = new Vector3(-strength,strength,strength);
					scarf.randomAcceleration = scarf.externalAcceleration;
				}
			}
			else if (heroMovement.Direction == -1)
			{
				if(scarf.externalAcceleration.x < 0)
				{
					scarf.externalAcceleration = new Vector3(strength,strength,-strength);
					scarf.randomAcceleration = scarf.externalAcceleration;
				}
			}

		}
		
	}
}
