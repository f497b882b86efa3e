// Stand-in for the Spine Unity runtime (not the real plug-in): a UI skeleton whose animation
// state advances every frame, scaled by timeScale.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;

        private AnimationState m_State;

        /// <summary>
        /// Built on first use, so it is never null.
        /// </summary>
        public AnimationState AnimationState
        {
            get
            {
                if (m_State == null) Initialize(false);
                return m_State;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (!overwrite && m_State != null) return;

            m_State = new AnimationState(() => skeletonDataAsset != null ? skeletonDataAsset.duration : 1);
        }

        private void Update()
        {
            if (m_State != null) m_State.Update(Time.deltaTime * timeScale);
        }
    }
}
