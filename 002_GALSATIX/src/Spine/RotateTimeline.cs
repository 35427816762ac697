/*
 * Animates one bone's rotation from keyframes stored as packed (time, angle) pairs. Apply blends
 * the bone toward its setup rotation plus the keyed angle, weighted by alpha, and wraps each angle
 * difference into -180..180 so the bone turns the short way.
 */
namespace Spine {
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames; // time, angle, ...

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per keyframe: its time, then its angle.
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			set { boneIndex = value; }
			get { return boneIndex; }
		}

		public float[] Frames {
			set { frames = value; }
			get { return frames; }
		}

		/** Sets the time and angle of the specified keyframe. */
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_VALUE] = angle;
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// After the last key, the bone holds the last angle.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180) amount -= 360;
				while (amount < -180) amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			float lastFrameValue = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Example: keys at times 0 and 1 with time 0.25 give 1 - (-0.75 / -1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// Example: going from 170 to -170 gives -340, which wraps to +20.
			float diff = frames[frameIndex + FRAME_VALUE] - lastFrameValue;
			while (diff > 180) diff -= 360;
			while (diff < -180) diff += 360;
			diff = bone.data.rotation + (lastFrameValue + diff * percent) - bone.rotation;
			while (diff > 180) diff -= 360;
			while (diff < -180) diff += 360;
			bone.rotation += diff * alpha;
		}
	}
}
