/*
 * Shows one floating combat label above a character or at a given point. LogDamageResult and
 * LogLoot each move the object, activate it, set the text, font and animator trigger, and then
 * apply the font. Activation fires OnEnable, which schedules DisableObject to hide the object
 * again after timeLife seconds.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class CombatTextLog : MonoBehaviour
    {
        private const string DAMGE_LOG_FORMAT = "-{0}";
        private const string NORMAL_CLIP = "Normal";
        private const string CRIT_CLIP = "Crit";
        private const string MISS = "Miss";
        private const string LOOT = "+{0}";
        private const string BLOCK = "Block";

        [SerializeField] private Animator animator;
        [SerializeField] private TextMeshPro textLog;
        [SerializeField] private TMP_FontAsset normalFontAsset;
        [SerializeField] private TMP_FontAsset critFontAsset;
        [SerializeField] private float timeLife = 0.8f;

        private void OnEnable()
        {
            // Each time SetActive(true) activates the object, this queues one DisableObject call
            // timeLife seconds later (0.8 by default).
            Invoke(nameof(DisableObject), timeLife);
        }

        public void LogDamageResult(DamageResult damageResult, CharacterComponenManager character)
        {
            transform.position = character.CharacterBody.HeadPosition;
            gameObject.SetActive(true);

            // Blocked is checked before miss, so a result flagged as both shows Block; only the
            // last branch reads isCrit.
            if (damageResult.isBlocked)
            {
                textLog.text = BLOCK;
                textLog.font = normalFontAsset;
                animator.SetTrigger(NORMAL_CLIP);
            }
            else if (damageResult.isMiss)
            {
                textLog.text = MISS;
                textLog.font = normalFontAsset;
                animator.SetTrigger(NORMAL_CLIP);
            }
            else
            {
                // The cast to int truncates toward zero, so a value of 12.7 is shown as -12.
                textLog.text = string.Format(DAMGE_LOG_FORMAT, (int)damageResult.value);
                textLog.font = damageResult.isCrit ? critFontAsset : normalFontAsset;
                animator.SetTrigger(damageResult.isCrit ? CRIT_CLIP : NORMAL_CLIP);
            }
            // Called after the font is assigned so the label uses the font picked for this result.
            textLog.UpdateFontAsset();
        }

        public void LogLoot(int value, Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
            // The amount gets a plus sign, so 5 becomes +5, always with the normal font and clip.
            textLog.text = string.Format(LOOT, value);
            textLog.font = normalFontAsset;
            animator.SetTrigger(NORMAL_CLIP);
            textLog.UpdateFontAsset();
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
