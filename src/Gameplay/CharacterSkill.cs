using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    /// <summary>
    /// Base of a hero skill. Its button calls TriggerSkill; a triggered skill runs for its duration
    /// (then DeactiveSkill) and refills its icon over its cooldown (then OnSkillRefresh). Duration
    /// and cooldown are those of the run's skill at index skillNumber.
    /// </summary>
    public class CharacterSkill : MonoBehaviour
    {
        /// <summary>
        /// The skill's index in the run's skill list, also its number for PlayerInput.
        /// </summary>
        [SerializeField] protected int skillNumber;

        /// <summary>
        /// The skill's icon; its fill shows the cooldown.
        /// </summary>
        [SerializeField] protected Image imageSkill;

        [SerializeField] protected AudioSource mainSound;

        protected PlayerComponents playerComponents;
        protected PlayerInput playerInput;
        protected StickmanController stickmanController;
        protected Animator anim;

        protected bool isReady = true;
        protected float duration;

        private bool isInDuration;
        private Tweener cooldownTweener;

        /// <summary>
        /// Takes the parts from the player's own components, so the order of Awake calls does not
        /// matter except for the hub's body, which PlayerComponents sets in its Awake.
        /// </summary>
        protected virtual void Awake()
        {
            playerComponents = GetComponent<PlayerComponents>();
            playerInput = GetComponent<PlayerInput>();
            stickmanController = GetComponent<StickmanController>();
            anim = playerComponents.PlayerAnimator;
        }

        /// <summary>
        /// The skill button's OnClick. Ignored while the player's controls are off.
        /// </summary>
        public void TriggerSkill()
        {
            if (playerInput.CanControl)
            {
                OnTriggerSkill();
            }
        }

        /// <summary>
        /// Subclasses check IsAvailable before calling this. Starts the cooldown and the duration;
        /// a new trigger restarts the duration.
        /// </summary>
        protected virtual void OnTriggerSkill()
        {
            isReady = false;
            ShowCooldownUI();
            duration = ScriptableObjectData.MainCharacterData.ListSkill[skillNumber].Duration;
            isInDuration = true;
            CancelInvoke(nameof(DeactiveSkill));
            Invoke(nameof(DeactiveSkill), duration);
        }

        protected virtual bool IsAvailable()
        {
            return isReady && !playerInput.isSkillInUse;
        }

        /// <summary>
        /// The end of the duration; subclasses undo their effect and call this.
        /// </summary>
        protected virtual void DeactiveSkill()
        {
            isInDuration = false;
        }

        protected virtual void PlayMainSound()
        {
            SoundManager.PlaySound(mainSound);
        }

        /// <summary>
        /// The end of the cooldown: the skill can be used again.
        /// </summary>
        protected virtual void OnSkillRefresh()
        {
            isReady = true;
            cooldownTweener = null;
        }

        /// <summary>
        /// Ends a running duration at once.
        /// </summary>
        protected virtual void SuddenInterruptSkill()
        {
            if (isInDuration)
            {
                CancelInvoke(nameof(DeactiveSkill));
                DeactiveSkill();
            }
        }

        /// <summary>
        /// Empties the icon and refills it over the cooldown, then refreshes the skill. A tween
        /// rather than a coroutine, so StopAllCoroutines in a skill does not cancel it.
        /// </summary>
        protected void ShowCooldownUI()
        {
            if (cooldownTweener != null)
            {
                cooldownTweener.Kill();
            }

            float cooldown = ScriptableObjectData.MainCharacterData.ListSkill[skillNumber].Cooldown;
            imageSkill.fillAmount = 0;
            cooldownTweener = imageSkill.DOFillAmount(1, cooldown).OnComplete(OnSkillRefresh);
        }

        /// <summary>
        /// The hit of the skill, called by an event of the skill clip.
        /// </summary>
        public virtual void MakeDamage()
        {
        }

        /// <summary>
        /// Called by the event at the end of the skill clip; the stickman leaves its none state.
        /// </summary>
        public virtual void FinishCastingSkill()
        {
            stickmanController.OnFinishAttackAnim();
        }
    }
}
