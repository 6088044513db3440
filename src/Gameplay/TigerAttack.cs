/*
 * Pools a fixed set of heads that fly right from the player until they pass the camera. Awake
 * unparents the heads and sizes the coroutine list to match. FireHead takes the first inactive
 * head, places it at the player plus an offset, and starts a coroutine that moves it each frame
 * and then deactivates it, returning it to the pool. If every head is active, firing does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class TigerAttack : MonoBehaviour
    {
        public List<Transform> listTigerHead;
        public float speed;

        private Transform camTrans;
        private Transform playerTrans;
        private List<IEnumerator> listHeadCoroutine = new List<IEnumerator>();

        [SerializeField]
        private Vector2 offsetPosition = Vector2.zero;

        private void Awake()
        {
            camTrans = Camera.main.transform;
            playerTrans = ((PlayerMovement)FindObjectOfType(typeof(PlayerMovement))).trans;
            GenerateTigerHead();
            for (int i = 0; i < listTigerHead.Count; i++)
            {
                listHeadCoroutine.Add(null);
            }
        }

        private void GenerateTigerHead()
        {
            for (int i = 0; i < listTigerHead.Count; i++)
            {
                // Unparenting keeps the heads' world movement independent of this object's
                // transform.
                listTigerHead[i].parent = null;
            }
        }

        public void FireHead()
        {
            // Integer Random.Range excludes the upper bound, so this is 1 or 2.
            StickmanController.BladeNumber = UnityEngine.Random.Range(1, 3);
            for (int i = 0; i < listTigerHead.Count; i++)
            {
                if (!listTigerHead[i].gameObject.activeSelf)
                {
                    listTigerHead[i].position = new Vector3(playerTrans.position.x + offsetPosition.x, playerTrans.position.y + offsetPosition.y, 0f);
                    listTigerHead[i].gameObject.SetActive(true);
                    listHeadCoroutine[i] = HorizontalMoveTigerHead(listTigerHead[i]);
                    StartCoroutine(listHeadCoroutine[i]);
                    return;
                }
            }
        }

        private IEnumerator HorizontalMoveTigerHead(Transform head)
        {
            // Stops once the head is 10 world units to the right of the camera.
            while (head.position.x < camTrans.position.x + 10f)
            {
                head.Translate(Vector2.right * speed * Time.deltaTime);
                yield return null;
            }
            head.gameObject.SetActive(false);
        }

        public void StopSpecificHead(int head)
        {
        }
    }
}
