/*
 * Shows the "new" marker on each enable, but only while the character with the configured id is
 * not yet available.
 */
using UnityEngine;

namespace Publish
{
    public class HeroNewNotiShower : MonoBehaviour
    {
        [SerializeField]
        private int characterId = 0;
        [SerializeField]
        private GameObject newNoti = null;

        private void OnEnable()
        {
            newNoti.SetActive(!GameInit.Instance.GameDataManager.GetCharacterData(characterId).Available);
        }
    }
}
