// Stand-in for the Spine runtime (not the real plug-in): an animation state that only keeps time.
// Every animation lasts the owner's SkeletonDataAsset.duration and fires one Spine event halfway.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;

        private readonly Func<float> m_Duration;
        private readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

        internal AnimationState(Func<float> duration)
        {
            m_Duration = duration;
        }

        /// <summary>
        /// Replaces the track's entry and drops its queue; the replaced entries end.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop);
            EndTrack(trackIndex);
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues after the last entry of the track, or starts at once on an empty track. The
        /// delay is ignored.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                m_Tracks[trackIndex] = entry;
                return entry;
            }

            while (last.Next != null) last = last.Next;
            last.Next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < m_Tracks.Count; i++) EndTrack(i);
        }

        internal TrackEntry GetCurrent(int trackIndex)
        {
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            return m_Tracks[trackIndex];
        }

        /// <summary>
        /// Advances every track. The boundaries are counted in half durations: odd ones fire
        /// Event, even ones fire Complete. A non-looping entry, or any entry with something
        /// queued, then gives way to the next queued entry; a lone non-looping entry stays at its
        /// end.
        /// </summary>
        internal void Update(float delta)
        {
            float half = Math.Max(m_Duration(), 0.0001f) / 2;
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry entry = m_Tracks[i];
                if (entry == null) continue;

                float target = entry.Time + delta;
                while (m_Tracks[i] == entry)
                {
                    if (entry.Completed && !entry.Loop)
                    {
                        if (entry.Next != null) Advance(i);
                        break;
                    }

                    float boundary = (entry.Boundaries + 1) * half;
                    if (boundary > target)
                    {
                        entry.Time = target;
                        break;
                    }

                    entry.Time = boundary;
                    entry.Boundaries++;
                    if (entry.Boundaries % 2 == 1)
                    {
                        if (Event != null) Event(entry, new Spine.Event());
                    }
                    else
                    {
                        entry.Completed = true;
                        if (Complete != null) Complete(entry);
                        // A handler may have set another animation on this track already.
                        if (m_Tracks[i] == entry && entry.Next != null) Advance(i);
                    }
                }
            }
        }

        private void Advance(int trackIndex)
        {
            TrackEntry entry = m_Tracks[trackIndex];
            entry.Ended = true;
            m_Tracks[trackIndex] = entry.Next;
            entry.Next = null;
        }

        private void EndTrack(int trackIndex)
        {
            for (TrackEntry entry = GetCurrent(trackIndex); entry != null; entry = entry.Next) entry.Ended = true;
            m_Tracks[trackIndex] = null;
        }
    }
}
