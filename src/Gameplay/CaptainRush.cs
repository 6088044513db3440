/*
 * Runs a dash skill with a limited number of charges. Each trigger spends one charge and starts a
 * coroutine that carries the player straight right for a set distance, with gravity off, hits
 * ignored and a damage impacter switched on. CurrentStack keeps the charge count and its counter
 * text on the skill icon in step, and at zero shows the cooldown UI until OnSkillRefresh refills
 * it. Portal, rebirth and boss-end game states cut a rush short through SuddenInterruptSkill,
 * which undoes what Rush changed and also refills the charges.
 */
using System.Collections;
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class CaptainRush : CharacterSkill
    {
        [SerializeField] private float rushSpeed; // skill speed
        [SerializeField] private float distance; // distance of the skill
        [SerializeField] private SkillImpacter impacter; // deal damage on impact with skill
        
        /// <summary>
        /// Charges left. The value stays between 0 and maxStack, because OnTriggerSkill only
        /// decrements after IsAvailable has seen a value above 0.
        /// </summary>
        [SerializeField] private int currentStack = 5;
        [SerializeField] private int maxStack = 5;
        [SerializeField] private Text textStack;
        private Transform trans;
        
        [SerializeField] private ParticleSystem fxRush;
        
        private IEnumerator rushCoroutine;

        /// <summary>
        /// Setting the value also refreshes the counter: 5 shows "5", while 0 blanks the text and
        /// shows the cooldown UI instead. textStack must already be the instance made in Awake.
        /// </summary>
        public int CurrentStack
        {
            get { return currentStack; }
            set
            {
                currentStack = value;
                if (currentStack == 0)
                {
                    textStack.text = string.Empty;
                    ShowCooldownUI();
                }
                else
                    textStack.text = currentStack.ToString();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            trans = playerComponents.Transform;
            GameStateManager.gameStateChanged += GameStateCallback;
            InitTextStack();
        }

        void OnDestroy()
        {
            GameStateManager.gameStateChanged -= GameStateCallback;
        }
        
        /// <summary>
        /// Replaces the serialized prefab reference with a clone parented to the skill icon and
        /// offset 15 units left and up, so every later CurrentStack write edits that clone.
        /// </summary>
        void InitTextStack()
        {
            textStack = Instantiate(textStack);
            textStack.rectTransform.parent = imageSkill.rectTransform;
            textStack.rectTransform.anchoredPosition3D = new Vector3(-15, 15, 0);
            textStack.rectTransform.localScale = Vector3.one;
        }
        
        void GameStateCallback(GameState gamestate)
        {
            switch (gamestate)
            {
                case GameState.COMEINPORTAL:
                    SuddenInterruptSkill();
                    break;
                case GameState.REBORN:
                    SuddenInterruptSkill();
                    break;
                case GameState.FINISHBOSS:
                    // FINISHBOSS and KILLEDBOSS do the same work. Besides the interrupt, they also
                    // stop the skill sound and the rush effect.
                    if (rushCoroutine != null)
                        StopCoroutine(rushCoroutine);
                    SuddenInterruptSkill();
                    SoundManager.StopSound(mainSound);
                    impacter.SetActive(false);
                    playerComponents.PlayerMovement.SetNormalGravityMultiplier(1);
                    playerComponents.PlayerInput.SetLockControl(true);
                    fxRush.Stop();
                    break;
                case GameState.KILLEDBOSS:
                    if (rushCoroutine != null)
                        StopCoroutine(rushCoroutine);
                    SuddenInterruptSkill();
                    SoundManager.StopSound(mainSound);
                    impacter.SetActive(false);
                    playerComponents.PlayerMovement.SetNormalGravityMultiplier(1);
                    playerComponents.PlayerInput.SetLockControl(true);
                    fxRush.Stop();
                    break;
            }
        }
        
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                rushCoroutine = Rush();
                StartCoroutine(rushCoroutine);
                // Spent after the coroutine starts, so a rush that uses the last charge still runs
                // while the cooldown UI shows.
                --CurrentStack;
                PlayMainSound();
            }
            else
            {
            }
        }

        /// <summary>
        /// Moves the transform directly instead of through velocity. Vertical velocity is zeroed
        /// first and gravity is off, so the player stays level. Example: distance 6 and rushSpeed
        /// 12 take 0.5 s, about 30 frames at 60 fps, and the last frame may carry the player
        /// slightly past 6 units.
        /// </summary>
        IEnumerator Rush()
        {
            impacter.SetActive(true);
            playerComponents.Stat.CanBeHit = false;
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(0);
            playerComponents.PlayerInput.SetLockControl(false);
            fxRush.Play();
            anim.SetTrigger(HashAnim.skill2HashAnim);
            float distance = this.distance;
            playerComponents.PlayerMovement.Velocity = new Vector2(playerComponents.PlayerMovement.currentSpeed, 0);
            while (distance > 0)
            {
                distance -= Time.deltaTime * rushSpeed;
                trans.position += Vector3.right * Time.deltaTime * rushSpeed;
                yield return null;
            }

            // Restores the state set at the start; SuddenInterruptSkill repeats these steps when
            // the coroutine is stopped early.
            impacter.SetActive(false);
            playerComponents.Stat.CanBeHit = true;
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(1);
            playerComponents.PlayerInput.SetLockControl(true);
            fxRush.Stop();
            playerComponents.PlayerController.OnFinishAttackAnim();
        }

        /// <summary>
        /// Only the shared in-use flag and the charge count gate the skill; no cooldown flag is
        /// checked here.
        /// </summary>
        protected override bool IsAvailable()
        {
            return !playerInput.isSkillInUse && CurrentStack > 0;
        }
        
        protected override void SuddenInterruptSkill()
        {
            base.SuddenInterruptSkill();
            fxRush.Stop();
            playerInput.IsSkillInUse(false, skillNumber);
            // Stops Rush partway through, so what it changed is restored here.
            StopAllCoroutines();
            impacter.SetActive(false);
            playerComponents.Stat.CanBeHit = true;
            playerComponents.PlayerMovement.SetNormalGravityMultiplier(1);
            playerComponents.PlayerInput.SetLockControl(true);
            CurrentStack = maxStack;
        }

        protected override void OnSkillRefresh()
        {
            base.OnSkillRefresh();
            CurrentStack = maxStack;
        }
    }
}
