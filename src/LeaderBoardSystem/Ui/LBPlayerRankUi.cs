/*
 * Displays one leaderboard entry: name, rank, score, an avatar downloaded from the entry's URL,
 * and a medal sprite in place of the rank number for ranks 1 to 3. SetData only stores the entry.
 * Refresh writes the texts, restarts the avatar coroutine and chooses between rank text and icon.
 * The coroutine and its WWW request are stopped and disposed when a new refresh begins or the row
 * is disabled. The texture and sprite the row created are destroyed before being replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LeaderBoardSystem.Models;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderBoardSystem.Ui
{
    public class LBPlayerRankUi : MonoBehaviour
    {
        [SerializeField] private Image userIcon;
        [SerializeField] private Sprite defaultAvatar;
        [SerializeField, Space(10)]
        private Text userNameText;
        [SerializeField]
        private Text userRankText;
        [SerializeField]
        private Text userScoreText;
        [SerializeField, Space(10)]
        private Image rankIconImage;
        [SerializeField] 
        private List<Sprite> rankIconSprites;
        
        /// <summary>
        /// The texture and sprite come from the last successful download and are kept so they can
        /// be destroyed when the next avatar replaces them.
        /// </summary>
        private Texture2D avatarTexture;
        private Sprite avatarSprite;
        /// <summary>
        /// Keeps the in-flight request so that Refresh and OnDisable can dispose it when cancelling
        /// the download.
        /// </summary>
        private WWW avatarRequest;
        private LBPlayerData playerRankData;
        private IEnumerator loadAvatarEnumerator;

        public void SetData(LBPlayerData data)
        {
            // Nothing on screen changes until Refresh is called.
            playerRankData = data;
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
        
        public void Refresh()
        {
            // A row with no data hides itself.
            if (playerRankData == null)
            {
                Debug.Log("Ko co data");
                SetActive(false);
                return;
            }

            userNameText.text = playerRankData.Name;
            // Concatenating with string.Empty turns the number into text.
            userRankText.text = playerRankData.Rank + string.Empty;
            userScoreText.text = playerRankData.Score + string.Empty;

            // A download still running for the previous entry is stopped and its request disposed,
            // so a late reply cannot put the previous entry's avatar on this row.
            if (loadAvatarEnumerator != null)
            {
                StopCoroutine(loadAvatarEnumerator);
                avatarRequest?.Dispose();
            }

            loadAvatarEnumerator = LoadAvatar();
            StartCoroutine(loadAvatarEnumerator);

            if (playerRankData.Rank <= 3 && playerRankData.Rank > 0)
            {
                userRankText.gameObject.SetActive(false);
                // Rank 2 shows rankIconSprites[1], so the list needs at least three sprites.
                rankIconImage.sprite = rankIconSprites[playerRankData.Rank - 1];
                rankIconImage.gameObject.SetActive(true);
            }
            else if (playerRankData.Rank > 3)
            {
                userRankText.gameObject.SetActive(true);
                rankIconImage.gameObject.SetActive(false);
            }
            else if (playerRankData.Rank <= 0)
            {
                // Rank 0 or below hides both the rank text and the icon.
                userRankText.gameObject.SetActive(false);
                rankIconImage.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            if (loadAvatarEnumerator != null)
            {
                StopCoroutine(loadAvatarEnumerator);
                avatarRequest?.Dispose();
            }
        }

        IEnumerator LoadAvatar()
        {
            if (playerRankData != null && !String.IsNullOrEmpty(playerRankData.AvatarUrl))
            {
                //load avatar
                WWW www = avatarRequest = new WWW(playerRankData.AvatarUrl);
                // Polls once per frame until the request finishes.
                while (!www.isDone)
                {
                    yield return null;   
                }

                if (www.error == null)
                {
                    // The avatar this row made before goes before the new one replaces it.
                    Destroy(avatarTexture);
                    Destroy(avatarSprite);
                    avatarTexture = www.texture;
                    userIcon.sprite = avatarSprite = Sprite.Create(avatarTexture, new Rect(0, 0, avatarTexture.width, avatarTexture.height),
                        new Vector2(0.5f,0.5f), 100);
                }
                else
                {
                    // A failed download falls back to the default avatar and keeps the previously
                    // created texture and sprite.
                    userIcon.sprite = defaultAvatar;
                    Debug.Log("Error downloading image: " + www.error);
                }
                // The request is disposed here whether it succeeded or failed.
                www.Dispose();
            }
            else
            {
                // An entry with no URL gets the default avatar without any request.
                Debug.Log("No URL found.");
                //show default avatar
                userIcon.sprite = defaultAvatar;   
            }
            
        }
    }
}
