/*
 * Collects input from the keyboard and touch sources and turns it into commands. Each source
 * reports presses to this class's handlers, which keep the held-left and held-right flags and
 * raise the matching command delegates that states and other listeners subscribe to. InitInputs
 * must run before source input can reach the commands, because it enables the sources and wires
 * their listeners. Left and right are exclusive with the latest press winning, and releasing one
 * sends stop only if the other is not held. On a won game over, movement is stopped, or in story
 * mode the hero is walked in the given direction.
 */
using UnityEngine;
using System.Collections.Generic;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.View;

namespace SYTENEX.Combat
{
    public class InputManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject inputView;

        /// <summary>
        /// Serialized so the held state can be watched in the inspector; only this class writes it.
        /// </summary>
        [SerializeField]
        private bool isInputLeft = false;
        [SerializeField]
        private bool isInputRight = false;

        [SerializeField]
        private ControlButton skillControlBtn;
        [SerializeField]
        private ControlButton dashControlBtn;

        //List of input
        [SerializeField]
        private KeyboardInput keyboardInput;
        [Space(10f)] // tao khoang trong
        [SerializeField]
        private bool enableKeyboardInput = true;

        [SerializeField]
        private TouchInput touchInput;
        [SerializeField]
        private bool enableTouchInput = true;

        /// <summary>
        /// The sources that InitInputs wires up; AddInput skips null.
        /// </summary>
        protected List<UserInput> userInputs = new List<UserInput>();

        /// <summary>
        /// Each delegate starts with an empty handler, so it can be invoked before anyone
        /// subscribes.
        /// </summary>
        protected System.Action onCmdMoveLeft = delegate { };
        protected System.Action onCmdMoveRight = delegate { };
        protected System.Action onCmdJump = delegate { };
        protected System.Action onCmdAttack = delegate { };
        protected System.Action onCmdStopMove = delegate { };
        protected System.Action onCmdTool = delegate { };
        protected System.Action onCmdDarts = delegate { };
        protected System.Action onCmdDash = delegate { };
        protected System.Action<int> onCmdSkill = delegate { };

        public System.Action onPauseClicked = delegate { };

        /// <summary>
        /// Duplicates are not checked, so a source added twice before InitInputs receives every
        /// listener twice.
        /// </summary>
        public void AddInput(UserInput input)
        {
            if (input != null)
            {
                userInputs.Add(input);
            }
        }

        /// <summary>
        /// Only enabled sources are added. Each added source gets all ten listeners, and then the
        /// game-over handler is subscribed.
        /// </summary>
        public void InitInputs()
        {
            if (enableKeyboardInput)
            {
                keyboardInput.Enable = true;
                AddInput(keyboardInput);
            }
            if (enableTouchInput)
            {
                touchInput.Enable = true;
                AddInput(touchInput);
            }
            foreach (var input in userInputs)
            {
                input.AddInputAttackListener(OnInputAttack);
                input.AddInputJumpListener(OnInputJump);
                input.AddInputLeftDownListener(OnInputLeftDown);
                input.AddInputLeftUpListener(OnInputLeftUp);
                input.AddInputRightDownListener(OnInputRightDown);
                input.AddInputRightUpListener(OnInputRightUp);
                input.AddInputSkillListener(OnInputSkill);
                input.AddInputToolListener(OnInputTool);
                input.AddInputDartsListener(OnInputDarts);
                input.AddInputDashListener(OnInputDash);
            }

            GameplayController.onGameOver += OnGameOver;
        }

        /// <summary>
        /// Only a win is handled. Outside story mode, StopMove runs after the game-over delay. In
        /// story mode the keyboard component is disabled; direction 1 presses right, -1 presses
        /// left, and any other value clears both flags and sends stop.
        /// </summary>
        private void OnGameOver(bool isplayersuccess, int direction)
        {
            if (isplayersuccess)
            {
                int delay = GameplayController.DELAY_SHOW_GAMEOVER(isplayersuccess); 
                if (GameplayManager.GameMode != GameMode.Story)
                {
                    // Invoke finds the method by its name string, so renaming StopMove breaks this
                    // call; the delay is in seconds.
                    Invoke("StopMove", delay);
                }
                else
                {
                    GameEventSysten.Instance.DisableInTime(delay);
                    // Only the keyboard component is disabled here; touch input is left as it is.
                    this.keyboardInput.enabled = false;
                    if(direction == 1){
                        this.OnInputRightDown();
                    }
                    else if(direction == -1){
                        this.OnInputLeftDown();
                    }
                    else{
                        this.isInputLeft = this.isInputRight = false;
                        this.onCmdStopMove();
                    }
                }
            }
        }

        /// <summary>
        /// Both held flags are cleared before stop is raised, so listeners see no direction held.
        /// </summary>
        private void StopMove()
        {
            this.isInputLeft = this.isInputRight = false;
            this.onCmdStopMove();
        }

        #region Public Method
        public bool IsInputLeft { get { return isInputLeft; } }
        public bool IsInputRight { get { return isInputRight; } }

        public ControlButton SkillControlBtn { get { return skillControlBtn; } }
        public ControlButton DashControlBtn { get { return dashControlBtn; } }

        public void AddCmdMoveLeftListener(System.Action listener)
        {
            onCmdMoveLeft += listener;
        }

        public void AddCmdMoveRightListener(System.Action listener)
        {
            onCmdMoveRight += listener;
        }

        public void AddCmdStopMoveListener(System.Action listener)
        {
            onCmdStopMove += listener;
        }

        public void AddCmdJumpListener(System.Action listener)
        {
            onCmdJump += listener;
        }

        public void AddCmdAttackListener(System.Action listener)
        {
            onCmdAttack += listener;
        }

        public void AddCmdSkillListener(System.Action<int> listener)
        {
            onCmdSkill += listener;
        }

        public void AddCmdDartsListener(System.Action listener)
        {
            this.onCmdDarts += listener;
        }

        public void AddCmdToolListener(System.Action listener)
        {
            this.onCmdTool += listener;
        }

        public void AddCmdDashListener(System.Action listener)
        {
            this.onCmdDash += listener;
        }

        #endregion

        //NHAN DU LIEU TU KEYBOARD, ROI QUYET DINH GI HO NO VA QUYET DINH CO HANH DONG GI
        protected void OnInputLeftDown()
        {
            // Pressing left clears right, so the two flags are never both true.
            isInputLeft = true;
            isInputRight = false;
            onCmdMoveLeft();
        }

        /// <summary>
        /// Example: hold left, press right, then release left; right is still held, so no stop is
        /// sent.
        /// </summary>
        protected void OnInputLeftUp()
        {
            // Releasing sends stop unless the other direction has taken over since.
            isInputLeft = false;
            if (!isInputRight) onCmdStopMove();
        }

        protected void OnInputRightDown()
        {
            isInputRight = true;
            isInputLeft = false;
            onCmdMoveRight();
        }

        protected void OnInputRightUp()
        {
            isInputRight = false;
            if (!isInputLeft) onCmdStopMove();
        }

        protected void OnInputJump()
        {
            onCmdJump();
        }

        protected void OnInputAttack()
        {
            onCmdAttack();
        }

        /// <summary>
        /// The skill index is passed through unchanged.
        /// </summary>
        protected void OnInputSkill(int skillId)
        {
            onCmdSkill(skillId);
        }

        protected void OnInputTool()
        {
            onCmdTool();
        }

        protected void OnInputDarts()
        {
            onCmdDarts();
        }

        protected void OnInputDash()
        {
            onCmdDash();
        }

        /// <summary>
        /// Clears seven of the command delegates; onCmdDash and onCmdSkill keep their listeners.
        /// </summary>
        protected void ResetInputCmd()
        {
            onCmdMoveLeft = null;
            onCmdMoveRight = null;
            onCmdJump = null;
            onCmdAttack = null;
            onCmdStopMove = null;
            onCmdTool = null;
            onCmdDarts = null;
            Debug.Log("Reset");
        }

        #region UI Event
        public void OnPauseClicked()
        {
            this.onPauseClicked();
        }
        #endregion

        /// <summary>
        /// Shows or hides the on-screen input view object.
        /// </summary>
        public void EnableView(bool isEnable)
        {
            inputView.SetActive(isEnable);
        }
    }
}
