// Stand-in for Spine's runtime animation state: records the animations asked for on each track; nothing is played.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        // Per track: the current entry first, then the queued ones (they never advance, as nothing plays).
        private readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        /// <summary>Replaces whatever the track holds with this animation.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            tracks[trackIndex] = new List<TrackEntry> { entry };
            return entry;
        }

        /// <summary>Queues the animation on the track; on an empty track it becomes the current one.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            if (!tracks.TryGetValue(trackIndex, out List<TrackEntry> entries))
            {
                entries = new List<TrackEntry>();
                tracks[trackIndex] = entries;
            }
            entries.Add(entry);
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }
    }

    public class TrackEntry
    {
        internal TrackEntry(string animationName, bool loop)
        {
            Animation = new Animation(animationName);
            Loop = loop;
        }

        public Animation Animation { get; }

        public bool Loop { get; }
    }

    public class Animation
    {
        internal Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
