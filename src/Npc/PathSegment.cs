/*
 * Moves an object along one timed segment from a start pose to an end pose, interpolating
 * position, rotation and scale by the fraction of the segment's time that has passed. Start values
 * live in slider objects, and values written through the start setters are cut to whole numbers,
 * or to whole degrees for rotation. End values are plain Vector3 fields set by SetEndpoints.
 * InitiateSegment records the start tick and the object's current position. Each Update then
 * computes the traversed fraction, the desired point on the straight line, and a smoothed actual
 * position that lags behind it, while rotation and scale come from getters that use the same
 * fraction.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outpost_Defender.Npc
{
    public class PathSegment
    {
        public Sliders.V3LinearPosition PositionDataStart { get; set; }
        public Sliders.V3RotaryPosition RotationDataStart { get; set; }
        public Sliders.V3LinearPosition ScaleDataStart { get; set; }
        
        /// <summary>
        /// Measured in milliseconds, since Update divides a TickCount difference by it. The setter
        /// ignores zero and negative values and keeps the previous one, so Update never divides by
        /// zero; the default of 1 finishes a segment in one millisecond.
        /// </summary>
        private float totalSegmentTime = 1.0f;
        public float TotalSegmentTime
        { get {
            return totalSegmentTime; }
            set { if (value > 0) 
                        totalSegmentTime = value; }
        }
        public double SegmentElapsedTime { get; set; }
        public float pxSegmentStart
        {
            get { return this.PositionDataStart.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            // The (int) cast truncates toward zero, so setting 12.7 stores 12 and -3.9 stores -3.
            set { this.PositionDataStart.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        public float pySegmentStart
        {
            get { return this.PositionDataStart.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { this.PositionDataStart.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float pzSegmentStart
        {
            get { return this.PositionDataStart.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { this.PositionDataStart.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public Vector3 PositionSegmentStart
        {
            // Built fresh from the three slider axes on each read; the result is a struct copy, so
            // changing it does not change the start.
            get { return new Vector3(pxSegmentStart, pySegmentStart, pzSegmentStart); }
            set { pxSegmentStart = value.X; pySegmentStart = value.Y; pzSegmentStart = value.Z; }
        }
        
        /// <summary>
        /// Unlike the start, the end keeps full float precision because it is a plain field.
        /// </summary>
        private Vector3 EndPosition;
        
        public float pxSegmentEnd
        {
            get { return this.EndPosition.X; }
            set { this.EndPosition.X = value; }
        }
        public float pySegmentEnd
        {
            get { return this.EndPosition.Y; }
            set { this.EndPosition.Y = value; }
        }
        public float pzSegmentEnd
        {
            get { return this.EndPosition.Z; }
            set { this.EndPosition.Z = value; }
        }
        public Vector3 PositionSegmentEnd
        {
            get { return new Vector3(pxSegmentEnd, pySegmentEnd, pzSegmentEnd); }
            set { pxSegmentEnd = value.X; pySegmentEnd = value.Y; pzSegmentEnd = value.Z; }
        }
        
        /// <summary>
        /// Rotation starts go through V3RotaryPosition, which stores whole degrees, so setting 0.5
        /// rad (28.65 degrees) stores 29 and reads back as about 0.5061 rad.
        /// </summary>
        public float rxSegmentStart
        {
            get { return this.RotationDataStart.xRotation; }
            set { this.RotationDataStart.xRotation = value; }
        }
        public float rySegmentStart
        {
            get { return this.RotationDataStart.yRotation; }
            set { this.RotationDataStart.yRotation = value; }
        }
        public float rzSegmentStart
        {
            get { return this.RotationDataStart.zRotation; }
            set { this.RotationDataStart.zRotation = value; }
        }
        public Vector3 RotationSegmentStart
        {
            get { return new Vector3(rxSegmentStart, rySegmentStart, rzSegmentStart); }
            set { rxSegmentStart = value.X; rySegmentStart = value.Y; rzSegmentStart = value.Z; }
        }

        public float rxSegmentEnd
        {
            get { return this.EndRotation.X; }
            set { this.EndRotation.X = value; }
        }
        public float rySegmentEnd
        {
            get { return this.EndRotation.Y; }
            set { this.EndRotation.Y = value; }
        }
        public float rzSegmentEnd
        {
            get { return this.EndRotation.Z; }
            set { this.EndRotation.Z = value; }
        }
        public Vector3 RotationSegmentEnd
        {
            get { return new Vector3(rxSegmentEnd, rySegmentEnd, rzSegmentEnd); }
            set { rxSegmentEnd = value.X; rySegmentEnd = value.Y; rzSegmentEnd = value.Z; }
        }

        private Vector3 EndRotation;

        public float sxSegmentStart
        {
            get { return this.ScaleDataStart.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            // Scale starts are truncated like position starts, so setting 1.5 stores 1 and 0.5
            // stores 0.
            set { this.ScaleDataStart.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        public float sySegmentStart
        {
            get { return this.ScaleDataStart.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { this.ScaleDataStart.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }

        public float szSegmentStart
        {
            get { return this.ScaleDataStart.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { this.ScaleDataStart.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public Vector3 ScaleSegmentStart
        {
            get { return new Vector3(sxSegmentStart, sySegmentStart, szSegmentStart); }
            set { sxSegmentStart = value.X; sySegmentStart = value.Y; szSegmentStart = value.Z; }
        }

        public float sxSegmentEnd
        {
            get { return this.EndScale.X; }
            set { this.EndScale.X = value; }
        }

        public float sySegmentEnd
        {
            get { return this.EndScale.Y; }
            set { this.EndScale.Y = value; }
        }

        public float szSegmentEnd
        {
            get { return this.EndScale.Z; }
            set { this.EndScale.Z = value; }
        }
        public Vector3 ScaleSegmentEnd
        {
            get { return new Vector3(sxSegmentEnd, sySegmentEnd, szSegmentEnd); }
            set { sxSegmentEnd = value.X; sySegmentEnd = value.Y; szSegmentEnd = value.Z; }
        }
        private Vector3 EndScale;

        //This is the total distance this segment will be traveling.
        public float pxPositionRange
        {
            get { return pxSegmentEnd - pxSegmentStart; }
        }
        public float pyPositionRange
        {
            get { return pySegmentEnd - pySegmentStart; }
        }
        public float pzPositionRange
        {
            get { return pzSegmentEnd - pzSegmentStart; }
        }
        public Vector3 PositionRange
        {
            get { return new Vector3(pxPositionRange, pyPositionRange, pzPositionRange); }
        }
        
        public float rxRotationRange
        {
            // Angles are subtracted as plain numbers with no wrap-around, so a start of 350
            // degrees and an end of 10 degrees give a range of -340 degrees, and the segment
            // sweeps the long way round.
            get { return rxSegmentEnd - rxSegmentStart; }
        }
        public float ryRotationRange
        {
            get { return rySegmentEnd - rySegmentStart; }
        }
        public float rzRotationRange
        {
            get { return rzSegmentEnd - rzSegmentStart; }
        }
        public Vector3 RotationRange
        {
            get { return new Vector3(rxRotationRange, ryRotationRange, rzRotationRange); }
        }
        
        public float xScaleRange
        {
            get { return sxSegmentEnd - sxSegmentStart; }
        }

        public float yScaleRange
        {
            get { return sySegmentEnd - sySegmentStart; }
        }

        public float zScaleRange
        {
            get { return szSegmentEnd - szSegmentStart; }
        }
        public Vector3 ScaleRange
        {
            get { return new Vector3(xScaleRange, yScaleRange, zScaleRange); }
        }
        
        
        /// <summary>
        /// Written by InitiateSegment and Update; it trails DesiredPosition because Update blends
        /// toward it instead of jumping.
        /// </summary>
        public float pxActualPosition { get; set; }
        public float pyActualPosition { get; set; }
        public float pzActualPosition { get; set; }
        public Vector3 ActualPosition
        {
            get { return new Vector3(pxActualPosition, pyActualPosition, pzActualPosition); }
            set { pxActualPosition = value.X; pyActualPosition = value.Y; pzActualPosition = value.Z; }
        }
        
        public float rxActualRotation { get; set; }
        public float ryActualRotation { get; set; }
        public float rzActualRotation { get; set; }
        public Vector3 ActualRotation
        {
            get { return new Vector3(rxActualRotation, ryActualRotation, rzActualRotation); }
            set { rxActualRotation = value.X; ryActualRotation = value.Y; rzActualRotation = value.Z; }
        }

        public float pxCurrentVelocity { get; set; }
        public float pyCurrentVelocity { get; set; }
        public float pzCurrentVelocity { get; set; }
        public Vector3 CurrentVelocity
        {
            get { return new Vector3(pxCurrentVelocity, pyCurrentVelocity, pzCurrentVelocity); }
            set { pxCurrentVelocity = value.X; pyCurrentVelocity = value.Y; pzCurrentVelocity = value.Z; }
        }
        
        public float rxCurrentAnglocity { get; set; }
        public float ryCurrentAnglocity { get; set; }
        public float rzCurrentAnglocity { get; set; }
        public Vector3 CurrentAnglocity
        {
            get { return new Vector3(rxCurrentAnglocity, ryCurrentAnglocity, rzCurrentAnglocity); }
            set { rxCurrentAnglocity = value.X; ryCurrentAnglocity = value.Y; rzCurrentAnglocity = value.Z; }
        }

        public float rxCurrentRotation
        {
            // With SegmentTraversed at 0, as before the first Update, this returns the start
            // rotation, and at 1 it returns the end; DesiredRotation below computes the same
            // value.
            get { return rxSegmentStart + rxRotationRange * SegmentTraversed; }
        }
        public float ryCurrentRotation
        {
            get { return rySegmentStart + ryRotationRange * SegmentTraversed; }
        }
        public float rzCurrentRotation
        {
            get { return rzSegmentStart + rzRotationRange * SegmentTraversed; }
        }
        public Vector3 CurrentRotation
        {
            get { return new Vector3(rxCurrentRotation, ryCurrentRotation, rzCurrentRotation); }
        }

        public float rxDesiredRotation
        {
            get { return rxSegmentStart + rxRotationRange * SegmentTraversed; }
        }
        public float ryDesiredRotation
        {
            get { return rySegmentStart + ryRotationRange * SegmentTraversed; }
        }
        public float rzDesiredRotation
        {
            get { return rzSegmentStart + rzRotationRange * SegmentTraversed; }
        }
        public Vector3 DesiredRotation
        {
            get { return new Vector3(rxDesiredRotation, ryDesiredRotation, rzDesiredRotation); }
        }

        public float sxCurrentScale
        {
            // Example: a start of 1, an end of 3 and SegmentTraversed 0.25 give 1 + 2 × 0.25 =
            // 1.5.
            get { return sxSegmentStart + xScaleRange * SegmentTraversed; }
        }
        public float syCurrentScale
        {
            get { return sySegmentStart + yScaleRange * SegmentTraversed; }
        }
        public float szCurrentScale
        {
            get { return szSegmentStart + zScaleRange * SegmentTraversed; }
        }
        public Vector3 CurrentScale
        {
            get { return new Vector3(sxCurrentScale, syCurrentScale, szCurrentScale); }
        }

        /// <summary>
        /// Only the end values change and the start stays as built. The ranges are recomputed on
        /// every read, so new endpoints take effect on the next Update, even mid-segment.
        /// </summary>
        public void SetEndpoints(Vector3 endPosition, Vector3 endRotation, Vector3 endScale)
        {
            EndPosition = endPosition;
            EndRotation = endRotation;
            EndScale = endScale;
        }

        public String MyName { get; set; }
        public PathSegment(PathPointManager manager, int index)
        {
            // Reads four consecutive directives: name, enabled flag, segment time and springiness,
            // advancing Program.Script.Index past each. Convert.ToBoolean accepts only "True" or
            // "False" in any letter case and throws on other text.
            MyName = Program.Script.Directives[Program.Script.Index++];
            
            SegmentEnabled = Convert.ToBoolean(Program.Script.Directives[Program.Script.Index++]); 
            TotalSegmentTime = Math.ToFloat(Program.Script.Directives[Program.Script.Index++]);
            LinearSpringyNuss = Math.ToFloat(Program.Script.Directives[Program.Script.Index++]);
            
            PositionDataStart = new Sliders.V3LinearPosition(0f);
            // V3RotaryPosition(0f) reads its own name and skips one more directive, so it takes
            // script entries from wherever the cursor stands after the position data is built.
            RotationDataStart = new Sliders.V3RotaryPosition(0f);
            ScaleDataStart = new Sliders.V3LinearPosition(0f);

            segmentActive = false;
            
            PositionDataStart.SetPositionV3();
            ActualPosition = PositionDataStart.PositionV3;
            ScaleDataStart.SetScaleV3();

            // Ends start equal to the starts, so every range is zero and the segment holds still
            // until SetEndpoints is called.
            EndPosition = PositionDataStart.PositionV3;
            EndRotation = RotationDataStart.RotationV3;
            EndScale = ScaleDataStart.ScaleV3;
        }

        public PathSegment(Vector3 startPosition, Vector3 startRotation, Vector3 startScale, String myName)
        {
            PositionDataStart = new Sliders.V3LinearPosition(startPosition, "Start Position");
            RotationDataStart = new Sliders.V3RotaryPosition(startRotation, "Start Rotation");
            ScaleDataStart = new Sliders.V3LinearPosition(startScale, "Start Scale");

            EndPosition = startPosition;
            EndRotation = startRotation;
            EndScale = startScale;

            // A one-second segment.
            TotalSegmentTime = 1000;
            SegmentActive = false;
            SegmentEnabled = true;
            MyName = myName;
            ActualPosition = startPosition;
            // Keeps 90% of the previous actual position on each Update.
            LinearSpringyNuss = 0.9f;
        }


        public int LoopCount { get; set; }
        public int InitialTime { get; set; }
        public void InitiateSegment(Vector3 actualPosition)
        {
            // TickCount is a millisecond int that wraps after about 24.9 days; it is kept as an
            // int, so the elapsed time in Update stays exact across the wrap.
            InitialTime = Environment.TickCount;
            SegmentActive = true;
            SegmentComplete = false;
            LoopCount = 0;
            // Smoothing in Update starts from this value rather than from the segment start, so
            // the object eases in from wherever it actually is.
            ActualPosition = actualPosition;
        }

        private bool segmentActive;
        public bool SegmentActive
        {
            get { return segmentActive; }
            set { segmentActive = value; }
        }
        private bool segmentEnabled;
        public bool SegmentEnabled
        {
            get { return segmentEnabled; }
            set { segmentEnabled = value; }
        }
        public bool SegmentComplete { get; set; }
        
        public int SystemTime
        { get{ return Environment.TickCount; } }
        public float SegmentTimeElapsed { get; set; }
        public Vector3 DesiredPosition { get; set; }
        public float LinearSpringyNuss { get; set; }
        public float AngularSpringyNuss { get; set; }
        
        public float SegmentTraversed { get; set; }

        /// <summary>
        /// springyNuss is the share kept from actualPosition: 0 snaps to the desired position, 1
        /// never moves, and 0.9 closes 10% of the gap per call, so an actual of 0 and a desired of
        /// 25 give 2.5.
        /// </summary>
        public Vector3 MyLerp(Vector3 actualPosition, Vector3 desiredPosition, float springyNuss)
        {
            Vector3 actualContribution = actualPosition * springyNuss;
            Vector3 desiredContribution = desiredPosition * (1 - springyNuss);

            return actualContribution + desiredContribution;
        }

        public void Update()
        {
            if (SegmentActive)
            {
                SegmentTimeElapsed = SystemTime - InitialTime;
                // Example: 250 ms elapsed of a 1000 ms segment gives 0.25, and a start x of 0 with
                // an end x of 100 then puts the desired x at 25.
                SegmentTraversed = SegmentTimeElapsed / TotalSegmentTime;
                // Clamping at 1 pins the desired pose at the end. SegmentActive stays true, so
                // later Updates keep pulling ActualPosition toward the end, multiplying the
                // remaining gap by LinearSpringyNuss on each call.
                if (SegmentTraversed >= 1)
                {
                    SegmentTraversed = 1;
                    SegmentComplete = true;
                }
                Vector3 scaledRange = this.PositionRange * SegmentTraversed;
                DesiredPosition = this.PositionSegmentStart + scaledRange;
                ActualPosition = MyLerp(ActualPosition, DesiredPosition, LinearSpringyNuss);

                // Rotation is set straight to the interpolated value with no smoothing, unlike
                // position.
                ActualRotation = DesiredRotation; 
            }
        }
    }
}
