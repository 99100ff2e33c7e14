/*
 * Adds a boss name and avatar to the enemy component manager and registers itself as the chapter
 * boss with the game controller at Start. When its health runs out, it runs the base enemy death
 * handling and then dispatches a ChapterBossDieEvent.
 */
using GameEvent;
using SYTENEX.Combat;
using SYTENEX.Combat.Events;
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class BossComponentManager : EnemyComponentManager
    {
        [SerializeField] private string bossName;

        [SerializeField] private Sprite bossAvatar;

        public string BossName { get => bossName; }
        public Sprite BossAvatar { get => bossAvatar; }
        public override void Start()
        {
            base.Start();
            GameplayManager.Instance.GameController.AssignBossChapter(this);
        }

        protected override void OnRunOutOfHeal()
        {
            base.OnRunOutOfHeal();
            EventDispatcher.Instance.Dispatch(new ChapterBossDieEvent());
        }
    }
}
