/*
 * Forwards pointer events from the on-screen buttons to the shared input callbacks, each handler
 * raising exactly one callback. Enabling or disabling this source activates or deactivates its
 * game object.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
	public class TouchInput : UserInput
	{

		public override string Name {
			get {
				return TOUCH;
			}
		}

		/// <summary>
		/// Enable reads the object's own active flag (activeSelf), not whether its parents are
		/// active.
		/// </summary>
		public override bool Enable {
			get {
				return this.gameObject.activeSelf;
			}
			set {
				this.gameObject.SetActive (value);
			}
		}

		// LEFT RIGHT
		public void OnPointerJumpDown(){
			onInputJump ();            
        }

		public void OnPointerAttack(){
			onInputAttack ();            
        }
		
		public void OnPointerLeftDown(){           
            onInputLeftDown ();
        }
		
		public void OnPointerLeftUp(){            
            onInputLeftUp ();
        }
		
		public void OnPointerRightDown(){            
            onInputRightDown ();
        }
		
		public void OnPointerRightUp(){            
            onInputRightUp ();
        }

		public void OnPointerDarts(){
			onInputDarts ();
		}

		public void OnPointerDash(){
			onInputDash ();
		}
		
		/// <summary>
		/// The index arrives from the button's event and is passed on as the skill id.
		/// </summary>
		public void OnPointerSkillDown(int skillIndex){
			onInputSkill(skillIndex);
		}
		
		public void OnPointDownTool(){
			onInputTool();
		}
	}
}
