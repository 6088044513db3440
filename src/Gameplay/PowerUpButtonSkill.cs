/*
 * Button for one power-up. Setup loads the power-up's icon and cooldown and shows the button. A
 * press runs a callback, changes the bought count by -1, and then either hides the button when
 * none remain or starts a cooldown. During the cooldown a fill image drains and a text counts
 * down, and presses are accepted again only when the fill tween completes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    using UnityEngine.UI;
    public class PowerUpButtonSkill : MonoBehaviour
    {
        [SerializeField]
        private EPowerUp powerUp;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private PowerUpShower powerUpShower;

        [SerializeField]
        private Image imgCooldown;

        [SerializeField]
        private Text txtCooldown;

        private int cooldown;

        private PowerUpItem powerUpItem;

        Action<EPowerUp> onTriggerPowerUp = (_) => { };

        bool isAvailable;
        Tweener imgCooldownTweener;
        IEnumerator txtCooldownCoroutine;

        public void SetButtonPowerUpView(EPowerUp powerUp, Action<EPowerUp> onPowerUpTrigger = null)
        {
            this.powerUpItem = ScriptableObjectData.ManualPowerUpData.GetPowerUpItem(powerUp);

            this.powerUp = powerUp;
            this.powerUpShower.PowerUp = powerUp;
            this.icon.sprite  = ScriptableObjectData.ManualPowerUpData.GetPowerUpGameplayItem(powerUp);
            this.cooldown = powerUpItem.cooldown;
            // Stores null when no callback is passed, which is why OnTriggerPowerUp checks for
            // null before invoking.
            this.onTriggerPowerUp = onPowerUpTrigger;
            isAvailable = true;
            this.gameObject.name = powerUp.ToString();

            this.gameObject.SetActive(true);

        }
        public void OnTriggerPowerUp()
        {
            if (!IsAvailable())
            {
                return;
            }
            // Locked before the callback runs, so a second press in the same frame or from inside
            // the callback is ignored.
            isAvailable = false;
            

            if (onTriggerPowerUp != null)
            {
                onTriggerPowerUp(powerUp);
            }

            GameInit.Instance.GameDataManager.BoughtPowerUpData.ModifyPowerUpItem(powerUp, -1);

            int powerUpValue = GameInit.Instance.GameDataManager.BoughtPowerUpData.GetPowerUpItemValue(powerUp);
            if (powerUpValue <= 0)
            {
                // Hidden with isAvailable still false; only a new SetButtonPowerUpView call makes
                // the button usable again.
                this.gameObject.SetActive(false);
            }
            else
            {
                DoButtonCooldownEffect();
            }
        }

        protected virtual bool IsAvailable()
        {
            return isAvailable;
        }
        

        private void DoButtonCooldownEffect()
        {
            if (imgCooldownTweener != null)
            {
                // Kill(false) stops the old tween without running OnComplete, so availability is
                // not restored early.
                imgCooldownTweener.Kill(false);
            }

            if (txtCooldownCoroutine != null)
            {
                StopCoroutine(txtCooldownCoroutine);
            }


            imgCooldown.fillAmount = 1;
            imgCooldown.gameObject.SetActive(true);

            // The fill drains from 1 to 0 over cooldown seconds; completion hides the overlay and
            // restores availability.
            imgCooldownTweener = imgCooldown.DOFillAmount(0, cooldown).OnComplete(OnCompleleCooldown);

            txtCooldownCoroutine = DoTxtCooldownCoroutine();
            StartCoroutine(txtCooldownCoroutine);
        }

        private void OnCompleleCooldown()
        {
            imgCooldown.gameObject.SetActive(false);
            isAvailable = true;

        }

        private IEnumerator DoTxtCooldownCoroutine()
        {
            // With a cooldown of 3 the text reads 3, then 2, 1 and 0 at one-second steps. It runs
            // apart from the tween and has no effect on availability.
            int elapse = cooldown;
            txtCooldown.text = elapse.ToString();
            WaitForSeconds wait1Sec = new WaitForSeconds(1f);

            while (elapse > 0)
            {
                yield return wait1Sec;
                elapse--;

                txtCooldown.text = elapse.ToString();
            }
        }

        public bool IsActive()
        {
            return this.gameObject.activeInHierarchy;
        }
    }
}
