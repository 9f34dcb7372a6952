/*
 * Maps an ELineActivatorColor to the matching activableLine color of the current ColorConfigScript
 * theme for red, green, blue or yellow. Any other value keeps black.
 */
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
    public class LineActivatorColor
    {
        public ELineActivatorColor eLineActivatorColor;
        public Color lineColor = Color.black;

        /// <summary>
        /// AnimatedPossibleLineScript builds one of these in its ELineActivatorColor overloads and
        /// uses lineColor for both line colors.
        /// </summary>
        public LineActivatorColor(ELineActivatorColor eLineActivatorColor)
        {
            if (eLineActivatorColor == ELineActivatorColor.red)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.activableLineRed;
            }
            if (eLineActivatorColor == ELineActivatorColor.green)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.activableLineGreen;
            }
            if (eLineActivatorColor == ELineActivatorColor.blue)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.activableLineBlue;
            }
            if (eLineActivatorColor == ELineActivatorColor.yellow)
            {
                lineColor = ColorConfigScript.instance.theme.colorConfig.activableLineYellow;
            }
            this.eLineActivatorColor = eLineActivatorColor;
        }
    }
}
