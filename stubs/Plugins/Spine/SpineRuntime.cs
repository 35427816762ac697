// Stand-in for the parts of the Spine runtime (spine-csharp) that the project's Spine files name:
// the skeleton and its bones, the exposed list, events, atlas pages, the curve timeline base and
// the animation's frame search.
namespace Spine
{
    /// <summary>
    /// A list whose backing array is open to the reader.
    /// </summary>
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
    }

    public class BoneData
    {
        public float rotation;
    }

    public class Bone
    {
        public BoneData data = new BoneData();
        public float rotation;
    }

    public class Skeleton
    {
        public ExposedList<Bone> bones = new ExposedList<Bone>();
    }

    /// <summary>
    /// An event fired by an animation's timelines.
    /// </summary>
    public class Event
    {
    }

    /// <summary>
    /// A texture page of an atlas, handed to a TextureLoader.
    /// </summary>
    public class AtlasPage
    {
    }

    public static class Animation
    {
        /// <summary>
        /// In values laid out in records of step entries, the index of the first record whose first
        /// entry is above target (at least the second record, at most the last).
        /// </summary>
        public static int binarySearch(float[] values, float target, int step)
        {
            int low = 1;
            int high = values.Length / step - 1;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (values[middle * step] > target)
                {
                    high = middle;
                }
                else
                {
                    low = middle + 1;
                }
            }
            return low * step;
        }
    }

    /// <summary>
    /// A timeline whose frames are joined by curves; no caller shapes a curve, so every frame
    /// is joined linearly.
    /// </summary>
    public abstract class CurveTimeline
    {
        public int FrameCount { get; private set; }

        protected CurveTimeline(int frameCount)
        {
            FrameCount = frameCount;
        }

        public float GetCurvePercent(int frameIndex, float percent)
        {
            return percent < 0 ? 0 : (percent > 1 ? 1 : percent);
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
    }
}
