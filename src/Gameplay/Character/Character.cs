/*
 * Base character that finds its body and stat components on the same GameObject and drives their
 * lifecycle. Awake fetches them, initialises each with this character and then awakens them, and
 * every OnEnable enables them again. Game state changes are forwarded to both components, and the
 * object hides itself when a scene other than GameScene.GAMEPLAY loads. Either component may be
 * absent, and every call checks for null first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Gameplay.Combat;
using System;

namespace Gameplay.Character
{

    public class Character : MonoBehaviour, ICharacter
    {

        protected IBodyComponent body;
        public IBodyComponent Body => body;

        protected IStatComponent stat;
        public IStatComponent Stat => stat;

        protected ICharacter character;

        protected virtual void Awake()
        {
            // The order matters: stat must be fetched and its events hooked before
            // Body.InitComponent reads character.Stat and adds its own handler.
            this.GetComponents();
            this.InitComponents();
            this.AwakeComponents();
            // These static events keep a reference to this instance until OnDestroy removes both
            // handlers.
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
            GameStateManager.gameStateChanged += OnGameStateChanged;
        }

        protected virtual void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            // Loading the scene named Gameplay subscribes to state changes, once even after Awake
            // did. Any other scene unsubscribes and hides this object.
            if (string.Equals(scene.name, GameScene.GAMEPLAY))
            {
                GameStateManager.gameStateChanged -= this.OnGameStateChanged;
                GameStateManager.gameStateChanged += this.OnGameStateChanged;
                return;
            }
            GameStateManager.gameStateChanged -= this.OnGameStateChanged;
           
            // SetActive(false) runs OnDisable but not OnDestroy, so the sceneLoaded handler stays
            // attached and still reacts to later loads.
            if (this.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(false);
            }
        }

        protected virtual void OnEnable()
        {
            // Runs on every activation, so re-enabling a hidden character resets its components;
            // for example, Stat refills current health.
            this.EnableComponents();
        }

        // Start is called before the first frame update
        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
            GameStateManager.gameStateChanged -= OnGameStateChanged;
        }

        protected virtual void OnGameStateChanged(GameState gameState)
        {
            if (body != null)
            {
                body.OnGameStateChanged(gameState);
            }

            if (stat != null)
            {
                stat.OnGameStateChanged(gameState);
            }
        }

        protected virtual void OnRunOutOfHealth()
        {
        }

        protected virtual void OnGetDamaged()
        {
        }

        protected virtual void GetComponents()
        {
            this.body = this.GetComponent<IBodyComponent>();
            this.stat = this.GetComponent<IStatComponent>();
            if (this.stat != null)
            {
                // Hooked before InitComponents, so on depletion this character's OnRunOutOfHealth
                // runs before the handler Body adds, which disables the collider.
                this.stat.OnRunOutOfHealth += this.OnRunOutOfHealth;
                this.stat.OnGetDamaged += this.OnGetDamaged;
            }
        }

        protected virtual void InitComponents()
        {
            if (this.body != null)
            {
                this.body.InitComponent(this);
            }

            if (this.stat != null)
            {
                this.stat.InitComponent(this);
            }
        }

        protected virtual void AwakeComponents()
        {
            if (this.body != null)
            {
                this.body.OnAwakeComponent();
            }

            if (this.stat != null)
            {
                this.stat.OnAwakeComponent();
            }
        }

        protected virtual void EnableComponents()
        {
            if (this.body != null)
            {
                this.body.OnEnableComponent();
            }

            if (this.stat != null)
            {
                this.stat.OnEnableComponent();
            }
        }

        /// <summary>
        /// Returns this instance as its ICharacter view; subclasses may override it.
        /// </summary>
        public virtual ICharacter CharacterComponents => this;
    }
}
