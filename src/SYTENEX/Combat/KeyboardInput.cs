using UnityEngine;

namespace SYTENEX.Combat
{
	public class KeyboardInput : UserInput
	{
		public override string Name
		{
			get{ return KEYBOARD;	}
		}

		void Update(){

			// Press and release are checked in an else-if, so at most one of them is reported per
			// key per frame.
			if (Input.GetKeyDown (KeyCode.A))
            {
                onInputLeftDown();
            }
			else if (Input.GetKeyUp (KeyCode.A))
            {
                onInputLeftUp();
            }
			      
			if (Input.GetKeyDown (KeyCode.D))
            {
                onInputRightDown();
            }
			else if (Input.GetKeyUp (KeyCode.D))
            {
                onInputRightUp();
            }
            // ATTACK
            if (Input.GetKeyDown(KeyCode.J))
            {
                // The action keys form one else-if chain, so at most one action fires per frame,
                // with J checked first.
                onInputJump();
            }
            else if (Input.GetKeyDown(KeyCode.K))
            {
                onInputAttack();
            }
            else if (Input.GetKeyDown(KeyCode.L))
            {
                onInputDarts();
            }
            else if (Input.GetKeyDown(KeyCode.U))
            {
                onInputDash();
            }
            else if (Input.GetKeyDown(KeyCode.I))
            {
                onInputSkill(0);
            }
		}
	}
}
