// Stand-in for the Spine Unity runtime (not the real plug-in): a skeleton asset whose animations
// all last `duration` seconds.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public float duration = 1;

        private SkeletonData m_SkeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (m_SkeletonData == null) m_SkeletonData = new SkeletonData();
            return m_SkeletonData;
        }
    }
}
