/*
 * Turns Animator playback on layer 0 into callbacks. Each frame, Update compares the current clip
 * name and resets the loop counter when it changes. It fires OnLoop each time normalizedTime
 * passes another whole cycle, and fires OnComplete only on the first.
 */
using UnityEngine;

namespace Garletra.Utils {
    [RequireComponent(typeof(Animator))]
    public class AnimatorEvents : MonoBehaviour {
        public System.Action<string> OnComplete;
        public System.Action<string, int> OnLoop;

        private Animator m_Animator;
        private string m_LastAnimationPlaying;
        private int loopCount;

        void Start() {
            loopCount = 0;
            m_LastAnimationPlaying = string.Empty;
            m_Animator = GetComponent<Animator>();
        }

        void Update() {
            // Reads element 0 of the clip info, so a clip must be playing on layer 0.
            if (m_LastAnimationPlaying != m_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name) {
                m_LastAnimationPlaying = m_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
                loopCount = 0;
            }
            // Example: at normalizedTime 1.02 with loopCount 0, this fires OnComplete and
            // OnLoop(name, 0), and the next firing waits for 2.0.
            if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= loopCount + 1) {
                if (loopCount == 0 && OnComplete != null) OnComplete(m_LastAnimationPlaying);
                if (OnLoop != null) OnLoop(m_LastAnimationPlaying, loopCount);
                ++loopCount;
            }
        }
    }
}
