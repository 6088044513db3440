/*
 * Serves as the base for breakable traps. It connects the stat's break event and the impacter's
 * impact event to virtual handlers, and it registers the soft-body collider so that a collider can
 * be traced back to this trap. It survives scene loads but deactivates itself on each new scene.
 * Subclasses override OnBroke and call base for the sound and vibration.
 */
using Gameplay.Character;
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gameplay
{
    public class Trap : MonoBehaviour, IImpactableObject
    {
        /// <summary>
        /// No character is attached, so a trap offers only a body and a stat.
        /// </summary>
        public ICharacter CharacterComponents => null;
        public IBodyComponent Body => trapBody;
        public IStatComponent Stat => trapStat;

        [SerializeField] protected TrapBody trapBody;
        [SerializeField] protected TrapStat trapStat;
        [SerializeField] protected SkillImpacter impacter;
        [SerializeField] private AudioSource sfxBroke;

        /// <summary>
        /// Each serialized part is optional.
        /// </summary>
        protected virtual void Awake()
        {
            if (trapStat != null)
            {
                trapStat.onBroke += OnBroke;
            }

            if (impacter != null)
            {
                impacter.onImpact += OnImpact;
            }

            // The trap persists across scene loads, and SceneManagerOnSceneLoaded then hides it in
            // each new scene.
            DontDestroyOnLoad(gameObject);

            if (trapBody != null)
            {
                DefinedImpactableObject.DefineImpactableObject(trapBody.SoftBody, this);
            }

            // This is a static event subscription, so OnDestroy has to remove it.
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
        }

        private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }

        protected virtual void OnBroke()
        {
            if (sfxBroke != null)
            {
                SoundManager.PlaySound(sfxBroke);
            }

            SoundManager.Vibrate();
        }

        protected virtual void OnImpact()
        {
        }

        protected virtual void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
            if (trapBody != null)
            {
                // Removes the collider mapping so that lookups cannot return a destroyed trap.
                DefinedImpactableObject.RemoveImpactableObject(trapBody.SoftBody);
            }
        }
    }
}
