/*
 * Models one player-fired missile. Construction colours a three-mesh model, attaches one collision
 * spheroid and a shrapnel effect, and sets default offset and scale sliders. Fire places the
 * missile at the crosshair plus the position offset and takes a first step. Each Update then moves
 * it along its rotation (re-read from the crosshair for guided missiles, fixed at launch for
 * straight ones), ages it, and tests its spheroid's box against scenery volumes, the play-area
 * limits and every NPC's spheroid and cuboids; any hit or running out of life goes through
 * StartExplosion. After that, Update only advances the shrapnel manager until it reports expiry,
 * and Draw shows the model while flying and the shrapnel while exploding.
 */
#region using statements

using System;

using Microsoft.Xna.Framework;

using Outpost_Defender.Materials;

using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Npc;
using Outpost_Defender.Sliders;

using Outpost_Defender.Game;

#endregion

namespace Outpost_Defender.Game_Player
{
    /// <summary>
    /// The private flags are all false after construction. Fire sets InFlight, StartExplosion sets
    /// IsExploding, and Update copies expiry from the shrapnel manager. Update and Draw read those
    /// three flags to pick which phase runs.
    /// </summary>
    public class HumanMissile
    {
        private bool isVisible;
        private bool isFiring;

        private bool canFire;
        private bool inFlight;

        private bool isExpired;
        private bool isExploding;
        
        /// <summary>
        /// Set only by the constructor that takes a GamePlayerSingularity; the manager-only
        /// constructor leaves it null.
        /// </summary>
        public OutpostDefender MyArialGuardian { get; set; }
        
        /// <summary>
        /// Both managers are created by each constructor with this missile as their owner.
        /// MySpheroidManager holds the single spheroid whose box Update tests and Draw shows.
        /// </summary>
        public Outpost_Defender.Collision_Detection.CuboidManager MyCuboidManager { get; set; }
        public Outpost_Defender.Collision_Detection.SpheroidManager MySpheroidManager { get; set; }

        /// <summary>
        /// Created in each constructor before initPositionVectors, which adds the one shrapnel
        /// piece. StartExplosion drives its IsExploding and IsExpired flags, and Update reads its
        /// expiry back.
        /// </summary>
        public Outpost_Defender.Collision_Detection.ShrapnelManager MyShrapnelManager { get; set; }
        
        /// <summary>
        /// Fire and updatePosition reach the crosshair through this manager's MyGamePlayer, and
        /// Update adds score to that same player.
        /// </summary>
        public HumanMissileManager MyHumanMissileManager { get; set; }
        
        /// <summary>
        /// Built from the asset name in each constructor. The colour setup indexes MyMeshes[0]
        /// through [2], so the loaded model needs at least three meshes.
        /// </summary>
        public eModel MyEModel { get; set; }

        public string MyModelAssetName { get; set; }
        /// <summary>
        /// Holds the last path segment of MyModelAssetName, cut out in the constructors.
        /// </summary>
        public string MyName { get; set; }

        /// <summary>
        /// Holds the type passed to Fire. updatePosition moves the missile only when this equals
        /// Program.GamePlayer.GuidedMissile or StraightFireMissile; any other value leaves it in
        /// place.
        /// </summary>
        public int MyMissileType { get; set; }

        /// <summary>
        /// Slider-backed offset added to the crosshair position when firing. It is null until
        /// initPositionVectors runs, so the x, y and z offset accessors throw if used before the
        /// constructor finishes.
        /// </summary>
        public V3LinearPosition PositionOffsetModel { get; set; }
        public float xPositionOffset
        {
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            // The cast truncates toward zero, so setting -20.7 stores -20. Values written through
            // PositionOffsetV3 lose their fractions the same way.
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
        public Vector3 PositionOffsetV3
        {
            // Each read builds a fresh Vector3 from the three sliders, so changing the returned
            // struct does not change the offset; assign a whole vector to write one back.
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set { xPositionOffset = value.X; yPositionOffset = value.Y; zPositionOffset = value.Z; }
        }
        
        /// <summary>
        /// These setters add no int cast, so rotation offsets keep their fractional radians, unlike
        /// the linear position and scale sliders.
        /// </summary>
        public V3RotaryPosition RotationOffsetModel { get; set; }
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
        public Vector3 RotationOffsetV3
        {
            get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); }
            set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; }
        }

        /// <summary>
        /// initPositionVectors fills this with 160 on each axis; the ScaleV3 getter then reads
        /// (160, 160, 160).
        /// </summary>
        public V3LinearPosition ScaleData { get; set; }
        /// <summary>
        /// The scale setters truncate to int like the position offsets do, so a scale of 159.9 is
        /// stored as 159.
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

        public bool IsVisible { get { return isVisible; } set { isVisible = value; } }
        public bool IsFiring { get { return isFiring; } set { isFiring = value; } }

        /// <summary>
        /// Must run after MyShrapnelManager exists, because the shrapnel configuration stores that
        /// manager and the last line adds to its MyShrapnel list. Both constructors call it as
        /// their final step, after creating the manager.
        /// </summary>
        private void initPositionVectors()
        {
            // Defaults are a position offset of (0, -20, 20), a Y rotation offset of -90 degrees
            // converted to radians, and a scale of 160 on each axis.
            PositionOffsetModel = new V3LinearPosition(new Vector3(0, -20, 20), "Position Offset");
            RotationOffsetModel = new V3RotaryPosition(new Vector3(0, MathHelper.ToRadians(-90), 0), "Rotation Offset");
            ScaleData = new V3LinearPosition(new Vector3(160), "Scale");

            // Create the ShrapnelSingularity instance
            ShrapnelConfiguration shrapnelConfig = new ShrapnelConfiguration();
            shrapnelConfig.assetName = "Shrapnel\\F302\\Splosion";
            shrapnelConfig.Manager = MyShrapnelManager;
            shrapnelConfig.Index = 0;
            shrapnelConfig.Scale = new V3LinearPosition(new Vector3(5), "Scale");
            shrapnelConfig.Scalocity = new V3LinearPosition(new Vector3(10), "Scalocity");

            // The configuration carries the manager, index, asset path and the Scale and Scalocity
            // sliders into the new piece; its colours are set on the built model afterwards.
            ShrapnelSingularity shrapnel1 = new ShrapnelSingularity(shrapnelConfig);

            // Colours are written on mesh 0 of the shrapnel model after construction, so
            // ShrapnelSingularity must have loaded at least one mesh by the time its constructor
            // returns.
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.341f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.169f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.769f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.102f;

            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.576f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.341f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.725f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 0.51f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1.0f;

            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.918f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.8f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.655f;
            shrapnel1.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;

            MyShrapnelManager.MyShrapnel.Add(shrapnel1);
        }
        
        /// <summary>
        /// This field initializer runs before either constructor body, so the gain is read once per
        /// missile at construction. With a gain of 2, each updatePosition step moves 3.6 units, and
        /// later gain changes do not reach missiles already built.
        /// </summary>
        public float ForwardSpeed = 1.8f * Program.GamePlayer.ForwardSpeedGain;

        /// <summary>
        /// X, Y and Z are the volume, pitch and pan that Play takes for the launch sound.
        /// </summary>
        private Vector3 launchSoundSettings = new Vector3(0.7f, 0.0f, 0.0f);
        /// <summary>
        /// Measured in in-flight Update calls, not in time. Because age starts at 0 and the
        /// post-increment test first passes when age was 751, the explosion starts on the 752nd
        /// in-flight Update.
        /// </summary>
        private int lifeTime = 750;

        /// <summary>
        /// The volume, pitch and pan that Play takes for the explosion sound, as X, Y and Z.
        /// </summary>
        public Vector3 ExplosionSoundSettings = new Vector3(0.3f, 0.5f, 0.0f);

        /// <summary>
        /// This overload takes the game player's missile manager, through which Fire and Update
        /// read MyGamePlayer.
        /// </summary>
        public HumanMissile(GamePlayerSingularity gamePlayer, OutpostDefender arialGuardian, string modelAssetName)
        {
            // Stores whatever gamePlayer.MyHumanMissileManager holds right now, so that property
            // must already be set for Fire and Update to reach the crosshair later.
            MyHumanMissileManager = gamePlayer.MyHumanMissileManager;
            MyArialGuardian = arialGuardian;
            // The model is built before any colour is set, since every line below indexes its
            // MyMeshes list.
            MyEModel = new eModel(this, modelAssetName);

            MyModelAssetName = modelAssetName;
            // For "Models\\Missile", the last backslash is at index 6, so start is 7 and MyName
            // becomes "Missile". With no backslash, LastIndexOf gives -1, start is 0 and the whole
            // name is kept.
            int start = modelAssetName.LastIndexOf("\\") + 1;
            int end = modelAssetName.Length;
            MyName = modelAssetName.Substring(start, end - start);

            // Mesh 0 gets ambient, diffuse, specular and reflective colours plus its own
            // reflection source; meshes 1 and 2 repeat the pattern with their own values and
            // sources.
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.101960786f;

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            // Each mesh gets a separate ReflectionSource object built from an asset path, and the
            // three meshes use three different paths.
            MyEModel.MyMeshes[0].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Fractal Terrain");

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1.0f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.07058824f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.4862745f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5529412f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[1].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Space");

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.101960786f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.101960786f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[2].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Vue1");

            // The managers are made with this missile as owner after the model exists;
            // MyShrapnelManager has to exist before initPositionVectors runs at the end.
            MyCuboidManager = new CuboidManager(this);
            MySpheroidManager = new SpheroidManager(this);

            MyShrapnelManager = new ShrapnelManager(this);

            // This single spheroid at index 0 is the one Update reads as MySpheroids[0] for every
            // collision test, so removing or reordering it changes which volume is tested.
            SpheroidSingularity spheroidSingularity = new SpheroidSingularity(MySpheroidManager, 0);
            spheroidSingularity.IsVisible = true;
            // Update later reads this radius model's x-axis SliderVal as the missile's radius; the
            // other constructor assigns ScaleV3 = new Vector3(5) here instead of calling
            // SetScaleV3(5).
            spheroidSingularity.MyRadiusModel.SetScaleV3(5);
            MySpheroidManager.MySpheroids.Add(spheroidSingularity);
            MySpheroidManager.IsVisible = true;

            // Runs last because it needs MyShrapnelManager from above. Until it returns, the
            // offset and scale properties have no backing model.
            initPositionVectors();
        }
        
        /// <summary>
        /// This overload is given MyHumanMissileManager, which Fire and updatePosition depend on.
        /// </summary>
        public HumanMissile(HumanMissileManager manager, string modelAssetName)
        {
            // Same setup as the other constructor, except that MyArialGuardian is not set and the
            // spheroid radius is assigned through ScaleV3.
            MyHumanMissileManager = manager;
            MyEModel = new eModel(this, modelAssetName);

            MyModelAssetName = modelAssetName;
            int start = modelAssetName.LastIndexOf("\\") + 1;
            int end = modelAssetName.Length;
            MyName = modelAssetName.Substring(start, end - start);

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.101960786f;

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1.0f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5019608f;
            MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[0].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Fractal Terrain");

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1.0f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.07058824f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.4862745f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5529412f;
            MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[1].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Space");

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.101960786f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.101960786f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.101960786f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 1.0f;
            MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5019608f;

            MyEModel.MyMeshes[2].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Vue1");

            MyCuboidManager = new CuboidManager(this);
            MySpheroidManager = new SpheroidManager(this);

            MyShrapnelManager = new ShrapnelManager(this);

            SpheroidSingularity spheroidSingularity = new SpheroidSingularity(MySpheroidManager, 0);
            spheroidSingularity.IsVisible = true;
            spheroidSingularity.MyRadiusModel.ScaleV3 = new Vector3(5);
            MySpheroidManager.MySpheroids.Add(spheroidSingularity);
            MySpheroidManager.IsVisible = true;

            initPositionVectors();
        }
        
        /// <summary>
        /// Converts a quaternion (X, Y, Z, W) into three angles in radians. The identity (0, 0, 0,
        /// 1) gives all zeros. A pure turn of θ about the Y axis, (0, sin θ/2, 0, cos θ/2), gives
        /// euler.X = atan2(sin θ, cos θ) = θ, with Y and Z at 0.
        /// </summary>
        public Vector3 RotationVectorFromQuaternion(Quaternion dq)
        {
            // Every component is then filled by one of the general formulas, so none is left at
            // this starting zero.
            Vector3 euler = Vector3.Zero;
            //roll (x-axis rotation)
            euler.X = (float)System.Math.Atan2(2f * dq.Y * dq.W - 2f * dq.X * dq.Z, 1 - 2 * System.Math.Pow(dq.Y, 2) - 2 * System.Math.Pow(dq.Z, 2));

            //pitch (z-axis rotation)
            euler.Z = (float)System.Math.Asin(2f * dq.X * dq.Y + 2f * dq.Z * dq.W);

            //yaw (y-axis rotation)
            euler.Y = (float)System.Math.Atan2(2f * dq.X * dq.W - 2f * dq.Y * dq.Z, 1 - 2 * System.Math.Pow(dq.X, 2) - 2 * System.Math.Pow(dq.Z, 2));

            // Asin receives 2(XY + ZW), so these tests match when that argument is exactly ±1 and
            // Z is ±π/2. The comparisons are exact, so a value slightly off 0.5 keeps the general
            // formulas.
            if (dq.X * dq.Y + dq.Z * dq.W == 0.5) //North pole singularity
            {
                // At the north pole, X is replaced by 2·atan2(X, W) and Y is zeroed; the
                // south-pole case below uses the negated angle.
                euler.X = (float)(2 * System.Math.Atan2(dq.X, dq.W));
                euler.Y = 0;
            }

            if (dq.X * dq.Y + dq.Z * dq.W == -0.5) //South pole singularity
            {
                euler.X = (float)(-2 * System.Math.Atan2(dq.X, dq.W));
                euler.Y = 0;
            }

            return euler;
        }

        /// <summary>
        /// Builds an orientation-only matrix whose Forward points from targetPosition toward
        /// currentPosition. Right comes from crossing that with world Up, and Up from crossing
        /// Right with Forward, so the three axes are unit length and mutually perpendicular. If the
        /// positions coincide or the direction lies along world Up, a zero vector reaches
        /// Normalize.
        /// </summary>
        public Matrix RotateTowardsMatrix(Vector3 targetPosition, Vector3 currentPosition)
        {
            // new Matrix() is all zeros, so the translation row stays zero and the result carries
            // no position.
            Matrix returnMatrix = new Matrix();
            returnMatrix.Forward = Vector3.Normalize(currentPosition - targetPosition);
            // Example: current (0, 0, 10) and target (0, 0, 0) give Forward (0, 0, 1), Right (-1,
            // 0, 0) and Up (0, 1, 0).
            returnMatrix.Right = Vector3.Normalize(Vector3.Cross(returnMatrix.Forward, Vector3.Up));
            returnMatrix.Up = Vector3.Normalize(Vector3.Cross(returnMatrix.Right, returnMatrix.Forward));
            return returnMatrix;
        }

        /// <summary>
        /// The missile's world position while flying; it is zero until Fire sets it from the
        /// crosshair.
        /// </summary>
        public float xInFlightPosition { get; set; }
        public float yInFlightPosition { get; set; }
        public float zInFlightPosition { get; set; }
        public Vector3 InFlightPosition
        {
            get { return new Vector3(xInFlightPosition, yInFlightPosition, zInFlightPosition); }
            set { xInFlightPosition = value.X; yInFlightPosition = value.Y; zInFlightPosition = value.Z; }
        }

        /// <summary>
        /// updatePosition feeds these angles to CreateFromYawPitchRoll as yaw = Y, pitch = X and
        /// roll = Z.
        /// </summary>
        public float xInFlightRotation { get; set; }
        public float yInFlightRotation { get; set; }
        public float zInFlightRotation { get; set; }
        public Vector3 InFlightRotation
        {
            get { return new Vector3(xInFlightRotation, yInFlightRotation, zInFlightRotation); }
            set { xInFlightRotation = value.X; yInFlightRotation = value.Y; zInFlightRotation = value.Z; }
        }

        public bool CanFire { get { return canFire; } set { canFire = value; } }
        public bool InFlight { get { return inFlight; } set { inFlight = value; } }

        public bool IsExpired { get { return isExpired; } set { isExpired = value; } }
        public bool IsExploding { get { return isExploding; } set { isExploding = value; } }

        /// <summary>
        /// Counts in-flight Update calls before the explosion begins; this class only ever
        /// increments it.
        /// </summary>
        private int age = 0;

        /// <summary>
        /// Moves InFlightPosition one step of length ForwardSpeed along the rotated forward axis.
        /// At a ForwardSpeed of 1.8, a zero rotation turns Vector3.Forward (0, 0, -1) into a step
        /// of (0, 0, -1.8), and a yaw of π/2 turns it into (-1.8, 0, 0).
        /// </summary>
        private void updatePosition()
        {
            // Guided missiles copy SelectedRotation on every step, so turning the crosshair steers
            // a missile already in flight.
            if(MyMissileType == Program.GamePlayer.GuidedMissile)
            {
                // A. Update the rotation using the MyCrossHair.SelectedRotation
                InFlightRotation = MyHumanMissileManager.MyGamePlayer.MyCrossHair.SelectedRotation;
                
                // B. Calculate the nextPosition by a transformation on the existing location using the new rotation
                Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(InFlightRotation.Y, InFlightRotation.X, InFlightRotation.Z);
                // The rotation matrix has no scale, so deltaPosition is unit length before it is
                // multiplied by the speed.
                Vector3 deltaPosition = Vector3.Transform(Vector3.Forward, rotationMatrix);
                deltaPosition *= ForwardSpeed;
                InFlightPosition += deltaPosition;

                // NOTE: This missile type is Guided.
            }

            // Straight missiles keep the rotation that Fire copied, so later crosshair moves do
            // not steer them.
            if(MyMissileType == Program.GamePlayer.StraightFireMissile)
            {
                // A. Rotation is set when fired to SelectedRotation.
                // B. Calculate the nextPosition by a transformation on the existing location using the same rotation
                Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(InFlightRotation.Y, InFlightRotation.X, InFlightRotation.Z);
                Vector3 deltaPosition = Vector3.Transform(Vector3.Forward, rotationMatrix);
                deltaPosition *= ForwardSpeed;
                InFlightPosition += deltaPosition;

                // NOTE: This missile type is Straight Shooter.
            }
        }

        /// <summary>
        /// The type and, for straight shots, the rotation are stored before the closing
        /// updatePosition call. That call takes the first step, so on the firing frame the missile
        /// already sits one ForwardSpeed step past the crosshair position plus offset.
        /// </summary>
        public void Fire(int missileType)
        {
            MyMissileType = missileType;

            // Neither flag is checked first, so calling Fire on a missile that is already flying
            // restarts it from the crosshair.
            CanFire = false;
            InFlight = true;

            // A crosshair at (100, 50, 0) with the default offset (0, -20, 20) starts the missile
            // at (100, 30, 20) before its first step.
            InFlightPosition = MyHumanMissileManager.MyGamePlayer.MyCrossHair.CrossHairPosition + PositionOffsetV3;
            
            // Play takes volume, pitch and pan. The launch sound is skipped when sound effects are
            // off, and the missile fires the same either way.
            if (Program.Sounds.PlaySoundEffects)
            {
                Program.Sounds.HumanMissileLaunch.Play(launchSoundSettings.X, launchSoundSettings.Y, launchSoundSettings.Z);
            }

            // Guided missiles skip this copy because updatePosition reads SelectedRotation itself
            // on every step, including the call at the end of Fire.
            if (missileType == Program.GamePlayer.StraightFireMissile)
            {
                InFlightRotation = MyHumanMissileManager.MyGamePlayer.MyCrossHair.SelectedRotation;
            }

            updatePosition();
        }

        /// <summary>
        /// This can be called several times in a single Update, by lifetime, bounds, scenery and
        /// enemy checks. Only the first call starts the explosion and plays its sound.
        /// </summary>
        public void StartExplosion()
        {
            if (IsExploding) return;
            IsExploding = true;
            MyShrapnelManager.IsExploding = true;

            if (Program.Sounds.PlaySoundEffects)
            {
                Program.Sounds.HumanMissileExplosion.Play(ExplosionSoundSettings.X, ExplosionSoundSettings.Y, ExplosionSoundSettings.Z);    
            }
            

            // Both expiry flags are cleared, so the explosion phase runs until MyShrapnelManager
            // reports expiry in a later Update.
            IsExpired = false;
            MyShrapnelManager.IsExpired = false;
        }

        /// <summary>
        /// Each call does one of three things: nothing once expired; only shrapnel work while
        /// exploding; otherwise, if the missile is in flight, ageing, moving and collision tests.
        /// </summary>
        public void Update()
        {
            if (!IsExpired)
            {
                if (IsExploding)
                {
                    MyShrapnelManager.Update();
                    // Writes the backing field directly, so the missile expires exactly when the
                    // shrapnel manager does; from then on both Update and Draw do nothing.
                    isExpired = MyShrapnelManager.IsExpired;
                }
                else
                {
                    // A missile that has not been fired skips movement and every collision test.
                    if (InFlight)
                    {
                        // age advances only here, so time before Fire or during the explosion does
                        // not count toward lifeTime.
                        if (age++ > lifeTime)
                        {
                            StartExplosion();
                        }

                        // No early return follows StartExplosion, so this move and every collision
                        // test below still run in the call that starts the explosion.
                        updatePosition();

                        // Collision Detection goes here
                        int pgpsCount = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces.Count;

                        // NOTE: As there is only one spheroid on the missile..
                        SpheroidSingularity spheroidSingularity = MySpheroidManager.MySpheroids[0];
                        // The half-width of the test box is twice the radius model's x-axis
                        // SliderVal. A value of 5 gives a box from 10 below to 10 above the
                        // spheroid's SelectedPosition on each axis; the x slider alone sets all
                        // three axes.
                        float spheroidRadius = spheroidSingularity.MyRadiusModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal * 2;
                        float spheroidXMin = spheroidSingularity.SelectedPosition.X - spheroidRadius;
                        float spheroidXMax = spheroidSingularity.SelectedPosition.X + spheroidRadius;

                        float spheroidYMin = spheroidSingularity.SelectedPosition.Y - spheroidRadius;
                        float spheroidYMax = spheroidSingularity.SelectedPosition.Y + spheroidRadius;

                        float spheroidZMin = spheroidSingularity.SelectedPosition.Z - spheroidRadius;
                        float spheroidZMax = spheroidSingularity.SelectedPosition.Z + spheroidRadius;

                        // The count is read once before the loop. Every volume of every persistent
                        // piece is tested, and a hit does not stop the loops.
                        for (int i = 0; i < pgpsCount; i++)
                        {
                            PersistentGamePieceSingularity persistentGamePiece = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces[i];

                            // Volumes come from each piece's MyCdVolumeManager; a piece with none
                            // is passed over.
                            int boundsCount = persistentGamePiece.MyCdVolumeManager.MyCdVolumes.Count;

                            for (int j = 0; j < boundsCount; j++)
                            {
                                CdVolumeSingularity bound = persistentGamePiece.MyCdVolumeManager.MyCdVolumes[j];
                                // The missile box has to overlap the bound on every axis, so a
                                // volume thinner than the missile still stops it.
                                if (spheroidXMax > bound.xMin && spheroidXMin < bound.xMax)
                                {
                                    if(spheroidYMax > bound.yMin && spheroidYMin < bound.yMax)
                                    {
                                        if (spheroidZMax > bound.zMin && spheroidZMin < bound.zMax)
                                        {
                                            // Several overlapping volumes may call this in one
                                            // update; only the first call has an effect.
                                            StartExplosion();
                                        }
                                    }
                                }
                            }
                        }

                        // On X and Z, the box must stay inside the player limits, and the strict
                        // tests allow touching an edge. With an xMax of 1000, a box edge at 1000.5
                        // explodes the missile, while one at 1000 does not.
                        if (spheroidXMin < Program.GamePlayer.xMin ||
                            spheroidXMax > Program.GamePlayer.xMax)
                        {
                            StartExplosion();
                        }

                        // On Y, the floor is Program.GroundCollisionHeight rather than a
                        // GamePlayer minimum, and the ceiling is GamePlayer.yMax.
                        if (spheroidYMin < Program.GroundCollisionHeight ||
                            spheroidYMax < Program.GroundCollisionHeight ||                
                            spheroidYMax > Program.GamePlayer.yMax)
                        {
                            StartExplosion();
                        }

                        if (spheroidZMin < Program.GamePlayer.zMin ||
                            spheroidZMax > Program.GamePlayer.zMax)
                        {
                            StartExplosion();
                        }

                        // Every NPC is checked in turn, and a hit does not end the loop, so one
                        // missile update can explode and score several NPCs it overlaps.
                        NpcManager npcManager = Program.Scenes.MyScene.MyNpcManager;
                        // NPC boxes use 1.85 times their radius slider, where the missile uses 2.
                        // An NPC slider of 10 gives a half-width of 18.5.
                        float collisionScale = 1.85f;

                        int npcCount = npcManager.MyNpcs.Count;
                        for (int i = 0; i < npcCount; i++)
                        {
                            NpcSingularity npcSingularity = npcManager.MyNpcs[i];
                            
                            // Index 0 is read without a count check, so each NPC needs at least
                            // one spheroid.
                            SpheroidSingularity npcSpheroidSingularity = npcSingularity.MySpheroidManager.MySpheroids[0];

                            float npcRadius = npcSpheroidSingularity.MyRadiusModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal * collisionScale;
                            float npcXMin = npcSpheroidSingularity.SelectedPosition.X - npcRadius;
                            float npcXMax = npcSpheroidSingularity.SelectedPosition.X + npcRadius;

                            float npcYMin = npcSpheroidSingularity.SelectedPosition.Y - npcRadius;
                            float npcYMax = npcSpheroidSingularity.SelectedPosition.Y + npcRadius;

                            float npcZMin = npcSpheroidSingularity.SelectedPosition.Z - npcRadius;
                            float npcZMax = npcSpheroidSingularity.SelectedPosition.Z + npcRadius;

                            // The comparisons are strict, so boxes that only share a face do not
                            // count: a missile max X of 10 against an NPC min X of 10 is a miss.
                            if (spheroidXMax > npcXMin && spheroidXMin < npcXMax)
                            {
                                if(spheroidYMax > npcYMin && spheroidYMin < npcYMax)
                                {
                                    if(spheroidZMax > npcZMin && spheroidZMin < npcZMax)
                                    {
                                        // The NPC is told to explode first, then this missile;
                                        // both are called on every overlapping check.
                                        npcSingularity.StartExplosion();
                                        this.StartExplosion();
                                        // PointsGranted limits the reward to 500 per NPC, even
                                        // when its sphere and several cuboids all overlap in the
                                        // same update.
                                        if (!npcSingularity.PointsGranted)
                                        {
                                            npcSingularity.PointsGranted = true;
                                            // Score belongs to the player reached through
                                            // MyHumanMissileManager, the same object that supplies
                                            // the crosshair.
                                            MyHumanMissileManager.MyGamePlayer.Score += 500.0f;
                                        }

                                    }
                                }
                            }

                            // After the sphere test, each of the NPC's cuboids is tested as well,
                            // whether or not the sphere already hit.
                            int cuboidCount = npcSingularity.MyCuboidManager.MyCuboids.Count;

                            for (int j = 0; j < cuboidCount; j++)
                            {
                                Cuboid cuboid = npcSingularity.MyCuboidManager.MyCuboids[j];

                                // The bounds are reset for each cuboid, so each one is tested on
                                // its own box.
                                npcXMin = float.PositiveInfinity;
                                npcXMax = float.NegativeInfinity;

                                npcYMin = float.PositiveInfinity;
                                npcYMax = float.NegativeInfinity;

                                npcZMin = float.PositiveInfinity;
                                npcZMax = float.NegativeInfinity;

                                // Locations are read only after RefreshFaces, so whatever it
                                // updates on the cuboid is in place before the corners are
                                // scanned.
                                cuboid.RefreshFaces();

                                // Builds the axis-aligned box around the corners: corners with X
                                // values of -3 and 4 give an npcXMin of -3 and an npcXMax of 4.
                                // With no corners, the minimums stay at +∞ and the maximums at −∞,
                                // so no overlap test can pass.
                                for (int k = 0; k < Cuboid.NumberCorners; k++)
                                {
                                    if (npcXMin > cuboid.Locations[k].X)
                                    {
                                        npcXMin = cuboid.Locations[k].X;
                                    }
                                    if (npcXMax < cuboid.Locations[k].X)
                                    {
                                        npcXMax = cuboid.Locations[k].X;
                                    }

                                    if (npcYMin > cuboid.Locations[k].Y)
                                    {
                                        npcYMin = cuboid.Locations[k].Y;
                                    }
                                    if (npcYMax < cuboid.Locations[k].Y)
                                    {
                                        npcYMax = cuboid.Locations[k].Y;
                                    }

                                    if (npcZMin > cuboid.Locations[k].Z)
                                    {
                                        npcZMin = cuboid.Locations[k].Z;
                                    }
                                    if (npcZMax < cuboid.Locations[k].Z)
                                    {
                                        npcZMax = cuboid.Locations[k].Z;
                                    }
                                }

                                // Like the sphere test above, this requires overlap of the missile
                                // box with the enemy box.
                                if (spheroidXMax > npcXMin && spheroidXMin < npcXMax)
                                {
                                    if (spheroidYMax > npcYMin && spheroidYMin < npcYMax)
                                    {
                                        if (spheroidZMax > npcZMin && spheroidZMin < npcZMax)
                                        {
                                            // Uses the same explode-and-score steps as a sphere
                                            // hit, and the shared PointsGranted flag keeps the
                                            // total at 500 for this NPC.
                                            npcSingularity.StartExplosion();
                                            this.StartExplosion();
                                            if (!npcSingularity.PointsGranted)
                                            {
                                                npcSingularity.PointsGranted = true;
                                                MyHumanMissileManager.MyGamePlayer.Score += 500.0f;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is drawn before Fire or once the missile has expired. The model and its spheroid
        /// show only between Fire and the start of the explosion, and the shrapnel replaces them
        /// from then on.
        /// </summary>
        public void Draw(Camera camera)
        {
            if (!IsExpired)
            {
                if (!IsExploding && InFlight)
                {
                    MyEModel.Draw(camera);
                    MySpheroidManager.Draw(camera);
                }

                if (IsExploding)
                {
                    MyShrapnelManager.Draw(camera);
                }
            }
        }
    }
}
