/// <summary>
/// A slide-in menu button that sets the static instance to itself on Awake.
/// </summary>
public class GCButtonScript : SlideButtonScript
{
	public static GCButtonScript instance;

	void Awake()
	{
		instance = this;
	}
}
