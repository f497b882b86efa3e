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

        public bool loop;
        private string m_StartingAnimation;

        /// <summary>
        /// Name of the animation playing on track 0, or null. Set, as in the inspector, it is the
        /// starting animation, played with loop from Initialize on.
        /// </summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry != null ? entry.AnimationName : null;
            }
            set
            {
                m_StartingAnimation = value;
                if (m_State != null) m_State.SetAnimation(0, value, loop);
            }
        }

        public void Initialize(bool overwrite)
        {
            if (!overwrite && m_State != null && m_Skeleton != null) return;

            m_State = new AnimationState(() => skeletonDataAsset != null ? skeletonDataAsset.duration : 1);
            m_Skeleton = new Skeleton();
            if (m_StartingAnimation != null) m_State.SetAnimation(0, m_StartingAnimation, loop);
        }

        internal override string ScreenLine()
        {
            return "Skeleton " + name + " " + (skeletonDataAsset != null ? skeletonDataAsset.name : "") + " at " + transform.position + ": " + AnimationName;
        }

        private void Update()
        {
            if (m_State != null) m_State.Update(Time.deltaTime);
        }
    }
}
