/*
 * Models one alien missile that waits in its owning NPC's portal, picks a live game player in
 * range, flies toward that player and ends in a shrapnel burst. Update runs a state machine.
 * Dormant and Expired do nothing. Arming counts TimeToRearm down to Targeting, and Targeting scans
 * the players and launches into ClearingBarrel. When the barrel countdown runs out the missile
 * starts Hunting, where a hit calls StartExplosion to reach Exploding, and it becomes Expired once
 * the shrapnel manager reports it has expired. The position and rotation getters switch on that
 * state: while docked they follow the NPC's path point plus a slider-held offset, and once
 * launched they use the accumulated InFlightPosition. PointAndMove turns the direction to the
 * target into rotation offsets through RotateTowardsMatrix and RotationVectorFromQuaternion, then
 * steps InFlightPosition by ForwardSpeed, while Reset returns the missile to Dormant and Draw
 * renders it with its managers.
 */
namespace Outpost_Defender.Npc
{
    using System;
    using Game;
    using Microsoft.Xna.Framework;
    using Collision_Detection;
    using Game_Player;
    using Game_Piece;
    using Materials;
    using Sliders;

    public class AlienMissileSingularity
    {
        /// <summary>
        /// The owning manager supplies RearmTime for the barrel countdown and MyNpc, whose path
        /// point anchors the docked missile. It is dereferenced in initPositionVectors, Reset and
        /// every docked position or rotation get, so it must be set before any of them runs.
        /// </summary>
        public AlienMissileManager MyAlienMissileManager { get; set; }

        public string MyName { get; set; }
        
        public eModel MyEModel { get; set; }
        
        public string MyModelAssetName { get; set; }
 
        public PathPointManager MyPathPointManager { get; set; }
 
        public CuboidManager MyCuboidManager { get; set; }
 
        public SpheroidManager MySpheroidManager { get; set; }
 
        public ShrapnelManager MyShrapnelManager { get; set; }
 
        /// <summary>
        /// Candidate targets, scanned in list order while Targeting; exploding or expired players
        /// are passed over.
        /// </summary>
        public GamePlayerManager MyGamePlayerTargets { get; set; }
 
        /// <summary>
        /// Player being chased. It stays null until a launch picks one and returns to null after
        /// Reset. ClearingBarrel, Hunting, PointAndMove and StartExplosion all dereference it.
        /// </summary>
        public GamePlayerSingularity MyGamePlayerTarget { get; set; }

        /// <summary>
        /// Negative because PointAndMove multiplies it by a unit direction that points from the
        /// target back to the missile, so -5 moves the missile 5 units toward the target per
        /// update. It is replaced by Program.Npc.MaxMissileSpeed once the protected air space is
        /// left, and that value needs the same sign to close in. Reset does not restore it.
        /// </summary>
        public float ForwardSpeed = -5;
        /// <summary>
        /// Updates left in the ClearingBarrel phase. The 120 here is replaced by
        /// MyAlienMissileManager.RearmTime in initPositionVectors and again in Reset.
        /// </summary>
        private int BarrelClearanceTime = 120;
 
        private bool fired = false;
        /// <summary>
        /// Set true at launch, together with JustFired, and set false by Reset.
        /// </summary>
        public bool Fired
        {
            get { return fired; }
            set { fired = value; }
        }

        /// <summary>
        /// Targeting leaves this at the distance to the last live player it measured. Hunting
        /// recomputes it every update, but the ClearingBarrel block only reads the value from the
        /// launch update.
        /// </summary>
        public float DistanceToTarget { get; set; }

        /// <summary>
        /// A live player closer than this while Targeting gets fired upon. It is raised to
        /// Program.Npc.MaxActivationDistance after the protected air space is left, and Reset does
        /// not lower it.
        /// </summary>
        private float firingDistance = 1000;

        /// <summary>
        /// Lowered by one per Arming update, and the switch to Targeting happens only when it hits
        /// exactly zero. A value of 3 gives three Arming updates, with the third making the switch.
        /// </summary>
        public int TimeToRearm { get; set; }
 
        /// <summary>
        /// Read by Update and by all position and rotation getters. Only Arming and Targeting tie
        /// the missile to its NPC's portal.
        /// </summary>
        public MissileState MyMissileState { get; set; }
 
        private bool justFired = false;
        public bool JustFired
        {
            get { return justFired; }
            set { justFired = value; }
        }
 
        // points the missile gives upon destruction
        private int explosionPoints = 100;
        public float FiringDistance
        {
            get { return firingDistance; }
            set { firingDistance = value; }
        }
        /// <summary>
        /// The first StartExplosion call adds this to the target's Score.
        /// </summary>
        public int ExplosionPoints
        {
            get { return explosionPoints; }
            set { explosionPoints = value; }
        }

        // selected offset for cloned alien missile
        public V3LinearPosition PositionOffsetModel { get; set; }
        /// <summary>
        /// Slider values are ints, so setting 20.7 stores 20 and the getter then returns 20.0.
        /// </summary>
        public float xPositionOffset
        {
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        public float yPositionOffset
        {
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { PositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float zPositionOffset
        {
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { PositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        /// <summary>
        /// Each get builds a new vector from the three slider values, and the setter truncates each
        /// component the same way the single-axis setters do.
        /// </summary>
        public Vector3 PositionOffset
        {
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set { xPositionOffset = value.X; yPositionOffset = value.Y; zPositionOffset = value.Z; }
        }

        // in-flight position for cloned alien missile
        public float xInFlightPosition { get; set; }
        public float yInFlightPosition { get; set; }
        public float zInFlightPosition { get; set; }
        /// <summary>
        /// Seeded at launch from the docked position and then advanced by each PointAndMove step.
        /// </summary>
        public Vector3 InFlightPosition
        {
            get { return new Vector3(xInFlightPosition, yInFlightPosition, zInFlightPosition); }
            set { xInFlightPosition = value.X; yInFlightPosition = value.Y; zInFlightPosition = value.Z; }
        }

        // current position for cloned alien missile
        public float xCurrentPosition
        {
            get
            {
                float xp = 0;
                // use portal position and offset if the missile is resting in the portal
                if ((MyMissileState == MissileState.Arming) || (MyMissileState == MissileState.Targeting))
                {
                    // With no NPC the docked coordinate stays 0. For example, an offset of 20 and
                    // a path point X of 300 give 320.
                    if (MyAlienMissileManager.MyNpc != null)
                        xp = xPositionOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.CurrentPosition.X;
                }
                // otherwise resort to flight dynamics
                else
                    xp = xInFlightPosition;
                return xp;
            }
        }
        public float yCurrentPosition
        {
            get
            {
                float yp = 0;
                // use portal position and offset if the missile is resting in the portal
                if ((MyMissileState == MissileState.Arming) || (MyMissileState == MissileState.Targeting))
                {
                    // Same rule as the x getter, using the y offset, which is 40 after
                    // initPositionVectors.
                    if (MyAlienMissileManager.MyNpc != null)
                        yp = yPositionOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.CurrentPosition.Y;
                }
                // otherwise resort to flight dynamics
                else
                    yp = yInFlightPosition;
                return yp;
            }
        }
        public float zCurrentPosition
        {
            get
            {
                float zp = 0;
                // use portal position and offset if the missile is resting in the portal
                if ((MyMissileState == MissileState.Arming) || (MyMissileState == MissileState.Targeting))
                {
                    // Same rule as the x getter, using the z offset, which is 60 after
                    // initPositionVectors.
                    if (MyAlienMissileManager.MyNpc != null)
                        zp = zPositionOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.CurrentPosition.Z;
                }
                // otherwise resort to flight dynamics
                else
                    zp = zInFlightPosition;
                return zp;
            }
        }
        /// <summary>
        /// Each get rebuilds the vector from the three state-dependent getters, so it switches from
        /// the portal position to InFlightPosition the moment the state leaves Targeting.
        /// </summary>
        public Vector3 CurrentPosition
        { get { return new Vector3(xCurrentPosition, yCurrentPosition, zCurrentPosition); } }

        // current rotation for cloned alien missile
        public float xCurrentRotation
        {
            get
            {
                float xR = 0;
                // use portal rotation and offset if missile is resting in the portal
                if ((MyMissileState == MissileState.Arming) || (MyMissileState == MissileState.Targeting))
                {
                    // Outside Arming and Targeting this getter returns 0. Inside them it is the
                    // NPC path point's x rotation plus xRotationOffset.
                    if (MyAlienMissileManager.MyNpc != null)
                        xR = xRotationOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.xCurrentRotation;
                }
                return xR;
            }
        }
        public float yCurrentRotation
        {
            get
            {
                float yR = 0;
                // use portal rotation and offset if missile is resting in the portal
                if ((MyMissileState == MissileState.Arming) || (MyMissileState == MissileState.Targeting))
                {
                    // Same rule as the x rotation getter, using the y axis values.
                    if (MyAlienMissileManager.MyNpc != null)
                        yR = yRotationOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.yCurrentRotation;
                }
                return yR;
            }
        }
        public float zCurrentRotation
        {
            get
            {
                float zR = 0;
                // use portal rotation and offset if missile is resting in the portal
                if ((MyMissileState == MissileState.Arming) || (MyMissileState == MissileState.Targeting))
                {
                    // Same rule as the x rotation getter, using the z axis values.
                    if (MyAlienMissileManager.MyNpc != null)
                        zR = zRotationOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.zCurrentRotation;
                }
                return zR;
            }
        }
        public Vector3 CurrentRotation
        { get { return new Vector3(xCurrentRotation, yCurrentRotation, zCurrentRotation); } }

        // rotation offset for cloned alien missile
        public V3RotaryPosition RotationOffsetModel { get; set; }
        /// <summary>
        /// These pass float values straight to V3RotaryPosition with no int cast, unlike the
        /// position and scale sliders, so radian values such as -1.5708 are passed whole.
        /// </summary>
        public float xRotationOffset
        {
            get { return RotationOffsetModel.xRotation; }
            set { RotationOffsetModel.xRotation = value; }
        }
        public float yRotationOffset
        {
            get { return RotationOffsetModel.yRotation; }
            set { RotationOffsetModel.yRotation = value; }
        }
        public float zRotationOffset
        {
            get { return RotationOffsetModel.zRotation; }
            set { RotationOffsetModel.zRotation = value; }
        }
        public Vector3 RotationOffset
        {
            get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); }
            set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; }
        }

        // scale data for cloned alien missile
        public V3LinearPosition ScaleData { get; set; }
        /// <summary>
        /// Scale goes through the same int sliders, so fractional scales are truncated when set.
        /// </summary>
        public float xScale
        {
            get { return ScaleData.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { ScaleData.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        public float yScale
        {
            get { return ScaleData.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { ScaleData.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float zScale
        {
            get { return ScaleData.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { ScaleData.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public Vector3 ScaleV3
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
        }
        /// <summary>
        /// Both constructors call this last. It needs MyShrapnelManager and MyAlienMissileManager
        /// already assigned, because it adds a shrapnel piece to the first and copies RearmTime
        /// from the second. It also leaves the missile Dormant.
        /// </summary>
        private void initPositionVectors()
        {
            PositionOffsetModel = new V3LinearPosition(Vector3.Zero, "Position Offset");
            // The docked missile sits at (20, 40, 60) from the NPC path point.
            xPositionOffset = 20; yPositionOffset = 40; zPositionOffset = 60;

            RotationOffsetModel = new V3RotaryPosition(Vector3.Zero, "Rotation Offset");
            // Minus 90 degrees converts to about -1.5708 radians; only the z axis is turned.
            zRotationOffset = MathHelper.ToRadians(-90);

            // new Vector3(40) is (40, 40, 40).
            ScaleData = new V3LinearPosition(new Vector3(40), "Scale");

            // initialize shrapnel manager
            ShrapnelConfiguration shrapnelConfig = new ShrapnelConfiguration();
            shrapnelConfig.assetName = "Shrapnel\\F302\\Splosion";
            shrapnelConfig.Manager = MyShrapnelManager;
            shrapnelConfig.Index = 0;
            shrapnelConfig.Scale = new V3LinearPosition(new Vector3(5), "Scale");
            shrapnelConfig.Scalocity = new V3LinearPosition(new Vector3(10), "Scalocity");
            ShrapnelSingularity Shrapnel = new ShrapnelSingularity(shrapnelConfig);
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.2f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.627f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.102f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.282f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.557f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.737f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.000f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 0.51f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.000f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1.000f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.643f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.777f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.502f;
            Shrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;

            // The piece has to be in MyShrapnel for Reset's hiding loop to reach it.
            MyShrapnelManager.MyShrapnel.Add(Shrapnel);

            // Update returns at once for a Dormant missile. No code in this class moves it out of
            // Dormant, so its state must be set to Arming or Targeting from outside.
            MyMissileState = MissileState.Dormant;

            // This overwrites the field's 120 default, which is why the manager must already be
            // assigned.
            BarrelClearanceTime = MyAlienMissileManager.RearmTime;
        }

        /// <summary>
        /// The components are passed in order as the three arguments of the launch sound's Play
        /// call.
        /// </summary>
        Vector3 launchSoundSettings = new Vector3(0.99f, 0, 0);
        /// <summary>
        /// The components are passed in order as the three arguments of the explosion sound's Play
        /// call.
        /// </summary>
        Vector3 explosionSoundSettings = new Vector3(0.3f, 0, 0);

        /// <summary>
        /// Builds a missile without a model. MyEModel and the cuboid, spheroid and path point
        /// managers stay null, so Draw skips them. The shrapnel manager is created before
        /// initPositionVectors because that method adds a piece to it.
        /// </summary>
        public AlienMissileSingularity(AlienMissileManager missileManager)
        {
            MyName = str.NotFound;

            MyAlienMissileManager = missileManager;
            MyShrapnelManager = new ShrapnelManager(this);
            initPositionVectors();
        }

        /// <summary>
        /// Loads the model and names the missile after the asset. The model needs at least two
        /// meshes, because indexes 0 and 1 are colored below.
        /// </summary>
        public AlienMissileSingularity(AlienMissileManager missileManager, string modelAssetName)
        {
            MyAlienMissileManager = missileManager;

            MyEModel = new eModel(this, modelAssetName);
            MyModelAssetName = modelAssetName;
            // The name is the text after the last backslash. For "Models\Missile", begin is 7 and
            // the length is 7, which gives "Missile". With no backslash, LastIndexOf returns -1,
            // begin becomes 0 and the whole asset name is kept.
            int begin = modelAssetName.LastIndexOf("\\") + 1;
            int end = modelAssetName.Length;
            MyName = modelAssetName.Substring(begin, end - begin);

            // give default colors to alien missile
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.101960786f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.101960786f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.18039216f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.1882353f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.36862746f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.21568628f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.31764707f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.31764707f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[0].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/glorious morning");

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.2f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.627451f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.28235295f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.5568628f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.7372549f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.6431373f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.7764706f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[1].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Vue1");

            // The managers are created before initPositionVectors, which needs MyShrapnelManager
            // in place.
            MyCuboidManager = new CuboidManager(this);
            MySpheroidManager = new SpheroidManager(this);
            MyShrapnelManager = new ShrapnelManager(this);

            MyPathPointManager = new PathPointManager(this);

            initPositionVectors();
        }

        /// <summary>
        /// Converts a unit quaternion to three angles in radians using the heading, attitude and
        /// bank formulas, stored in X, Z and Y respectively. For example, a 90 degree turn about Y,
        /// (0, 0.7071, 0, 0.7071), gives X = atan2(1, 0) = π/2 and Z = Y = 0, so X carries the turn
        /// about the up axis.
        /// </summary>
        public Vector3 RotationVectorFromQuaternion(Quaternion dq)
        {
            Vector3 vector;
            vector.X = (float)Math.Atan2(2 * dq.Y * dq.W - 2 * dq.X * dq.Z, 1.0f - 2.0 * Math.Pow(dq.Y, 2) - 2 * Math.Pow(dq.Z, 2));
            vector.Z = (float)Math.Asin(2 * dq.X * dq.Y + 2 * dq.Z * dq.W);
            vector.Y = (float)Math.Atan2(2 * dq.X * dq.W - 2 * dq.Y * dq.Z, 1 - 2 * Math.Pow(dq.X, 2) - 2 * Math.Pow(dq.Z, 2));
            // These tests catch the poles, where Asin reaches ±π/2 and the Atan2 pair breaks down.
            // X then becomes ±2·atan2(X, W) and Y becomes 0. Because they compare floats exactly,
            // they match only when the sum is exactly ±0.5.
            if (dq.X * dq.Y + dq.Z * dq.W == 0.5)
            {
                vector.X = (float)(2 * Math.Atan2(dq.X, dq.W));
                vector.Y = 0;
            }
            if (dq.X * dq.Y + dq.Z * dq.W == -0.5)
            {
                vector.X = (float)(-2 * Math.Atan2(dq.X, dq.W));
                vector.Y = 0;
            }
            return vector;
        }
        /// <summary>
        /// Builds an orientation whose Forward points from the target back to the current position,
        /// with Right and Up made orthogonal through two cross products. The matrix starts all
        /// zeros, so its translation is zero. Equal positions, or a purely vertical direction, hand
        /// Normalize a zero-length vector.
        /// </summary>
        public Matrix RotateTowardsMatrix(Vector3 targetPosition, Vector3 currentPosition)
        {
            Matrix m = new Matrix();
            // For a missile at the origin and a target at (0, 0, 100), Forward is (0, 0, -1).
            m.Forward = Vector3.Normalize(currentPosition - targetPosition);
            m.Right = Vector3.Normalize(Vector3.Cross(m.Forward, Vector3.Up));
            m.Up = Vector3.Normalize(Vector3.Cross(m.Right, m.Forward));

            return m;
        }

        /// <summary>
        /// Aims the missile at the chased player and advances it one step. It needs
        /// MyGamePlayerTarget to be non-null and updates both the rotation offsets and
        /// InFlightPosition.
        /// </summary>
        private void PointAndMove()
        {
            Matrix rotationMatrix;
            Quaternion dq;
            Vector3 dv; // the resulted rotation vector for XNA

            // CurrentPosition is the in-flight position in every state that calls this method.
            rotationMatrix = RotateTowardsMatrix(MyGamePlayerTarget.RunTimePosition, CurrentPosition);
            dq = Quaternion.CreateFromRotationMatrix(rotationMatrix);
            // Quaternion.CreateFromRotationMatrix uses only the rotation part of the matrix. The
            // angles are then remapped below, with a π half-turn added on y, to suit the model's
            // axes.
            dv = RotationVectorFromQuaternion(dq);
            float pi = (float)Math.PI;
            float rotDifferential = 0.2f;
            xRotationOffset = -dv.Y;
            yRotationOffset = +dv.X + pi;
            // The z offset is not recomputed each update; it grows by 0.2 radians per call, so the
            // missile spins a full turn about every 31 updates.
            zRotationOffset += rotDifferential;

            Vector3 referenceVector = Vector3.Forward;
            // Transforming Vector3.Forward by this matrix returns the matrix's Forward, the unit
            // vector from target to missile. Multiplied by -5 it becomes a step toward the target:
            // (0, 0, -1) times -5 is (0, 0, 5) for the example above.
            Vector3 transformedReferenceVector = Vector3.Transform(referenceVector, rotationMatrix);
            Vector3 newPosition = transformedReferenceVector * ForwardSpeed;

            InFlightPosition += newPosition;
        }
        /// <summary>
        /// Switches to Exploding, so the Hunting block does not run on later updates. Only the first
        /// call adds ExplosionPoints to the target's score, so several hits in one update score
        /// once. MyGamePlayerTarget must be non-null.
        /// </summary>
        public void StartExplosion()
        {
            if (MyMissileState == MissileState.Exploding) return;
            MyMissileState = MissileState.Exploding;
            MyShrapnelManager.IsExploding = true;
            // IsExpired is cleared so that the Exploding branch of Update does not jump straight
            // to Expired on a flag left over from an earlier burst.
            MyShrapnelManager.IsExpired = false;
            MyGamePlayerTarget.Score += ExplosionPoints;

            // play alien missile explosion sound effect
            if (Program.Sounds.PlaySoundEffects)
                Program.Sounds.AlienMissileExplosion.Play(explosionSoundSettings.X, explosionSoundSettings.Y, explosionSoundSettings.Z);
        }
        /// <summary>
        /// Readies the missile for reuse: no target, Dormant, flags cleared, the barrel countdown
        /// refilled and the shrapnel hidden. InFlightPosition, TimeToRearm, ForwardSpeed and
        /// FiringDistance keep their values.
        /// </summary>
        public void Reset()
        {
            MyGamePlayerTarget = null;
            MyMissileState = MissileState.Dormant;

            justFired = false;
            fired = false;

            // Restores the full countdown, because ClearingBarrel leaves it at -1.
            BarrelClearanceTime = MyAlienMissileManager.RearmTime;

            // reset shrapnel singularity
            if (MyShrapnelManager != null)
            {
                // Clearing the shrapnel flags and zeroing TimeElapsed lets a later StartExplosion
                // play the shrapnel from the start.
                MyShrapnelManager.IsTesting = false; MyShrapnelManager.IsExpired = false; MyShrapnelManager.IsExploding = false;
                MyShrapnelManager.TimeElapsed = 0;
                for (int j = 0; j < MyShrapnelManager.MyShrapnel.Count; j++)
                {
                    ShrapnelSingularity Shrapnel = MyShrapnelManager.MyShrapnel[j];
                    Shrapnel.IsVisible = false;
                    Shrapnel.IsVisibleAnyways = false;
                }
            }
        }

        /// <summary>
        /// Advances the missile by one step. The state blocks are separate ifs in order (Targeting,
        /// Arming, ClearingBarrel, Hunting, Exploding), so a state entered earlier in the call is
        /// also processed later in the same call. A launch therefore moves the missile once in that
        /// update, and a missile that turns Hunting hunts at once.
        /// </summary>
        public void Update(NpcSingularity myNpc)
        {

            // skip update unless the missile has been dispatched to the outside environment
            if (MyMissileState == MissileState.Dormant)
                return;

            if (MyMissileState == MissileState.Expired)
                return;

            // Targeting and Arming progress only while the owning NPC is alive. Once launched, a
            // missile keeps flying, hunting and exploding even if its NPC is gone.
            if (!myNpc.IsExpired && ! myNpc.IsExploding)
            {
                // render missile while it waits in the portal for a target...
                if (MyMissileState == MissileState.Targeting)
                {
                    // IsVisible is set only here, so a missile shows from its first Targeting
                    // update until it explodes.
                    IsVisible = true;

                    // target a game player in range
                    if (MyGamePlayerTarget == null)
                    {
                        // The loop stops at the first launch, so the first live player in range,
                        // in list order, becomes the target and DistanceToTarget holds its
                        // distance.
                        for (int i = 0; i < MyGamePlayerTargets.MyGamePlayers.Count; i++)
                        {
                            GamePlayerSingularity gamePlayer = MyGamePlayerTargets.MyGamePlayers[i];

                            // skip game players that are exploding or expired
                            if (gamePlayer.IsExpired || gamePlayer.IsExploding)
                                continue;

                            // min distance required to trigger the missile to track the game player...
                            DistanceToTarget = Math.Abs(Vector3.Distance(CurrentPosition, gamePlayer.RunTimePosition));

                            // extend the firing distance and speed once the protected air space has been left...
                            if (Program.Npc.LeftProtectedAirSpace)
                            {
                                // Both values are written back to the fields and stay raised for
                                // all later scans and flights.
                                FiringDistance = Program.Npc.MaxActivationDistance;
                                ForwardSpeed = Program.Npc.MaxMissileSpeed;
                            }

                            if (DistanceToTarget < FiringDistance)
                            {
                                //fires when it gets a clear shot a gameplayer... belongs here, in the firing merchanism.
                                InFlightPosition = CurrentPosition;
                                // The line above copied CurrentPosition into InFlightPosition
                                // while the state was still Targeting, so it captured the docked
                                // portal position. Switching the state first would have made
                                // CurrentPosition return the stale in-flight value.
                                MyMissileState = MissileState.ClearingBarrel;
                                Fired = true;
                                JustFired = true;
                                MyGamePlayerTarget = gamePlayer;

                                // play alien missile launch sound effect
                                if (Program.Sounds.PlaySoundEffects)
                                    Program.Sounds.AlienMissileLaunch.Play(launchSoundSettings.X, launchSoundSettings.Y, launchSoundSettings.Z);
                                // Stopping here keeps the first qualifying player as the target
                                // and DistanceToTarget at that player's distance.
                                break;
                            }
                        }
                    }
                }
                // count down until the missile is rearmed...
                if (MyMissileState == MissileState.Arming)
                {
                    // Because the Targeting block runs earlier in Update, a missile that reaches
                    // Targeting here begins scanning on the next update.
                    TimeToRearm -= 1;
                    if (TimeToRearm == 0)
                        MyMissileState = MissileState.Targeting;
                }
            }
            // point towards game player and move missile out of the barrel until the clearance time runs out...
            if (MyMissileState == MissileState.ClearingBarrel)
            {
                // The countdown runs before the Hunting test. A countdown of 2 goes to 1, then 0,
                // then -1, so the missile spends three ClearingBarrel updates and becomes Hunting
                // on the third.
                BarrelClearanceTime--;
                PointAndMove();
                // DistanceToTarget still holds the launch distance, because this block does not
                // recompute it. A player already that close is blown up, while the missile keeps
                // going without calling StartExplosion.
                if (DistanceToTarget < Program.Npc.ExplosionDistance)
                {
                    MyGamePlayerTarget.IsExploding = true;
                    MyGamePlayerTarget.MyShrapnelManager.IsExploding = true;
                    MyGamePlayerTarget.CollisionOccurred = true;

                    MyGamePlayerTarget.MyMissionFailure = MissionFailureType.DefeatByEnemy;
                }
                if (BarrelClearanceTime < 0)
                    MyMissileState = MissileState.Hunting;
            }

            // hunt the targeted game player...
            if (MyMissileState == MissileState.Hunting && MyGamePlayerTarget != null)
            {
                // The Hunting state also needs a target, and an expired target makes the missile
                // idle in Hunting.
                if (!MyGamePlayerTarget.IsExpired)
                {
                    DistanceToTarget = Math.Abs(Vector3.Distance(CurrentPosition, MyGamePlayerTarget.RunTimePosition));
                    // explode player if within explosion distance__________
                    if (DistanceToTarget < Program.Npc.ExplosionDistance)
                    {
                        // The player is flagged as exploding, and the missile's own StartExplosion
                        // below adds ExplosionPoints to that player's score.
                        MyGamePlayerTarget.IsExploding = true;
                        MyGamePlayerTarget.MyShrapnelManager.IsExploding = true;

                        MyGamePlayerTarget.MyMissionFailure = MissionFailureType.DefeatByEnemy;

                        StartExplosion();
                    }
                    // point towards game player and move missile until it reaches half of the explosion distance...
                    if (DistanceToTarget > 0.5f * Program.Npc.ExplosionDistance)
                    {
                        // The missile keeps moving inside the explosion distance until it is
                        // within half of it. With an ExplosionDistance of 50, a distance of 40
                        // both explodes and moves, while a distance of 20 explodes in place. The
                        // collision checks below still run after an explosion in the same update.
                        PointAndMove();
                    }
                    // check for collisions between missile and game pieces
                    for (int a = 0, pgpCount = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces.Count; a < pgpCount; a++)
                    {
                        // Each collision volume is treated as an axis-aligned box. Using strict
                        // comparisons, the missile point hits only when it lies strictly inside on
                        // all three axes.
                        PersistentGamePieceSingularity persistentGamePiece = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces[a];
                        for (int b = 0, cdvCount = persistentGamePiece.MyCdVolumeManager.MyCdVolumes.Count; b < cdvCount; b++)
                        {
                            CdVolumeSingularity cdVolume = persistentGamePiece.MyCdVolumeManager.MyCdVolumes[b];
                            if (xCurrentPosition > cdVolume.xMin && xCurrentPosition < cdVolume.xMax && yCurrentPosition > cdVolume.yMin && yCurrentPosition < cdVolume.yMax && zCurrentPosition > cdVolume.zMin && zCurrentPosition < cdVolume.zMax)
                            {
                                // Several overlapping volumes can match in one update, and
                                // StartExplosion's state guard lets only the first one take
                                // effect.
                                StartExplosion();
                            }
                        }
                    }
                    // check for collisions between NPCs and missile's spheroid [currently designed to use the first spheroid selected in the manager]
                    for (int npc = 0, npcCount = Program.Scenes.MyScene.MyNpcManager.MyNpcs.Count; npc < npcCount; npc++)
                    {
                        NpcSingularity npcTarget = Program.Scenes.MyScene.MyNpcManager.MyNpcs[npc];

                        // ignore npcs that are exploding or expired...
                        if (npcTarget.IsExploding || npcTarget.IsExpired)
                            continue;

                        // Every live NPC must have at least one spheroid, because only the first
                        // one is tested.
                        SpheroidSingularity spheroidTarget = npcTarget.MySpheroidManager.MySpheroids[0];

                        // ignore npc while the missile is still clearing the barrel...
                        if (BarrelClearanceTime > 0)
                            continue;

                        // The 1.8 magnifier widens the NPC's box, and awareness gives the missile
                        // a box with a half-size of 12.
                        float magnifier = 1.8f;
                        float awareness = 12.00f;
                        // The NPC box has a half-size of radius times 1.8. A radius slider of 20
                        // gives 36, and the missile's 12-unit box then fits inside only if the
                        // missile is within 24 units of the spheroid's center on every axis.
                        float multiplier = spheroidTarget.MyRadiusModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal * magnifier;
                        //set spheroid boundry conditions
                        float mx = spheroidTarget.SelectedPosition.X - multiplier;
                        float Mx = spheroidTarget.SelectedPosition.X + multiplier;
                        float my = spheroidTarget.SelectedPosition.Y - multiplier;
                        float My = spheroidTarget.SelectedPosition.Y + multiplier;
                        float mz = spheroidTarget.SelectedPosition.Z - multiplier;
                        float Mz = spheroidTarget.SelectedPosition.Z + multiplier;
                        float mxTarget = xCurrentPosition - awareness;
                        float MxTarget = xCurrentPosition + awareness;
                        float myTarget = yCurrentPosition - awareness;
                        float MyTarget = yCurrentPosition + awareness;
                        float mzTarget = zCurrentPosition - awareness;
                        float MzTarget = zCurrentPosition + awareness;

                        // explode both the spheroid and the NPC if collision occured
                        if (mxTarget > mx && MxTarget < Mx && myTarget > my && MyTarget < My && mzTarget > mz && MzTarget < Mz && BarrelClearanceTime < 0)
                        {
                            // The whole missile box has to lie inside the NPC box, and the barrel
                            // countdown must be negative. The first NPC hit adds 1000 plus
                            // ExplosionPoints, or 1100 with the default of 100; a second NPC hit
                            // in the same update adds another 1000 but no further ExplosionPoints.
                            npcTarget.IsExploding = true;
                            npcTarget.MyShrapnelManager.IsExploding = true;
                            npcTarget.CollisionOccurred = true;

                            MyGamePlayerTarget.Score += 1000;

                            StartExplosion();
                        }
                    }
                }
            }

            // let the shrapnel play out once the missile has exploded...
            if (MyMissileState == MissileState.Exploding)
            {
                // make the missile disappear...
                IsVisible = false;

                // The state becomes Expired only once the shrapnel manager flags itself expired;
                // until then the shrapnel is updated below each call.
                if (MyShrapnelManager.IsExpired)
                {
                    MyMissileState = MissileState.Expired;
                    return;

                }
                // adjust missile position to the last position generated by the pointandmove method
                InFlightPosition = CurrentPosition;
                // The shrapnel manager advances here only while the missile is Exploding.
                MyShrapnelManager.Update();
            }
        }
        /// <summary>
        /// An expired missile draws nothing, while a hidden one still draws its cuboid, spheroid
        /// and shrapnel managers, which lets the shrapnel show after the model disappears.
        /// </summary>
        public void Draw(Camera camera)
        {
            // ignore missiles that are marked as both exploded and expired...
            if (MyMissileState == MissileState.Expired)
                return;

            // A missile built without a model has a null MyEModel and never draws one.
            if (IsVisible && MyEModel != null)
                MyEModel.Draw(camera);
            if (MyCuboidManager != null)
                MyCuboidManager.Draw(camera);
            if (MySpheroidManager != null)
                MySpheroidManager.Draw(camera);
            if (MyShrapnelManager != null)
                MyShrapnelManager.Draw(camera);
        }

        /// <summary>
        /// This starts false and is set only by Update: true while Targeting and false once
        /// Exploding.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}
