/*
 * Holds one int slider value, either parsed from the next script directive, which advances the
 * shared script index, or given directly.
 */
using Outpost_Defender.Collision_Detection;

namespace Outpost_Defender.Sliders
{
    public class VirtualLinearPosition
    {
        public int SliderVal
        {
            get;
            set;
        }

        public VirtualLinearPosition(int axisIndex)
        {
          SliderVal = System.Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
        }

        public VirtualLinearPosition(int initialValue, string sliderName)
        {
            SliderVal = initialValue;
        }
    }
}
