/*
 * Moves an object through a looping chain of path segments and exposes the active segment's
 * position, rotation and scale. Update is called once per frame: it steps only the segment at
 * CurrentActiveIndex, and when that segment completes it starts the next one from where the
 * current one actually ended. InitiatePath links each segment's end to the next segment's start,
 * so later segments can be set up after construction. After the chain wraps to index 0,
 * InitiatePath runs again on the next Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outpost_Defender.Npc
{
    public class PathPointManager
    {
        float pathTimeElapsed;
        bool Initiated;

        public List<PathSegment> MyPathSegments
        {
            get; set;
        }
        public NpcSingularity MyNpc
        {
            get;
            set;
        }
        public AlienMissileSingularity MyAlienMissile
        {
            get;
            set;
        }

        public string MyName
        {
            get; set;
        }
        public int MyPathPointIndex
        {
            get; set;
        }
        /// <summary>
        /// These accessors read the segment at MyPathPointIndex, so they throw if the list is
        /// empty.
        /// </summary>
        public Vector3 CurrentPosition
        {
            get
            {
                return MyPathSegments[MyPathPointIndex].ActualPosition;
            }
        }
        public float xCurrentRotation
        {
            get
            {
                return MyPathSegments[MyPathPointIndex].rxCurrentRotation;
            }
        }
        public float yCurrentRotation
        {
            get
            {
                return MyPathSegments[MyPathPointIndex].ryCurrentRotation;
            }
        }
        public float zCurrentRotation
        {
            get
            {
                return MyPathSegments[MyPathPointIndex].rzCurrentRotation;
            }
        }

        public Vector3 CurrentRotation
        {
            get
            {
                return MyPathSegments[MyPathPointIndex].CurrentRotation;
            }
        }
        public Vector3 CurrentScale
        {
            get
            {
                return MyPathSegments[MyPathPointIndex].CurrentScale;
            }
        }

        /// <summary>
        /// Reads the name and then the segment count from the shared script directives, advancing
        /// Program.Script.Index past both. This runs before any segment is built with its index.
        /// </summary>
        public PathPointManager(NpcSingularity npc, float x)
        {
            MyNpc = npc;
            MyPathSegments = new List<PathSegment>();
            MyName = Program.Script.Directives[Program.Script.Index++];
            int PathSegmentsCount = Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            MyPathPointIndex = 0;
            for (int i = 0; i < PathSegmentsCount; i++)
            {
                MyPathSegments.Add(new PathSegment(this, i));
            }
        }

        /// <summary>
        /// Builds a single segment from fixed values. MyNpc stays unset on this path.
        /// </summary>
        public PathPointManager(AlienMissileSingularity alienMissile)
        {
            MyPathSegments = new List<PathSegment>();
            MyAlienMissile = alienMissile;
            MyName = alienMissile.MyName;
            MyPathSegments.Add(new PathSegment(Vector3.Zero, Vector3.Zero, new Vector3(20), "0"));
        }

        /// <summary>
        /// Wraps past the last segment to the first. With 3 segments, index 2 gives 0.
        /// </summary>
        int NextSegment(int curIndex)
        {
            int retVal = curIndex + 1;
            if (retVal >= MyPathSegments.Count)
                retVal = 0;
            return retVal;
        }

        /// <summary>
        /// With 3 segments, segment 0 ends at 1's start, 1 ends at 2's start, and segment 2 ends at
        /// its own start. Segment 0 is restarted at its own start position.
        /// </summary>
        public void InitiatePath()
        {
            MyPathSegments[0].InitiateSegment(MyPathSegments[0].PositionSegmentStart);
            int i;
            for (i = 0; i < MyPathSegments.Count - 1; i++)
            {
                MyPathSegments[i].PositionSegmentEnd = MyPathSegments[i + 1].PositionSegmentStart;
                MyPathSegments[i].RotationSegmentEnd = MyPathSegments[i + 1].RotationSegmentStart;
            }
            // After the loop, i is the last index. With one segment it is 0.
            MyPathSegments[i].PositionSegmentEnd = MyPathSegments[i].PositionSegmentStart;
            MyPathSegments[i].RotationSegmentEnd = MyPathSegments[i].RotationSegmentStart;
            Initiated = true;
        }

        public int CurrentActiveIndex
        {
            get;
            set;
        }
        public void Update()
        {
            int count = MyPathSegments.Count;
            // Adds a fixed step on every call, whatever the real frame time.
            pathTimeElapsed = pathTimeElapsed + 16.67f;
            for (int i = 0; i < count; i++)
            {
                PathSegment curPathSegment = MyPathSegments[i];
                PathSegment nextPathSegment = MyPathSegments[NextSegment(i)];

                if (i == CurrentActiveIndex)// if this pathsegment is te active segment
                {
                    // Linking is deferred to the first Update, so segments can change between
                    // construction and then.
                    if (!Initiated)
                        InitiatePath();
                    if (curPathSegment.SegmentEnabled && curPathSegment.SegmentActive)
                    {
                        curPathSegment.Update();
                        if (curPathSegment.SegmentComplete)
                        {
                            curPathSegment.SegmentActive = false;
                            if (nextPathSegment.SegmentEnabled)
                            {
                                // Starting the next segment from the current one's actual position
                                // prevents a jump between segments. If the next segment is
                                // disabled, the index does not move, and because the current
                                // segment is now inactive, progress stops there.
                                nextPathSegment.InitiateSegment(curPathSegment.ActualPosition);
                                CurrentActiveIndex = NextSegment(i);
                                MyPathPointIndex = CurrentActiveIndex;
                                // Wrapping to 0 clears Initiated, so the next Update relinks the
                                // path and restarts segment 0 at its start.
                                if (CurrentActiveIndex == 0)
                                    Initiated = false;
                            }
                        }
                    }

                }

            }
        }
    }
}
