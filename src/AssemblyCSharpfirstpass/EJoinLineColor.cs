/*
 * Twelve color values: red, green and blue repeated in four numbered sets.
 */
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
	public enum EJoinLineColor
	{
		red,
		green,
		blue,
		red2,
		green2,
		blue2,
		red3,
		green3,
		blue3,
		red4,
		green4,
		blue4,
	}
}
