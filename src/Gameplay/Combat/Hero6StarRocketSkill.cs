/*
 * Fires a rocket that bursts into a ring of fragments, limited by a charge count shown on the
 * skill icon. Triggering spends a charge and starts the skill animation. FireStarRocket and
 * FinishAttackAnimation are public and are not called within these files; FireStarRocket launches
 * a pooled StarRocketProjectile. When that rocket explodes it reports its position through
 * onExploseAtPos, and StarExploseAtPos spreads pooled fragments from there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Combat
{
    public class Hero6StarRocketSkill : CharacterSkill
    {
        [SerializeField] private GameObject starRocketPrefab;
        [SerializeField] private Text textStackPrefab;
        /// <summary>
        /// The clone made in Awake from textStackPrefab; CurrentStack writes to this, never to the
        /// prefab.
        /// </summary>
        private Text textStack;

        [SerializeField] private int currentStack = 5;
        [SerializeField] private int maxStack = 5;
        [Header("Rocket")] [SerializeField] private Transform launchPos;

        System.Collections.Generic.List<Projectile.StarRocketProjectile>
            starRocketPool = new System.Collections.Generic.List<Projectile.StarRocketProjectile>();

        [SerializeField] private float speedMultiplier = 2f;
        [SerializeField] private float timeLife = 0.5f;

        [SerializeField] private GameObject rocketFragmentPrefab;
        [Header("Fragment")]
        [SerializeField] int numberOfFragment = 8;
        [SerializeField] private float fragTimeLife = 1f;
        [SerializeField] private float fragSpeedMultiplier = 2f;

        System.Collections.Generic.List<Projectile.StarRocketFragment>
            fragmentPool = new System.Collections.Generic.List<Projectile.StarRocketFragment>();

        /// <summary>
        /// At 0 the counter text is blanked and the cooldown UI shown; any other value is written
        /// as text.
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
            InitTextStack();
        }

        void InitTextStack()
        {
            textStack = Instantiate(textStackPrefab);
            textStack.rectTransform.parent = imageSkill.rectTransform;
            textStack.rectTransform.anchoredPosition3D = new Vector3(-15, 15, 0);
            textStack.rectTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// Launches nothing itself. It puts the controller into its none state and starts the
        /// animation, leaving the launch to FireStarRocket.
        /// </summary>
        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                --CurrentStack;
                stickmanController.CurrentState = stickmanController.noneState;
                anim.SetTrigger(HashAnim.skill2HashAnim);
            }
            else
            {
            }
        }

        /// <summary>
        /// Needs at least one charge and no skill already in use.
        /// </summary>
        protected override bool IsAvailable()
        {
            return !playerInput.isSkillInUse && CurrentStack > 0;
        }

        public void FireStarRocket()
        {
            Projectile.StarRocketProjectile rocket = GetRocketProjectTile();
            if (rocket != null)
            {
                rocket.Launch(launchPos.position, Vector2.right,
                    playerComponents.PlayerMovement.currentSpeed * speedMultiplier, timeLife);
            }

            PlayMainSound();
        }

        /// <summary>
        /// The explosion handler is attached only when a rocket is first created, so a reused
        /// rocket keeps exactly one subscription and each explosion spawns one ring.
        /// </summary>
        Projectile.StarRocketProjectile GetRocketProjectTile()
        {
            foreach (Projectile.StarRocketProjectile script in starRocketPool)
            {
                if (!script.IsActive())
                {
                    return script;
                }
            }

            GameObject rocket = Instantiate(starRocketPrefab);
            var newScript = rocket.GetComponent<Projectile.StarRocketProjectile>();
            starRocketPool.Add(newScript);
            newScript.onExploseAtPos += StarExploseAtPos;
            return newScript;
        }

        /// <summary>
        /// Fragments start at 90 degrees and step by 45. With 8 fragments the angles are 90, 135,
        /// 180, 225, 270, 315, 360 and 405, one in each of eight directions, since 405 equals 45.
        /// Fewer fragments leave part of the circle empty.
        /// </summary>
        void StarExploseAtPos(Vector3 pos)
        {
            int angle = 90;
            int itemAngle = 45;
            float speed = playerComponents.PlayerMovement.currentSpeed * fragSpeedMultiplier;
            for (int i = 0; i < numberOfFragment; i++)
            {
                Projectile.StarRocketFragment script = GetFragment();
                if (script != null)
                {
                    Vector3 rot = new Vector3(0, 0, angle);
                    script.SetAngle(rot);
                    Quaternion q = Quaternion.Euler(rot);
                    script.Launch(pos, q * Vector3.right, speed, fragTimeLife);
                }

                angle += itemAngle;
            }
        }

        Projectile.StarRocketFragment GetFragment()
        {
            foreach (Projectile.StarRocketFragment script in fragmentPool)
            {
                if (!script.IsActive())
                {
                    return script;
                }
            }

            GameObject fragment = Instantiate(rocketFragmentPrefab);
            var newScript = fragment.GetComponent<Projectile.StarRocketFragment>();
            fragmentPool.Add(newScript);
            return newScript;
        }

        protected override void OnSkillRefresh()
        {
            base.OnSkillRefresh();
            CurrentStack = maxStack;
        }

        public void FinishAttackAnimation()
        {
            stickmanController.OnFinishAttackAnim();
        }
    }
}
