/*
 * Drives a hero character's lifecycle: it sets up gear before the base Awake, starts each
 * component in a fixed order and, on a player win, plays the victory state and sound and then
 * hides the hero.
 */
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroComponentManager : CharacterComponenManager
    {
        protected override void Awake()
        {
            // Gear is initialized ahead of base.Awake, so it is ready before the base setup runs.
            GetComponent<HeroGearManager>().Init();
            base.Awake();
        }

        public void InitAwake(InputManager inputManager)
        {
            // The input manager is stored before activation, so it is already set when Unity runs
            // Awake and Start.
            this.inputManager = inputManager;
            gameObject.SetActive(true);
        }

        public override void Start()
        {
            movement.OnStart();
            statManager.OnStart();
            stateMachine.OnStart();
            skillManager.OnStart();
            anim.OnStart();
            effectController.OnStart();
            GameplayController.onGameOver += OnGameOver;
        }

        protected override void OnGameOver(bool isPlayerSuccess, int direction)
        {
            // A loss leaves the hero untouched.
            if (isPlayerSuccess)
            {
                stateMachine.OnVictory(direction);
                SoundManager.Instance.PlaySfxGameplay(SfxGameplay.Chieng);
                // The string must match the DisableObject method name; the hero is hidden three
                // seconds after the victory.
                Invoke("DisableObject", 3f);
            }
        }

        public override void Intro()
        {
            base.Intro();
            stateMachine.OnIntro();
        }

        public override void Revival()
        {
            base.Revival();
            stateMachine.OnRevival();
        }

        void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
