/// <summary>
/// Debug switch: the scripts write their trace logs only while D is true.
/// </summary>
public class C {

	public static bool D = false;
}
