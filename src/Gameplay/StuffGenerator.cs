using System.Collections;
using System.Collections.Generic;
using Common.Pooling;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Places obstacles from the pools on a ground tile that has moved ahead of the camera.
    /// </summary>
    public class StuffGenerator : MonoBehaviour
    {
        /// <summary>
        /// The obstacles to pick from; the pool hands out a copy that is not in use.
        /// </summary>
        [SerializeField] private List<ObjectPoolItem> listStuff;

        [SerializeField] private int numberStuffPerGround = 2;

        [SerializeField] private float distanceBetweenStuff = 8f;

        /// <summary>
        /// Puts numberStuffPerGround random obstacles on the ground from posX on, one per frame.
        /// </summary>
        public IEnumerator GenerateStuff(float posX)
        {
            for (int i = 0; i < numberStuffPerGround; i++)
            {
                ObjectPoolItem item = listStuff[Random.Range(0, listStuff.Count)];
                GameObject stuff = ObjectPooler.Instance.GetPooledObject(item);
                stuff.transform.position = new Vector3(posX + i * distanceBetweenStuff, Ground.groundHeight, 0);
                stuff.SetActive(true);
                yield return null;
            }
        }

        /// <summary>
        /// A tile already ahead when the run starts is filled the same way as a recycled one.
        /// </summary>
        public IEnumerator FirstGenerateStuff(float posX)
        {
            return GenerateStuff(posX);
        }
    }
}
