/*
 * Shows one hero animator at a time from a list and remembers the index of the visible one, so the
 * start trigger fires on that hero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Publish
{
    public class HeroMenuManager : MonoBehaviour
    {
        public List<Animator> listHero;
        private int currentID;

        /// <summary>
        /// currentID starts at 0, so the first call hides the first entry. selectedHero must be a
        /// valid index into listHero.
        /// </summary>
        public void ActivateSelectedHero(int selectedHero)
        {
            this.listHero[this.currentID].gameObject.SetActive(false);
            this.listHero[selectedHero].gameObject.SetActive(true);
            this.currentID = selectedHero;
        }

        public void StartGame()
        {
            Animator currentHero = this.listHero[this.currentID];
            currentHero.SetTrigger(HashAnim.startHashAnim);
        }
    }
}
