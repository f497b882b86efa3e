// Stand-in for the Spine runtime (not the real plug-in): one animation playing or queued on a
// track.
namespace Spine
{
    public class TrackEntry
    {
        public int trackIndex { get; }
        public string AnimationName { get; }
        public bool Loop { get; }

        internal TrackEntry Next;
        internal float Time;
        internal int Boundaries;
        internal bool Completed;
        internal bool Ended;

        internal TrackEntry(int trackIndex, string animationName, bool loop)
        {
            this.trackIndex = trackIndex;
            AnimationName = animationName;
            Loop = loop;
        }
    }
}
