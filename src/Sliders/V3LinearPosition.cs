/*
 * Stores a three-axis vector as a list of int slider values, used for positions and scales. Values
 * come from the script, from a Vector3, or start at zero, depending on the constructor. PositionV3
 * and ScaleV3 are float copies of the same sliders that SetPositionV3 and the SetScaleV3 overloads
 * refresh; the xPosition setters and direct slider writes do not, so callers must refresh before
 * reading the vectors.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Outpost_Defender.Collision_Detection;

namespace Outpost_Defender.Sliders
{
    public class V3LinearPosition
    {
        #region GetAxisName
        
        public string AxisPrefix { get; set; }
        
        /// <summary>
        /// Returns the prefix followed by the axis letter, such as "LX Axis" after the
        /// parameterless constructor, or str.NotFound for an index that is none of the three axes.
        /// With no prefix set, the null prefix adds nothing and the name is "X Axis".
        /// </summary>
        public string GetAxisName(int axisIndex)
        {
            if (axisIndex == Program.MaterialIndex.xAxis)
            {
                return AxisPrefix + "X Axis";
            }
            
            if (axisIndex == Program.MaterialIndex.yAxis)
            {
                return AxisPrefix + "Y Axis";
            }
            
            if (axisIndex == Program.MaterialIndex.zAxis)
            {
                return AxisPrefix + "Z Axis";
            }
            
            return str.NotFound;
        }

        #endregion

        public string MyName { get; set; }
        
        #region 3D Position Variables
        
        public List<VirtualLinearPosition> Axes3D { get; set; }
        
        public List<int> AxisValues { get; set; }
        
        /// <summary>
        /// Both hold the same slider numbers at construction; each changes only when its own
        /// refresh method runs.
        /// </summary>
        public Vector3 PositionV3 = new Vector3();
        public Vector3 ScaleV3 = new Vector3();
        
        /// <summary>
        /// Takes the name from the next directive, skips the one after it, then one int per axis
        /// via VirtualLinearPosition, consuming NumberPositionAxes + 2 directives in all.
        /// </summary>
        public V3LinearPosition(float x)
        {
            MyName = Program.Script.Directives[Program.Script.Index++];
            
            Program.Script.Index++;
            
            Axes3D = new List<VirtualLinearPosition>();

            for (int axisIndex = 0; axisIndex < Program.MaterialIndex.NumberPositionAxes; axisIndex++)
            {
                Axes3D.Add(new VirtualLinearPosition(axisIndex));                
            }

            SetPositionV3();

            SetScaleV3();
        }
        
        #region Xna Model Constructor
        
        /// <summary>
        /// Builds axes from a Vector3 truncated to int without touching the script; AxisValues has
        /// three entries, so NumberPositionAxes must not exceed three here.
        /// </summary>
        public V3LinearPosition(Vector3 position, string modelName)
        {
            AxisValues = new List<int>();
            AxisValues.Add((int) position.X);
            AxisValues.Add((int) position.Y);
            AxisValues.Add((int) position.Z);

            Axes3D = new List<VirtualLinearPosition>();
            
            for (int axisIndex = 0; axisIndex < Program.MaterialIndex.NumberPositionAxes; axisIndex++)
            {
                Axes3D.Add(new VirtualLinearPosition(AxisValues[axisIndex], GetAxisName(axisIndex)));                
            }

            MyName = modelName;
            
            SetPositionV3();

            SetScaleV3();
        }
        
        public V3LinearPosition()
        {
            AxisPrefix = "L";

            Axes3D = new List<VirtualLinearPosition>();

            for (int axisIndex = 0; axisIndex < Program.MaterialIndex.NumberPositionAxes; axisIndex++)
            {
                Axes3D.Add(new VirtualLinearPosition(0, GetAxisName(axisIndex)));
            }

            MyName = "Position Axes";

            SetPositionV3();

            SetScaleV3();
        }

        public void SetPositionV3()
        {
            PositionV3.X = Axes3D[Program.MaterialIndex.xAxis].SliderVal;
            PositionV3.Y = Axes3D[Program.MaterialIndex.yAxis].SliderVal;
            PositionV3.Z = Axes3D[Program.MaterialIndex.zAxis].SliderVal;
        }
        
        /// <summary>
        /// These setters change the slider only; PositionV3 and ScaleV3 keep their old values until
        /// refreshed.
        /// </summary>
        public int xPosition { get { return Axes3D[Program.MaterialIndex.xAxis].SliderVal; } set { Axes3D[Program.MaterialIndex.xAxis].SliderVal = value; } }
        public int yPosition { get { return Axes3D[Program.MaterialIndex.yAxis].SliderVal; } set { Axes3D[Program.MaterialIndex.yAxis].SliderVal = value; } }
        public int zPosition { get { return Axes3D[Program.MaterialIndex.zAxis].SliderVal; } set { Axes3D[Program.MaterialIndex.zAxis].SliderVal = value; } }
        
        public void SetScaleV3()
        {
            ScaleV3.X = Axes3D[Program.MaterialIndex.xAxis].SliderVal;
            ScaleV3.Y = Axes3D[Program.MaterialIndex.yAxis].SliderVal;
            ScaleV3.Z = Axes3D[Program.MaterialIndex.zAxis].SliderVal;
        }

        /// <summary>
        /// Sets all three axes to the truncated value and refreshes ScaleV3: 2.9 gives (2,2,2).
        /// PositionV3 is not refreshed.
        /// </summary>
        public void SetScaleV3(float f)
        {
            Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)f;
            Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)f;
            Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)f;

            SetScaleV3();
        }

        public void SetScaleV3(Vector3 vector)
        {
            Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)vector.X;
            Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)vector.Y;
            Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)vector.Z;

            SetScaleV3();
        }
        #endregion
        #endregion
    }
}
