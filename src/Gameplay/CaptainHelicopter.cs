/*
 * Drives the support helicopter for a timed attack. Invoke restarts a coroutine that slides the
 * helicopter down to its idle height, fires pooled projectiles on a repeating timer, returns to
 * idle and then flies it out and deactivates it. The helicopter is parented to the follow camera,
 * so every position it moves to is relative to the view. Projectiles it creates are bound back to
 * it, and when one lands it asks for a pooled explosion effect at that spot. Stop ends an attack
 * early through the same exit path.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Gameplay.Projectile;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class CaptainHelicopter : MonoBehaviour
    {
        [SerializeField]
        AudioSource sfxFire;
        IEnumerator attackCoroutine;
        Transform trans;
        Transform cameraTrans;

        [SerializeField]
        SkeletonAnimation spineAnim;

        [SerializeField]
        Vector3 startLocalPos, idleLocalPos, disappearLocalPos;

        enum HelicopterPharse { Appear, Idle, Disappear }

        HelicopterPharse currentPharse;
        Tweener localMoveTweener;

        [SerializeField]
        float delayFire = 0.1f;

        List<HelicopterProjectile> projectilePools = new List<HelicopterProjectile>();
        [SerializeField]
        GameObject projectilePrefab;

        [SerializeField]
        Transform launchPos;
        [SerializeField]
        Vector2 launchDir;
        [SerializeField]
        float speed;

        List<GameObject> fxExplosePool = new List<GameObject>();

        [SerializeField]
        GameObject fxExplosePrefab;

        void Awake()
        {
            trans = transform;
            cameraTrans = ComponentCacher.Instance.CamFollow.transform;
            // After reparenting, startLocalPos, idleLocalPos and disappearLocalPos are
            // camera-relative, so the helicopter stays on screen while the camera scrolls.
            trans.SetParent(cameraTrans);
        }

        /// <summary>
        /// Starting again mid-attack is allowed. Pending FlushBullets repeats and the old coroutine
        /// are cancelled first, so two attack loops never fire together.
        /// </summary>
        public void Invoke(float duration)
        {
            gameObject.SetActive(true);
            CancelInvoke();
            if (attackCoroutine != null) { StopCoroutine(attackCoroutine); }
            attackCoroutine = DoAttackCoroutine(duration);
            StartCoroutine(attackCoroutine);
        }

        /// <summary>
        /// The phase is the handshake between the tween and the coroutine: WaitUntil resumes only
        /// once the appear tween's completion sets Idle. The appear tween's 0.5s is subtracted from
        /// the duration. For example, a duration of 5 gives 0.5s of descent and about 4.5s of
        /// firing, then a 0.5s idle pause and a 1s exit.
        /// </summary>
        IEnumerator DoAttackCoroutine(float attackDuration)
        {
            currentPharse = HelicopterPharse.Appear;
            spineAnim.state.SetAnimation(0, "Idle", true);

            float duration = attackDuration;
            trans.localPosition = startLocalPos;
            if (localMoveTweener != null) { localMoveTweener.Kill(); }
            localMoveTweener = trans.DOLocalMoveY(idleLocalPos.y, 0.5f).OnComplete(() =>
            {
                currentPharse = HelicopterPharse.Idle;
            });

            yield return new WaitUntil(() => { return currentPharse == HelicopterPharse.Idle; });
            SoundManager.PlaySound(sfxFire);
            spineAnim.state.SetAnimation(0, "Atk", true);
            // FlushBullets is called by its string name, so renaming the method would silently
            // stop the firing without any compile error.
            InvokeRepeating("FlushBullets", 0, delayFire);

            duration -= 0.5f;
            while (duration > 0)
            {
                duration -= Time.deltaTime;
                yield return null;
            }
            spineAnim.state.SetAnimation(0, "Idle", true);
            SoundManager.StopSound(sfxFire);
            CancelInvoke();

            yield return new WaitForSeconds(0.5f);
            Disappear();
        }

        /// <summary>
        /// Kills any running move tween before starting the exit, so an unfinished appear tween
        /// cannot later overwrite the phase. The object deactivates only when the 1s exit tween
        /// completes.
        /// </summary>
        void Disappear()
        {
            currentPharse = HelicopterPharse.Disappear;

            CancelInvoke();
            if (localMoveTweener != null) { localMoveTweener.Kill(); }
            localMoveTweener = trans.DOLocalMoveY(disappearLocalPos.y, 1).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Nothing happens if the helicopter is already inactive. Otherwise the coroutine is
        /// stopped and cleared so a later Invoke starts fresh, and the idle animation and silenced
        /// fire sound mirror the normal end of an attack.
        /// </summary>
        public void Stop()
        {
            if (!gameObject.activeInHierarchy) { return; }
            if (attackCoroutine != null)
            {
                StopCoroutine(attackCoroutine);
                attackCoroutine = null;
            }

            spineAnim.state.SetAnimation(0, "Idle", true);
            SoundManager.StopSound(sfxFire);
            Disappear();
        }

        void FlushBullets()
        {
            var projectile = GetProjectile();
            if (projectile == null)
            {
                Debug.Log("Cannot get projectile");
                return;
            }
            // Each bullet gets a lifetime of 5 seconds; the direction is normalised so that speed
            // alone sets how fast it travels.
            projectile.Launch(launchPos.position, launchDir.normalized, speed, 5f);
        }

        /// <summary>
        /// New projectiles are bound to this helicopter through Init so that their landing can be
        /// reported back through OnProjectileHitGround.
        /// </summary>
        HelicopterProjectile GetProjectile()
        {
            foreach (var item in projectilePools)
            {
                if (!item.IsActive()) { return item; }
            }

            var newProjectileGO = Instantiate(projectilePrefab);
            var newProjectile = newProjectileGO.GetComponent<HelicopterProjectile>();

            newProjectile.Init(this);
            projectilePools.Add(newProjectile);
            return newProjectile;
        }

        public void OnProjectileHitGround(Vector3 pos)
        {
            var fx = GetFxExplose();
            if (fx == null)
            {
                Debug.LogError("Null Fx");
                return;
            }
            fx.transform.position = pos;
            fx.gameObject.SetActive(true);
        }

        /// <summary>
        /// Pooled explosion effects are reused once they are inactive in the hierarchy; otherwise a
        /// new one is instantiated and added.
        /// </summary>
        GameObject GetFxExplose()
        {
            foreach (var item in fxExplosePool)
            {
                if (!item.activeInHierarchy) { return item; }
            }

            var newFx = Instantiate(fxExplosePrefab);
            fxExplosePool.Add(newFx);
            return newFx;
        }
    }
}
