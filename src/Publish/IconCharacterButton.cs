/*
 * Scales this icon up as it nears modelTrans horizontally. At maxDistance or beyond it stays at 1;
 * closer in, it uses animationCurve sampled at the closeness, times factor, clamped to 1–1.5.
 */
namespace Publish
{
    using UnityEngine;

    public class IconCharacterButton : MonoBehaviour
    {
        public Transform modelTrans;

        private Transform trans;

        private float deltaXPos;

        private float tempScale;

        public AnimationCurve animationCurve;

        public float maxDistance;

        public float factor;

        private void Awake()
        {
            trans = transform;
        }

        private void Update()
        {
            deltaXPos = Mathf.Abs(trans.position.x - modelTrans.position.x);
            if (deltaXPos >= maxDistance)
            {
                trans.localScale = new Vector3(1f, 1f, 1f);
                return;
            }
            // Closeness runs from 0 to 1; with maxDistance 100 and a gap of 25, the curve is
            // sampled at 0.75.
            tempScale = animationCurve.Evaluate(((maxDistance - deltaXPos)/ maxDistance)) * factor;
            trans.localScale = new Vector3(Mathf.Clamp(tempScale, 1f, 1.5f), Mathf.Clamp(tempScale, 1f, 1.5f), 1f);
        }
    }
}
