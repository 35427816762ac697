namespace Spine {
	/// <summary>Interface for timelines which change the property of a skeleton.</summary>
	public interface Timeline {
		/// <summary>Applies this timeline to the skeleton.</summary>
		/// <param name="skeleton">The skeleton to which the timeline is being applied. This provides access to the bones, slots, and other skeleton components the timeline may change.</param>
		/// <param name="lastTime">The time this timeline was last applied. Timelines such as Event and Draworder need this to know which keyframes they are crossing.</param>
		/// <param name="time">The time within the animation.</param>
		/// <param name="events">If any Event timelines fire, the event is added to this list.</param>
		/// <param name="alpha">0 applies the current or setup values (depening on blend mode). 1 applies the timeline's values fully. Between 0 and 1 applies values between the current or setup values and the timeline's values. By adjusting alpha over time, an animation can be mixed in or out. alpha can also be useful to apply animations on top of each other (layered).</param>
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
