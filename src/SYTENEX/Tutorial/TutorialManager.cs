/*
 * Runs the opening tutorial for story chapter 1, missions 1 to 3, by hiding control buttons until
 * trigger events bring them back. Awake decides what to hide from the game mode, the ids and stage
 * progress, and subscribes to ShowControlButtonEvent, whose handler reactivates the named button.
 * On the first mission it also hides both views, walks the hero right through simulated touch
 * input, then restores the views and plays a timed NPC dialogue.
 */
using System.Collections;
using GameEvent;
using SYTENEX.Combat;
using SYTENEX.Data;
using SYTENEX.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Tutorial
{
    public class TutorialManager : MonoBehaviour
    {
        [SerializeField] private GameObject dataViewObject;
        [SerializeField] private GameObject inputViewObject;
        
        [SerializeField] private GameObject buttonDarts;
        [SerializeField] private GameObject buttonJump;
        [SerializeField] private GameObject buttonAttack;
        [SerializeField] private GameObject buttonDash;
        [SerializeField] private GameObject buttonSkill;

        [SerializeField] private GameObject masterNPC;
        [SerializeField] private Text npcContent;
        private EventDispatcher eventDispatcher;

        private void Awake()
        {
            // The dispatcher is cached before the early returns, so OnDestroy always attempts the
            // removal, even when no listener was added.
            eventDispatcher = EventDispatcher.Instance;

            GameMode gameMode = GameplayManager.GameMode;
            if(gameMode != GameMode.Story) {
                return;
            }

            int chapterId = ScriptableObjectData.GameplayConfig.ChapterId;
            int missionId = ScriptableObjectData.GameplayConfig.MissionId;

            // Only chapter 1 with mission 3 or below continues; anything else leaves every button
            // as authored.
            if(chapterId > 1 || missionId > 3) {
                return;
            }

            // The listener is added before any button is hidden so triggers can restore them
            // later. It is added even when the stage checks below hide nothing.
            GameEvent.EventDispatcher.Instance.AddListener<ShowControlButtonEvent>(ShowButtonControlHandler);
            
            // Each branch needs both its mission id and its stage not yet passed, so replaying a
            // passed stage hides nothing. Mission 1 hides all five buttons and both views, because
            // the scripted walk supplies the input itself.
            if(!DataManager.Instance.StoryDataManager.IsStagePassed(1, 1) && missionId == 1)  {
                buttonDarts.SetActive(false);
                buttonJump.SetActive(false);
                buttonAttack.SetActive(false);
                buttonDash.SetActive(false);
                buttonSkill.SetActive(false);
                dataViewObject.SetActive(false);
                inputViewObject.SetActive(false);
                StartCoroutine(DoMoveCharacterToGate());
            } 
            else if(!DataManager.Instance.StoryDataManager.IsStagePassed(1, 2)&& missionId == 2)  {
                // Mission 2 leaves Jump and Dash visible.
                buttonDarts.SetActive(false);
                buttonAttack.SetActive(false);
                buttonSkill.SetActive(false);
            }
            else if(!DataManager.Instance.StoryDataManager.IsStagePassed(1, 3) && missionId == 3) {
                buttonSkill.SetActive(false);
            }
        }

        private void OnDestroy() {
            if(eventDispatcher != null) {
                eventDispatcher.RemoveListener<ShowControlButtonEvent>(ShowButtonControlHandler);
            }
        }

        private void ShowButtonControlHandler(ShowControlButtonEvent @event)
        {
            // Each ButtonControl value reactivates its own button. Values without a case are
            // ignored, and re-showing a visible button has no further effect.
            switch (@event.BtnControl)
            {
                case ButtonControl.Jump:
                    {
                        buttonJump.SetActive(true);
                        break;
                    }
                case ButtonControl.Dash:
                    {
                        buttonDash.SetActive(true);
                        break;
                    }
                case ButtonControl.Attack:
                    {
                        buttonAttack.SetActive(true);
                        break;
                    }
                case ButtonControl.Darts:
                    {
                        buttonDarts.SetActive(true);
                        break;
                    }
                case ButtonControl.Skill:
                {
                    buttonSkill.SetActive(true);
                    break;
                }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Presses right on the input view's TouchInput after 2 s and releases it 4.5 s later. It
        /// then brings back the views hidden in Awake before starting the dialogue.
        /// </summary>
        private IEnumerator DoMoveCharacterToGate() {
            yield return WaitForSec.Wait(2.0f);
            CharacterComponenManager hero = GameObject.FindGameObjectWithTag(GameStatic.PLAYER_TAG).GetComponent<CharacterComponenManager>();
            TouchInput touchInput = inputViewObject.GetComponent<TouchInput>();

            touchInput.OnPointerRightDown();
            yield return WaitForSec.Wait(4.5f);
            touchInput.OnPointerRightUp();
            dataViewObject.SetActive(true);
            inputViewObject.SetActive(true);
            StartCoroutine(DoNpcTextCoroutine());
        }

        /// <summary>
        /// The wait arguments sum to 18 s, so the NPC stays visible for 17.5 s; the empty strings
        /// between lines act as pauses.
        /// </summary>
        private IEnumerator DoNpcTextCoroutine() {
            yield return WaitForSec.Wait(0.5f);
            masterNPC.SetActive(true);
            npcContent.text = "You are here, Raiden!";
            yield return WaitForSec.Wait(2.0f);
            npcContent.text = string.Empty;
            yield return WaitForSec.Wait(0.5f);
            npcContent.text = "Orochi has woke up \n You have to stop him!";
            yield return WaitForSec.Wait(3.0f);
            npcContent.text = string.Empty;
            yield return WaitForSec.Wait(1.0f);
            npcContent.text = "Let's get started with the basic steps..";
            yield return WaitForSec.Wait(3.0f);
            npcContent.text = "..before diving into a really hard adventure";
            yield return WaitForSec.Wait(3.0f);
            npcContent.text = string.Empty;
            yield return WaitForSec.Wait(1.0f);
            npcContent.text = "Look after your self!";
            yield return WaitForSec.Wait(2.0f);
            npcContent.text = "Goodluck!";
            yield return WaitForSec.Wait(2.0f);
            masterNPC.SetActive(false);
        }
    }
}
