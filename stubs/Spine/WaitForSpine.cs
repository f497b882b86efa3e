// Stand-in for the Spine Unity runtime (not the real plug-in): coroutine waits on a track entry.
using System.Collections;

namespace Spine.Unity
{
    /// <summary>
    /// Waits until the entry has completed once.
    /// </summary>
    public class WaitForSpineAnimationComplete : IEnumerator
    {
        private readonly TrackEntry m_TrackEntry;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            m_TrackEntry = trackEntry;
        }

        public object Current => null;

        public bool MoveNext()
        {
            return !m_TrackEntry.Completed;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Waits until the entry has ended: replaced, cleared or given way to the next queued entry.
    /// </summary>
    public class WaitForSpineTrackEntryEnd : IEnumerator
    {
        private readonly TrackEntry m_TrackEntry;

        public WaitForSpineTrackEntryEnd(TrackEntry trackEntry)
        {
            m_TrackEntry = trackEntry;
        }

        public object Current => null;

        public bool MoveNext()
        {
            return !m_TrackEntry.Ended;
        }

        public void Reset()
        {
        }
    }
}
