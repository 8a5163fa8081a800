/*
 * Holds an integer slider value, either parsed from the next script directive, which advances the
 * shared cursor, or given directly along with a name.
 */
using System;

namespace Outpost_Defender.Sliders
{
    public class VirtualRotaryPositionSlider
    {
        public string MyName { get; set; }
        public int SliderVal { get; set; }
        public VirtualRotaryPositionSlider(float x)
        {
            SliderVal = Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
        }
        public VirtualRotaryPositionSlider(int initialValue, string sliderName)
        {
            SliderVal = initialValue;
            MyName = sliderName;
        }
    }
}
