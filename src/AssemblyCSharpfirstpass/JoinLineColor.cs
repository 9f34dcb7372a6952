/*
 * Maps an EJoinLineColor to a color from the current ColorConfigScript theme. Each of the four
 * red, green and blue variants picks the matching joinLine color; a value outside those groups
 * leaves lineColor black.
 */
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
    public class JoinLineColor
    {
        public EJoinLineColor eJoinLineColor;
        public Color lineColor = Color.black;

        /// <summary>
        /// The groups don't overlap, so at most one assignment runs. The theme color is copied at
        /// construction, so a later theme change does not alter an existing instance.
        /// </summary>
        public JoinLineColor(EJoinLineColor eJoinLineColor)
        {
            if (eJoinLineColor == EJoinLineColor.red || eJoinLineColor == EJoinLineColor.red2 || eJoinLineColor == EJoinLineColor.red3 || eJoinLineColor == EJoinLineColor.red4)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.joinLineRed;
            }
            if (eJoinLineColor == EJoinLineColor.green || eJoinLineColor == EJoinLineColor.green2 || eJoinLineColor == EJoinLineColor.green3 || eJoinLineColor == EJoinLineColor.green4)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.joinLineGreen;
            }
            if (eJoinLineColor == EJoinLineColor.blue || eJoinLineColor == EJoinLineColor.blue2 || eJoinLineColor == EJoinLineColor.blue3 || eJoinLineColor == EJoinLineColor.blue4)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.joinLineBlue;
            }
            this.eJoinLineColor = eJoinLineColor;
        }
    }
}
