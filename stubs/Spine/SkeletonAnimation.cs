// Stand-in for the Spine Unity runtime (not the real plug-in): a world-space skeleton whose
// animation state advances every frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        private AnimationState m_State;
        private Skeleton m_Skeleton;

        /// <summary>
        /// The state and skeleton are built on first use, so they are never null.
        /// </summary>
        public AnimationState state
        {
            get
            {
                if (m_State == null) Initialize(false);
                return m_State;
            }
        }

        public AnimationState AnimationState => state;

        public Skeleton skeleton
        {
            get
            {
                if (m_Skeleton == null) Initialize(false);
                return m_Skeleton;
            }
        }

        /// <summary>
        /// Name of the animation playing on track 0, or null.
        /// </summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry != null ? entry.AnimationName : null;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (!overwrite && m_State != null && m_Skeleton != null) return;

            m_State = new AnimationState(() => skeletonDataAsset != null ? skeletonDataAsset.duration : 1);
            m_Skeleton = new Skeleton();
        }

        private void Update()
        {
            if (m_State != null) m_State.Update(Time.deltaTime);
        }
    }
}
