/*
 * Holds three rotation axes as slider objects and exposes them as radians through xRotation,
 * yRotation, zRotation and RotationV3. Each constructor and setter gives the sliders whole
 * degrees, so values read back are whole-degree multiples converted to radians. Sliders can be
 * built from the shared script cursor, from a radian Vector3 with a name, or at zero with default
 * axis labels.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outpost_Defender.Sliders
{
    public class V3RotaryPosition
    {
        /// <summary>
        /// Maps an axis index to its label; any index other than the three axis indices returns
        /// str.NotFound.
        /// </summary>
        public String GetAxisName(Int32 axisIndex) {
            if (axisIndex == Program.MaterialIndex.xAxis) 
                return "rX Axis ";
            else if (axisIndex == Program.MaterialIndex.yAxis) 
                return "rY Axis ";
            else if (axisIndex == Program.MaterialIndex.zAxis) 
                return "rZ Axis ";
            return str.NotFound;
        }
        
        public List<VirtualRotaryPositionSlider> RotaryAxes { get; set; }
        public static String AxisId = " Axis";

        public List<float> AxisValues { get; set; }

        public String MyName { get; set; }

        public V3RotaryPosition(float x)
        {   
            // The name is read first, then the following directive is skipped, leaving
            // Program.Script.Index two entries further on.
            MyName = Program.Script.Directives[Program.Script.Index++];

            Program.Script.Index++;

            RotaryAxes = new List<VirtualRotaryPositionSlider>();
            for (Int32 c = 0; c < Program.MaterialIndex.NumberPositionAxes; c++)
            {
                RotaryAxes.Add(new VirtualRotaryPositionSlider(0f));
            }            
        }

        

        public V3RotaryPosition(Vector3 rotation, String modelName)
        {
            // Only this constructor fills AxisValues, and it stays null after the other two. Its
            // three entries also require NumberPositionAxes to be at most three for the loop
            // below.
            AxisValues = new List<float>();
            AxisValues.Add(rotation.X);
            AxisValues.Add(rotation.Y);
            AxisValues.Add(rotation.Z);

            RotaryAxes = new List<VirtualRotaryPositionSlider>();
            for (Int32 c = 0; c < Program.MaterialIndex.NumberPositionAxes; c++)
            {
                // Radians in, rounded to whole degrees as the xRotation setter does.
                RotaryAxes.Add(new VirtualRotaryPositionSlider(Convert.ToInt32(MathHelper.ToDegrees(AxisValues[c])), GetAxisName(c)));
            }
            MyName = modelName;
        }

        public V3RotaryPosition() 
        {
            RotaryAxes = new List<VirtualRotaryPositionSlider>();
            for (Int32 c = 0; c < Program.MaterialIndex.NumberPositionAxes; c++)
            {
                RotaryAxes.Add(new VirtualRotaryPositionSlider(0, GetAxisName(c)));
            }
            MyName = "Rotary Axes";
        }

        public float xRotation
        {
            get { return MathHelper.ToRadians(RotaryAxes[Program.MaterialIndex.xAxis].SliderVal); }
            // Convert.ToInt32 rounds to the nearest degree, with halves going to the even number,
            // so 1 rad (57.2958 degrees) is stored as 57 and reads back as 0.9948 rad.
            set { RotaryAxes[Program.MaterialIndex.xAxis].SliderVal = Convert.ToInt32(MathHelper.ToDegrees(value)); }
        }
        
        public float yRotation
        {
            get { return MathHelper.ToRadians(RotaryAxes[Program.MaterialIndex.yAxis].SliderVal); }
            set { RotaryAxes[Program.MaterialIndex.yAxis].SliderVal = Convert.ToInt32(MathHelper.ToDegrees(value)); }
        }
        
        public float zRotation
        {
            get { return MathHelper.ToRadians(RotaryAxes[Program.MaterialIndex.zAxis].SliderVal); }
            set { RotaryAxes[Program.MaterialIndex.zAxis].SliderVal = Convert.ToInt32(MathHelper.ToDegrees(value)); }
        }

        public Vector3 RotationV3
        {
            get { return new Vector3(xRotation, yRotation, zRotation); }
            set { xRotation = value.X; yRotation = value.Y; zRotation = value.Z; }
        }
    }
}
