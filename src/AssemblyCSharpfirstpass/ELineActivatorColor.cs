/*
 * Four color values: red, green, blue and yellow.
 */
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
	public enum ELineActivatorColor
	{
		red,
		green,
		blue,
		yellow,
	}
}
