/*
 * Drives the player's craft each frame. It reads the gamepad, turns right-stick input into
 * rotation, moves the craft while it is alive, and then tests it for failure: cuboids against the
 * ground height, the level bounds and nearby persistent game piece cuboids, and spheroids against
 * those pieces' collision volumes. Any hit sets collisionOccurred, starts the MyShrapnelManager
 * explosion and records a MissionFailureType. Afterwards it updates missiles and shrapnel and
 * converts accumulated alien missile score into points. The nested CrossHair draws a marker fixed
 * in the craft's frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Materials;
using Outpost_Defender.Menus;
using Outpost_Defender.Sliders;
using System.Collections.Generic;
using System;

namespace Outpost_Defender.Game_Player
{
    public class GamePlayerSingularity
    {
        /// <summary>
        /// Builds a new Vector3 from the three float properties on each read, and a set writes all
        /// three, so the two forms always agree.
        /// </summary>
        public Vector3 RunTimePosition { get { return new Vector3(xPosition, yPosition, zPosition); } set { xPosition = value.X; yPosition = value.Y; zPosition = value.Z; } }

        public V3LinearPosition PositionData { get; set; }
        public float xPosition { get; set; }
        public float yPosition { get; set; }
        public float zPosition { get; set; }

        public Vector3 RunTimeRotation { get { return new Vector3(xRotation, yRotation, zRotation); } set { xRotation = value.X; yRotation = value.Y; zRotation = value.Z; } }

        public float xRotation { get; set; }
        public float yRotation { get; set; }
        public float zRotation { get; set; }

        public GamePlayerManager MyGamePlayerManager { get; set; }
        public string MyName { get; set; }
        public eModel MyModel { get; set; }
        public V3RotaryPosition RotationData { get; set; }
        public V3LinearPosition ScaleData { get; set; }
        public CuboidManager MyCuboidManager { get; set; }
        public SpheroidManager MySpheroidManager { get; set; }
        public ShrapnelManager MyShrapnelManager { get; set; }
        public HumanMissileManager MyHumanMissileManager { get; set; }
        public CrossHair MyCrossHair { get; set; }
        public List<HumanMissile> MyHumanMissiles { get; set; }
        public long DiagnosticsTime = 0;
        public bool StopWatchEnabled = true;
        public float MyFuelLevel { get; set; }
        public MissionFailureType MyMissionFailure { get; set; }

        /// <summary>
        /// These flags are forwarded to MyShrapnelManager, so they need that manager to exist, and
        /// IsExpired becomes true when that manager's Update ends the explosion rather than
        /// anywhere in this class.
        /// </summary>
        public bool IsExploding { get { return MyShrapnelManager.IsExploding; } set { MyShrapnelManager.IsExploding = value; } }
        public bool IsExpired { get { return MyShrapnelManager.IsExpired; } set { MyShrapnelManager.IsExpired = value; } }

        private bool playingSadSong = false;
        public bool PlayingSadSong { get { return playingSadSong; } set { playingSadSong = value; } }

        private bool collisionOccurred = false;
        public bool CollisionOccurred { get { return collisionOccurred; } set { collisionOccurred = value; } }

        /// <summary>
        /// Restores the craft from the initial values in Program.GamePlayer for a new attempt,
        /// rebuilds the missile list and clears the shrapnel and cuboid managers. It needs
        /// ScaleData and the managers built by the constructor.
        /// </summary>
        public void Reset()
        {
            RunTimePosition = Program.GamePlayer.InitialPosition;
            RunTimeRotation = Program.GamePlayer.InitialRotation;
            ScaleData.ScaleV3 = Program.GamePlayer.InitialScale;
            IsExpired = false;
            IsExploding = false;
            playingSadSong = false;
            score = 0;
            SubScore = 0;
            collisionOccurred = false;
            MyFuelLevel = Program.GamePlayer.InitialFuelLevel;
            MyMissionFailure = MissionFailureType.None;
            MyHumanMissileManager.ResetMissiles();
            MyShrapnelManager.Reset();
            MyCuboidManager.Reset();
        }

        private void init()
        {
            MyCrossHair = new CrossHair(this);
            score = 0;
            SubScore = 0;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so each instance copies these gains
        /// from Program.GamePlayer once and later changes there are not picked up.
        /// </summary>
        private float forwardSpeedGain = Program.GamePlayer.ForwardSpeedGain;
        private float sideSpeedGain = Program.GamePlayer.SideSpeedGain;
        private float upDownSpeedGain = Program.GamePlayer.UpDownSpeedGain;
        private float leftRightSpeedGain = Program.GamePlayer.LeftRightSpeedGain;
        private float rollSpeedGain = Program.GamePlayer.RollSpeedGain;

        /// <summary>
        /// Order matters here: the script cursor is advanced by one entry first, and
        /// ShrapnelManager then reads its name and piece count from wherever the cursor stands
        /// after the objects created before it.
        /// </summary>
        public GamePlayerSingularity(GamePlayerManager manager)
        {
            MyGamePlayerManager = manager;
            Program.Script.Index += 1;
            MyModel = new eModel(this);
            PositionData = new V3LinearPosition(0);
            // Position and rotation start from the freshly built data objects; Reset later
            // replaces them with the configured initial values.
            RunTimePosition = PositionData.PositionV3;
            RotationData = new V3RotaryPosition(0);
            RunTimeRotation = RotationData.RotationV3;
            ScaleData = new V3LinearPosition(0);
            ScaleData.SetScaleV3();

            MyCuboidManager = new CuboidManager(this, 0);
            MySpheroidManager = new SpheroidManager(this, 0);
            MyShrapnelManager = new ShrapnelManager(this, 0);
            
            MyHumanMissileManager = new HumanMissileManager(this);
            MyCrossHair = new CrossHair(this);
            score = 0;
            SubScore = 0;
        }

        private int CollisionHeight { get { return Program.GroundCollisionHeight; } }

        public float ForwardSpeed { get; set; }

        public float xrtRotation { get { return RunTimeRotation.X; } }
        public float yrtRotation { get { return RunTimeRotation.Y; } }
        public float zrtRotation { get { return RunTimeRotation.Z; } }

        private bool nearOutOfBounds = false;
        public bool NearOutOfBounds { get { return nearOutOfBounds; } set { nearOutOfBounds = value; } }

        /// <summary>
        /// These six fields hold the bounding box of the spheroid being tested in Update, not the
        /// level bounds, which come from Program.GamePlayer.
        /// </summary>
        private int xMin;
        private int xMax;
        private int yMin;
        private int yMax;
        private int zMin;
        private int zMax;

        private float score = 0;
        public float Score { get { return score; } set { score = value; } }

        /// <summary>
        /// Sub-score units that make one point of Score; see the conversion at the end of Update.
        /// </summary>
        private float subScoreDivisor = 200;
        public float SubScoreDivisor { get { return subScoreDivisor; } set { subScoreDivisor = value; } }

        public float SubScore { get; set; }

        private int idxHumanMissile;
        public int IdxHumanMissile { get { return idxHumanMissile; } set { idxHumanMissile = value; } }

        private int MissilesAtStart { get { return MyGamePlayerManager.NumberMissilesAtStart; } }
        public int MissilesReceived { get { return MyHumanMissiles.Count; } }

        /// <summary>
        /// Call once per frame. Rotation is applied before the orientation matrix is built, and
        /// movement happens before the collision tests, so those tests see this frame's position.
        /// </summary>
        public void Update()
        {
            // PlayingSadSong latches after the first play so the death music starts once per life;
            // Reset clears it.
            if (IsExpired && !PlayingSadSong)
            {
                MediaPlayer.Play(Program.Sounds.Death);
                PlayingSadSong = true;
            }

            Program.UpdateGamePad();

            // A left-stick click sets the global Program.StopWatchEnabled, not this instance's
            // StopWatchEnabled field.
            if (Program.ActiveGamePadState.IsButtonDown(Buttons.LeftStick))
            {
                Program.StopWatchEnabled = true;
            }

            ForwardSpeed = Program.ActiveGamePadState.ThumbSticks.Left.Y * forwardSpeedGain;
            float sideSpeed = Program.ActiveGamePadState.ThumbSticks.Left.X * sideSpeedGain;

            float leftRoll = Program.ActiveGamePadState.Triggers.Left * rollSpeedGain;
            float pitchSpeed = Program.ActiveGamePadState.ThumbSticks.Right.Y * upDownSpeedGain;

            // Look inversion flips the sign of the pitch input before it is mixed with the
            // left/right input.
            if(Program.GamePlayer.LookInversion) pitchSpeed *= -1;

            float leftRightSpeed = Program.ActiveGamePadState.ThumbSticks.Right.X * leftRightSpeedGain;
            float rollSpeed = Program.ActiveGamePadState.Triggers.Right * rollSpeedGain;

            float rollCount = leftRoll - rollSpeed;

            rollCount = 0; 

            // Mixes the right-stick input by the current roll. Every scene starts the craft level at
            // a roll of -90 degrees, and there pitch maps to X and left/right maps to Y.
            float cosOfZRotation = (float)System.Math.Cos(zrtRotation);
            float sinOfZRotation = (float)System.Math.Sin(zrtRotation);

            // Worked at a roll of 0 radians: cos is 1 and sin is 0, so pitchLeftRight equals
            // pitchSpeed and pitchUpDown equals leftRightSpeed, and the next step subtracts
            // leftRightSpeed from the X rotation and pitchSpeed from the Y rotation.
            float pitchLeftRight = cosOfZRotation * pitchSpeed + sinOfZRotation * leftRightSpeed;
            float pitchUpDown = sinOfZRotation * pitchSpeed + cosOfZRotation * leftRightSpeed;

            RunTimeRotation += new Vector3(pitchUpDown * -1, pitchLeftRight * -1, rollCount);

            // CreateFromYawPitchRoll takes yaw, pitch and roll in that order, so Y is used as yaw
            // and X as pitch.
            Matrix orientation = Matrix.CreateFromYawPitchRoll(RunTimeRotation.Y, RunTimeRotation.X, RunTimeRotation.Z);

            // Movement stops as soon as any failure, collision or explosion is recorded, while the
            // rotation above still follows the sticks.
            if (MyMissionFailure == MissionFailureType.None && !collisionOccurred && !IsExpired && !IsExploding)
            {
                Vector3 forward = Vector3.Forward;
                Vector3 velocity = Vector3.Transform(forward, orientation) * ForwardSpeed;
                // The left stick X moves the craft along its local down axis, not by turning it.
                Vector3 sideways = Vector3.Transform(Vector3.Down, orientation) * sideSpeed;
                RunTimePosition += velocity;
                RunTimePosition += sideways;
            }

            // Persistent piece cuboids whose center is this far or farther from the player
            // cuboid's position skip the corner test.
            float distanceThreshold = 1500f;
            {
                for (int k = 0; k < MyCuboidManager.MyCuboids.Count; k++)
                {
                    Cuboid myCuboid = MyCuboidManager.MyCuboids[k];
                    myCuboid.RefreshFaces();
                    Vector3 myLoc = myCuboid.CuboidPosition;

                    for (int i = myCuboid.Locations.Count, j = 0; j < i; j++)
                    {
                        // Any location of a player cuboid below Program.GroundCollisionHeight
                        // counts as a ground crash.
                        if (myCuboid.Locations[j].Y < CollisionHeight)
                        {
                            collisionOccurred = true;
                            IsExploding = true;
                            // The explosion sound plays only for the first failure, but every
                            // later hit still overwrites MyMissionFailure with its own type.
                            if(MyMissionFailure == MissionFailureType.None) Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.DeathVolume.X, Program.Sounds.DeathVolume.Y, Program.Sounds.DeathVolume.Z);
                            MyMissionFailure = MissionFailureType.DeathByCollision;
                        }

                        //Out Of Bounds 

                        int outOfBoundsCushion = 5000;

                        // Only X, Z and the top of Y are checked against the level box; the low
                        // side of Y is covered by the ground test above.
                        if (myCuboid.Locations[j].X < Program.GamePlayer.xMin || myCuboid.Locations[j].X > Program.GamePlayer.xMax ||
                            myCuboid.Locations[j].Y > Program.GamePlayer.yMax || myCuboid.Locations[j].Z < Program.GamePlayer.zMin ||
                                myCuboid.Locations[j].Z > Program.GamePlayer.zMax)
                        {
                            collisionOccurred = true;
                            IsExploding = true;
                            if (MyMissionFailure == MissionFailureType.None) Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.DeathVolume.X, Program.Sounds.DeathVolume.Y, Program.Sounds.DeathVolume.Z);
                            MyMissionFailure = MissionFailureType.OutOfBounds;
                        }

                        // The flag is cleared for each location, so its value after the loops is
                        // the result for the last location of the last cuboid checked.
                        nearOutOfBounds = false;

                        if (MyMissionFailure != MissionFailureType.OutOfBounds)
                        {
                            // Warning band of 5000 units inside each checked bound. Example: with
                            // xMax at 100000, a location at X 96000 is past 95000 and sets
                            // nearOutOfBounds while still in bounds.
                            if (myCuboid.Locations[j].X < Program.GamePlayer.xMin + outOfBoundsCushion ||
                                 myCuboid.Locations[j].X > Program.GamePlayer.xMax - outOfBoundsCushion ||
                                 myCuboid.Locations[j].Y > Program.GamePlayer.yMax - outOfBoundsCushion ||
                                 myCuboid.Locations[j].Z < Program.GamePlayer.zMin + outOfBoundsCushion ||
                                 myCuboid.Locations[j].Z > Program.GamePlayer.zMax - outOfBoundsCushion)
                            {
                                nearOutOfBounds = true;
                            }
                        }
                    }
                        
                    for (int a = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces.Count, l = 0; l < a; l++)
                    {
                        PersistentGamePieceSingularity myPersistentGamePiece = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces[l];
                        for (int c = 0; c < myPersistentGamePiece.MyCuboidManager.MyCuboids.Count; c++)
                        {
                            Cuboid persistentGamePieceCuboid = myPersistentGamePiece.MyCuboidManager.MyCuboids[c];
                            Vector3 enemyLoc = persistentGamePieceCuboid.Center;
                            float distance = System.Math.Abs(Vector3.Distance(myLoc, enemyLoc));

                            if (distance < distanceThreshold)
                            {
                                #region CollisionDetection
                                // The corner loop below reads myCuboid.Distances, indexed by
                                // player corner and by side, after this call has set them against
                                // the other cuboid.
                                CollisionDetection.UpdateDistancesToSlave(myCuboid, persistentGamePieceCuboid);

                                for (int corner = 0; corner < Cuboid.NumberCorners; corner++)
                                {
                                    int numberNegatives = 0;
                                    float master11, slave11, master12, slave12, master21, slave21;
                                    //For X
                                    master11 = myCuboid.Distances[corner, Cuboid.LeftSide];
                                    slave11 = myCuboid.Distances[corner, Cuboid.RightSide];
                                    // A negative product means the values for opposite sides
                                    // differ in sign, which is read here as the corner lying
                                    // between that pair of sides. A zero product does not count.
                                    if ((master11 * slave11) < 0)
                                    {
                                        numberNegatives += 1;
                                    }
                                    master12 = myCuboid.Distances[corner, Cuboid.TopSide];
                                    slave12 = myCuboid.Distances[corner, Cuboid.BottomSide];
                                    if ((master12 * slave12) < 0)
                                    {
                                        numberNegatives += 1;
                                    }
                                    //For Y
                                    master21 = myCuboid.Distances[corner, Cuboid.FrontSide];
                                    slave21 = myCuboid.Distances[corner, Cuboid.BackSide];
                                    if ((master21 * slave21) < 0)
                                    {
                                        numberNegatives += 1;
                                    }
                                    // A corner lying between all three pairs of sides is inside
                                    // the other cuboid, and one such corner is enough to end the
                                    // mission by collision.
                                    if (numberNegatives == 3)
                                    {
                                        collisionOccurred = true;
                                        IsExploding = true;
                                        if (MyMissionFailure == MissionFailureType.None) Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.DeathVolume.X, Program.Sounds.DeathVolume.Y, Program.Sounds.DeathVolume.Z);
                                        MyMissionFailure = MissionFailureType.DeathByCollision;
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                }
            }

            {
                for (int k = 0; k < MySpheroidManager.MySpheroids.Count; k++)
                {
                    SpheroidSingularity mySpheroid = MySpheroidManager.MySpheroids[k];

                    Vector3 MyPositionOffset = mySpheroid.PositionOffset;

                    Matrix MyRotationMatrix = mySpheroid.SpheroidRotationMatrix;

                    Vector3 MyPosition = mySpheroid.SelectedPosition;

                    // World center of the spheroid: its offset, turned by the spheroid's rotation
                    // matrix, is added to its selected position.
                    Vector3 MyLoc = MyPosition + Vector3.Transform(MyPositionOffset, MyRotationMatrix);

                    // The radius comes only from the X axis slider, so the test box is a cube with
                    // sides of twice the radius.
                    float myRadius = mySpheroid.MyRadiusModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal;

                    // Example: a center of (100, 50, 0) with radius 10 gives a min of (90, 40,
                    // -10) and a max of (110, 60, 10). The int cast truncates toward zero.
                    xMin = (int)(MyLoc.X - myRadius);
                    xMax = (int)(MyLoc.X + myRadius);
                    yMin = (int)(MyLoc.Y - myRadius);
                    yMax = (int)(MyLoc.Y + myRadius);
                    zMin = (int)(MyLoc.Z - myRadius);
                    zMax = (int)(MyLoc.Z + myRadius);

                    for (int i = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces.Count, j = 0; j < i; j++)
                    {
                        PersistentGamePieceSingularity theGamePiece = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces[j];
                        for (int o = theGamePiece.MyCdVolumeManager.MyCdVolumes.Count, p = 0; p < o; p++)
                        {
                            CdVolumeSingularity cdVolume = theGamePiece.MyCdVolumeManager.MyCdVolumes[p];
                            // A hit needs the box's min corner or its max corner strictly inside a
                            // volume on all three axes. The other six corners are not tested, and
                            // equal coordinates do not count.
                            if (
                                    (xMin > cdVolume.xMin && xMin < cdVolume.xMax && yMin > cdVolume.yMin && yMin < cdVolume.yMax && zMin > cdVolume.zMin && zMin < cdVolume.zMax)
                                    ||
                                    (xMax > cdVolume.xMin && xMax < cdVolume.xMax && yMax > cdVolume.yMin && yMax < cdVolume.yMax && zMax > cdVolume.zMin && zMax < cdVolume.zMax)
                                )
                            {
                                collisionOccurred = true;
                                IsExploding = true;
                                if (MyMissionFailure == MissionFailureType.None) Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.DeathVolume.X, Program.Sounds.DeathVolume.Y, Program.Sounds.DeathVolume.Z);
                                MyMissionFailure = MissionFailureType.DeathByCollision;
                            }
                        }
                    }
                }
            }

            MyHumanMissileManager.Update();

            MyShrapnelManager.Update();

            // AlienMissileScore from the scene's NPC manager is added every frame, including after
            // the craft has exploded.
            SubScore += Program.Scenes.MyScene.MyNpcManager.AlienMissileScore;

            // Worked: with SubScore at 250 and a divisor of 200, myReduction is 1.25, SubScore
            // drops by 250 to 0 and Score rises by 1.25. While the craft is exploding or expired,
            // the sub-score is still consumed but no points are added.
            if (SubScore > subScoreDivisor)
            {
                float myReduction = SubScore / subScoreDivisor;
                SubScore -= myReduction * subScoreDivisor;
                if(!IsExpired && !IsExploding) score += myReduction;
            }
            // Score must strictly exceed GameWinningScore to flag the scene's NPC manager as
            // complete; nothing here clears that flag.
            if (score > Program.GamePlayer.GameWinningScore)
            {
                Program.Scenes.MyScene.MyNpcManager.GameComplete = true;
            }

            
        }

        /// <summary>
        /// The craft, its collision shapes and the crosshair are hidden once it explodes. Shrapnel
        /// and missiles are always passed to their managers, and ShrapnelManager.Draw shows pieces
        /// only during the explosion.
        /// </summary>
        public void DrawGamePlayer(Camera myCamera)
        {
            if (!IsExpired && !IsExploding)
            {
                if (MyModel != null) MyModel.Draw(myCamera);
                if (MyCuboidManager != null) MyCuboidManager.Draw(myCamera);
                if (MySpheroidManager != null) MySpheroidManager.Draw(myCamera);
                if (MyCrossHair != null) MyCrossHair.Draw(myCamera);
            }

            if (MyShrapnelManager != null) MyShrapnelManager.Draw(myCamera);

            MyHumanMissileManager.Draw(myCamera);
        }

        /// <summary>
        /// Draws a crosshair model at a fixed offset in the craft's own frame, following the
        /// craft's live position and rotation.
        /// </summary>
        public class CrossHair
        {
            public float pxCrossHairOffset { get; set; }
            public float pyCrossHairOffset { get; set; }
            public float pzCrossHairOffset { get; set; }
            public Vector3 CrossHairPositionOffset { get { return new Vector3(pxCrossHairOffset, pyCrossHairOffset, pzCrossHairOffset); } set { pxCrossHairOffset = value.X; pyCrossHairOffset = value.Y; pzCrossHairOffset = value.Z; } }

            public float rxCrossHairOffset { get; set; }
            public float ryCrossHairOffset { get; set; }
            public float rzCrossHairOffset { get; set; }
            public Vector3 CrossHairRotationOffset { get { return new Vector3(rxCrossHairOffset, ryCrossHairOffset, rzCrossHairOffset); } set { rxCrossHairOffset = value.X; ryCrossHairOffset = value.Y; rzCrossHairOffset = value.Z; } }

            public float sxCrossHairXScale { get; set; }
            public float syCrossHairYScale { get; set; }
            public float szCrossHairZScale { get; set; }
            public Vector3 CrossHairScale { get { return new Vector3(sxCrossHairXScale, syCrossHairYScale, szCrossHairZScale); } set { sxCrossHairXScale = value.X; syCrossHairYScale = value.Y; szCrossHairZScale = value.Z; } }
            public Model MyModel { get; set; }
            public GamePlayerSingularity MyGamePlayer { get; set; }
            private Matrix[] ModelTransforms { get; set; }

            /// <summary>
            /// Loads the model through the content manager and caches its absolute bone transforms
            /// once, and Draw reuses that cache.
            /// </summary>
            public CrossHair(GamePlayerSingularity gamePlayer)
            {
                MyGamePlayer = gamePlayer;
                MyModel = Program.MyArialGuardian.Content.Load<Model>(@"Models\Props\Crosshair");
                ModelTransforms = new Matrix[MyModel.Bones.Count];
                MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

                CrossHairScale = new Vector3(2f);
                pxCrossHairOffset = -15;     //X is to the right (-) at model start
                pyCrossHairOffset = 0;     //Y is up at model start
                pzCrossHairOffset = -20;    //Z is forward at model start
            }

            public Vector3 SelectedPosition { get { return MyGamePlayer.RunTimePosition; } }
            public float ySelectedRotation { get { return MyGamePlayer.yRotation; } }
            public float xSelectedRotation { get { return MyGamePlayer.xRotation; } }
            public float zSelectedRotation { get { return MyGamePlayer.zRotation; } }
            public Vector3 SelectedRotation { get { return new Vector3(xSelectedRotation, ySelectedRotation, zSelectedRotation); } }

            /// <summary>
            /// The offset rotation is applied first and then the craft's rotation, because with
            /// XNA's row vectors the left matrix acts first.
            /// </summary>
            private Matrix crossHairRotationMatrix { get { return Matrix.CreateFromYawPitchRoll(ryCrossHairOffset, rxCrossHairOffset, rzCrossHairOffset) * Matrix.CreateFromYawPitchRoll(ySelectedRotation, xSelectedRotation, zSelectedRotation); } }

            /// <summary>
            /// Example: with the craft at the origin and all rotations at zero, the crosshair sits
            /// at (-15, 0, -20).
            /// </summary>
            public Vector3 CrossHairPosition { get { return SelectedPosition + Vector3.Transform(CrossHairPositionOffset, crossHairRotationMatrix); } }

            public void Draw(Camera camera)
            {
                Vector3 loc = CrossHairPosition;
                // Scale, then rotate, then translate, giving a model at twice its size placed at
                // the crosshair position.
                Matrix worldTransformation = Matrix.CreateScale(CrossHairScale) * crossHairRotationMatrix * Matrix.CreateTranslation(loc);
                foreach (ModelMesh mesh in MyModel.Meshes)
                {
                    Matrix localWorld = ModelTransforms[mesh.ParentBone.Index] * worldTransformation;
                    foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                        // Each mesh part's effect is cast to BasicEffect, so the model must use
                        // that effect type. Matrices, lighting and colours are set again on every
                        // draw.
                        BasicEffect effect = (BasicEffect)meshPart.Effect;
                        effect.World = localWorld;
                        effect.View = camera.View;
                        effect.Projection = camera.Projection;
                        effect.EnableDefaultLighting();
                        effect.AmbientLightColor = new Vector3(0.9f);
                        effect.DiffuseColor = new Vector3(1f);
                    }
                    mesh.Draw();
                }
            }
        }
    }
}
