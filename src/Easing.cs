/// <summary>
/// Easing curves from start to end; value runs from 0 to 1.
/// </summary>
public static class Easing {

	/// <summary>
	/// Pulls back below start, then overshoots end before settling on it.
	/// </summary>
	public static float easeInOutBack(float start, float end, float value) {
		float s = 1.70158f * 1.525f;
		float change = end - start;
		value *= 2f;
		if (value < 1f) {
			return change / 2f * (value * value * ((s + 1f) * value - s)) + start;
		}
		value -= 2f;
		return change / 2f * (value * value * ((s + 1f) * value + s) + 2f) + start;
	}

	public static float easeOutQuad(float start, float end, float value) {
		float change = end - start;
		return -change * value * (value - 2f) + start;
	}
}
