/*
 * Places and animates one piece of explosion debris relative to whichever object owns its
 * ShrapnelManager. The owner's position and rotation come from the first non-null of game piece,
 * player, NPC, human missile and alien missile. On top of that the debris adds its own position,
 * rotation and scale offsets. Each offset drifts linearly with the manager's TimeElapsed,
 * multiplied by a per-axis rate and a calibration factor. UpdateShrapnel sets IsVisible from the
 * manager's exploding and expired flags. Draw turns the offsets into a scale-rotate-translate
 * world matrix and renders every mesh of the eModel.
 */
using Microsoft.Xna.Framework;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Materials;
using Outpost_Defender.Npc;
using Outpost_Defender.Sliders;

namespace Outpost_Defender.Collision_Detection
{
    public class ShrapnelSingularity
    {
        private int myIndex;
        public ShrapnelManager MyShrapnelManager { get; set; }
        public PersistentGamePieceSingularity MyGamePiece { get; set; }
        public GamePlayerSingularity MyGamePlayer { get; set; }
        public NpcSingularity MyNpc { get; set; }
        public HumanMissile MyHumanMissile { get; set; }
        public AlienMissileSingularity MyAlienMissile { get; set; }
        public eModel MyEModel { get; set; }
        public string MyName { get; set; }
        public string MyAssetName { get; set; }
        public int MyIndex
        {
            get { return myIndex; }
            set { myIndex = value; }
        }
        public bool IsVisible { get; set; }
        public bool IsVisibleAnyways { get; set; }
        /// <summary>
        /// Read from the manager on every access, never stored, so all debris of one manager drifts
        /// in step. If MyShrapnelManager is null, every drift property throws.
        /// </summary>
        public int TimeElapsed { get { return MyShrapnelManager.TimeElapsed; } }
        /// <summary>
        /// Turns rate times elapsed time into offset units. One public field serves the x, y and z
        /// terms of its kind, so changing it changes all three axes at once.
        /// </summary>
        public float VelocityCalibration = 0.1f;
        public float ScalocityCalibration = 0.1f;
        public float AnglocityCalibration = 0.1f;
        public V3LinearPosition PositionOffsetModel { get; set; }
        public V3LinearPosition MyVelocity { get; set; }
        public float xVelocity 
        {
            // Velocities are kept in integer slider values. The setter truncates toward zero, so
            // assigning 2.9 stores 2 and the getter then returns 2.
            get { return MyVelocity.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { MyVelocity.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        /// <summary>
        /// For example, velocity 3, TimeElapsed 50 and calibration 0.1 give a drift of 15 units.
        /// </summary>
        public float xPositionChange { get { return xVelocity * TimeElapsed * VelocityCalibration; } }
        public float xPositionOffset 
        {
            // The getter returns the stored base plus the current drift, but the setter writes
            // only the base, truncated. Writing 4 while the drift is 15 reads back as 19.
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal + xPositionChange; }
            set { PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        public float yVelocity
        {
            get { return MyVelocity.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { MyVelocity.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float yPositionChange { get { return yVelocity * TimeElapsed * VelocityCalibration; } }
        public float yPositionOffset
        {
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal + yPositionChange; }
            set { PositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float zVelocity
        {
            get { return MyVelocity.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { MyVelocity.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public float zPositionChange { get { return zVelocity * TimeElapsed * VelocityCalibration; } }
        public float zPositionOffset
        {
            get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal + zPositionChange; }
            set { PositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public Vector3 PositionOffsetV3
        {
            // Reading this and writing it straight back folds the current drift into the base,
            // after which the drift is counted twice.
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set 
            {
                xPositionOffset = value.X;
                yPositionOffset = value.Y;
                zPositionOffset = value.Z;
            }
        }
        /// <summary>
        /// Drift only, without the stored base offset.
        /// </summary>
        public Vector3 PositionChangeV3 { get { return new Vector3(xPositionChange, yPositionChange, zPositionChange); } }
        public V3RotaryPosition RotationOffsetModel { get; set; }
        public V3RotaryPosition MyAnglocity { get; set; }
        public float xAnglocity
        {
            // Angular rates and offsets are assigned without an integer cast. Their sums feed
            // Matrix.CreateFromYawPitchRoll, so they are in radians.
            get { return MyAnglocity.xRotation; }
            set { MyAnglocity.xRotation = value; }
        }
        public float xAngularChange { get { return xAnglocity * TimeElapsed * AnglocityCalibration; } }
        public float xAngularOffset
        {
            get { return RotationOffsetModel.xRotation + xAngularChange; }
            set { RotationOffsetModel.xRotation = value; }
        }
        public float yAnglocity
        {
            get { return MyAnglocity.yRotation; }
            set { MyAnglocity.yRotation = value; }
        }
        public float yAngularChange { get { return yAnglocity * TimeElapsed * AnglocityCalibration; } }
        public float yAngularOffset
        {
            get { return RotationOffsetModel.yRotation + yAngularChange; }
            set { RotationOffsetModel.yRotation = value; }
        }
        public float zAnglocity
        {
            get { return MyAnglocity.zRotation; }
            set { MyAnglocity.zRotation = value; }
        }
        public float zAngularChange { get { return zAnglocity * TimeElapsed * AnglocityCalibration; } }
        public float zAngularOffset
        {
            get { return RotationOffsetModel.zRotation + zAngularChange; }
            set { RotationOffsetModel.zRotation = value; }
        }
        public Vector3 RotationOffsetV3
        {
            get { return new Vector3(xAngularOffset, yAngularOffset, zAngularOffset); }
            set
            {
                xAngularOffset = value.X;
                yAngularOffset = value.Y;
                zAngularOffset = value.Z;
            }
        }
        public Vector3 AngularChange { get { return new Vector3(xAngularChange, yAngularChange, zAngularChange); } }
        public V3LinearPosition MyScale { get; set; }
        public V3LinearPosition MyScalocity { get; set; }
        public Vector3 ScaleV3 
        {
            // Unlike the position and angular offset getters, this excludes drift; Draw adds
            // ScalarChange itself.
            get { return MyScale.ScaleV3; }
            set { MyScale.SetScaleV3(value); }
        }
        public float xScalocity
        {
            get { return MyScalocity.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { MyScalocity.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        /// <summary>
        /// Worked example: scalocity 5, TimeElapsed 40 and calibration 0.1 add 20 to the scale on
        /// that axis.
        /// </summary>
        public float xScalarChange { get { return xScalocity * TimeElapsed * ScalocityCalibration; } }
        public float yScalocity
        {
            get { return MyScalocity.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { MyScalocity.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float yScalarChange { get { return yScalocity * TimeElapsed * ScalocityCalibration; } }
        public float zScalocity
        {
            get { return MyScalocity.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { MyScalocity.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public float zScalarChange { get { return zScalocity * TimeElapsed * ScalocityCalibration; } }
        public Vector3 ScalarChange { get { return new Vector3(xScalarChange, yScalarChange, zScalarChange); } }
        /// <summary>
        /// Script-driven constructor. It consumes the next two directives from the shared
        /// Program.Script cursor: first the name, then the asset name. Any change to the order of
        /// these reads shifts every later directive. Only the piece, player and NPC owners are
        /// taken from the manager here, and every offset, rate and scale model starts from 0f.
        /// </summary>
        public ShrapnelSingularity(ShrapnelManager manager, int idx)
        {
            MyShrapnelManager = manager;
            MyIndex = idx;
            MyName = Program.Script.Directives[Program.Script.Index++];
            MyAssetName = Program.Script.Directives[Program.Script.Index++];
            MyGamePiece = manager.MyGamePiece;
            MyGamePlayer = manager.MyGamePlayer;
            MyNpc = manager.MyNpc;
            MyEModel = new eModel(this, 0f);
            PositionOffsetModel = new V3LinearPosition(0f);
            RotationOffsetModel = new V3RotaryPosition(0f);
            MyScale = new V3LinearPosition(0f);
            MyVelocity = new V3LinearPosition(0f);
            MyAnglocity = new V3RotaryPosition(0f);
            MyScalocity = new V3LinearPosition(0f);
        }
        /// <summary>
        /// Configuration constructor. An owner reference is copied only when the manager has one,
        /// and all six offset, rate and scale models come from the configuration. The eModel is
        /// built last, after every other property is set, and it receives this instance.
        /// </summary>
        public ShrapnelSingularity(ShrapnelConfiguration configuration)
        {
            MyShrapnelManager = configuration.Manager;
            MyIndex = configuration.Index;
            MyAssetName = configuration.assetName;
            if (MyShrapnelManager.MyGamePiece != null)
            {
                MyGamePiece = MyShrapnelManager.MyGamePiece;
            }
            if (MyShrapnelManager.MyGamePlayer != null)
            {
                MyGamePlayer = MyShrapnelManager.MyGamePlayer;
            }
            if (MyShrapnelManager.MyAlienMissile != null)
            {
                MyAlienMissile = MyShrapnelManager.MyAlienMissile;
            }
            if (MyShrapnelManager.MyHumanMissile != null)
            {
                MyHumanMissile = MyShrapnelManager.MyHumanMissile;
            }
            if (MyShrapnelManager.MyNpc != null)
            {
                MyNpc = MyShrapnelManager.MyNpc;
            }
            PositionOffsetModel = configuration.PositionOffset;
            RotationOffsetModel = configuration.RotationOffset;
            MyScale = configuration.Scale;
            MyVelocity = configuration.Velocity;
            MyAnglocity = configuration.Anglocity;
            MyScalocity = configuration.Scalocity;
            MyEModel = new eModel(this, MyAssetName);
        }
        public Vector3 SelectedRotation
        {
            get
            {
                // Priority is game piece, player, NPC, human missile, alien missile. With no
                // owner, the debris keeps the world orientation. SpheroidSingularity checks the
                // two missiles in the opposite order, which matters only if both are set.
                if (MyGamePiece != null)
                {
                    return MyGamePiece.RotationV3;
                }
                if (MyGamePlayer != null)
                {
                    return MyGamePlayer.RunTimeRotation;
                }
                if (MyNpc != null)
                {
                    return MyNpc.MyPathPointManager.CurrentRotation;
                }
                if (MyHumanMissile != null)
                {
                    return MyHumanMissile.InFlightRotation;
                }
                if (MyAlienMissile != null)
                {
                    return MyAlienMissile.CurrentRotation;
                }
                return Vector3.Zero;
            }
        }
        public Vector3 SelectedPosition
        {
            get
            {
                // Same priority as SelectedRotation, so position and rotation come from the same
                // owner. With no owner, offsets are measured from the world origin.
                if (MyGamePiece != null)
                {
                    return MyGamePiece.PositionV3;
                }
                if (MyGamePlayer != null)
                {
                    return MyGamePlayer.RunTimePosition;
                }
                if (MyNpc != null)
                {
                    return MyNpc.MyPathPointManager.CurrentPosition;
                }
                if (MyHumanMissile != null)
                {
                    return MyHumanMissile.InFlightPosition;
                }
                if (MyAlienMissile != null)
                {
                    return MyAlienMissile.CurrentPosition;
                }
                return Vector3.Zero;
            }
        }
        /// <summary>
        /// The rotation offset, with its angular drift, is applied first and the owner's rotation
        /// second. XNA multiplies row vectors, so the offset spins inside the owner's frame.
        /// </summary>
        private Matrix shrapnelRotationMatrix
        {
            get 
            {
                Vector3 selectedRotation = SelectedRotation;
                // CreateFromYawPitchRoll takes yaw, pitch, roll, so each y component is the yaw
                // about the Y axis, x is the pitch and z is the roll.
                Matrix returnMatrix = Matrix.CreateFromYawPitchRoll(yAngularOffset, xAngularOffset, zAngularOffset) *
                    Matrix.CreateFromYawPitchRoll(selectedRotation.Y, selectedRotation.X, selectedRotation.Z);
                return returnMatrix;
            }
        }
        public Vector3 ShrapnelPosition
        {
            get
            {
                Vector3 selectedPosition = SelectedPosition;
                // The offset, drift included, is turned by the combined matrix before it is added,
                // so it is measured in the owner's rotated frame. With offset (10,0,0), no offset
                // rotation and an owner yaw of π/2, the debris sits about (0,0,-10) from the
                // owner.
                Vector3 returnedPosition = selectedPosition + Vector3.Transform(PositionOffsetV3, shrapnelRotationMatrix);
                return returnedPosition;
            }
        }
        public void UpdateShrapnel(int timeElapsed)
        {
            // For a player-owned manager, the debris shows exactly while the manager is exploding,
            // unless IsVisibleAnyways forces it on.
            if(MyShrapnelManager.MyGamePlayer != null)
            {
                if(MyShrapnelManager.IsExploding)
                {
                    IsVisible = true;
                }
                else
                {
                    IsVisible = false;
                }
                if(IsVisibleAnyways)
                {
                    IsVisible = true;
                }
            }
            // For missiles, exploding turns visibility on and expired turns it off; expired wins
            // when both hold, and otherwise the last value stays. These checks run after the
            // player rule and can override it. Game-piece and NPC owners are not touched here.
            if (MyAlienMissile != null)
            {
                if (MyShrapnelManager.IsExploding)
                {
                    IsVisible = true;
                }
                if(MyShrapnelManager.IsExpired)
                {
                    IsVisible = false;
                }
            }
            if (MyHumanMissile != null)
            {
                if (MyShrapnelManager.IsExploding)
                {
                    IsVisible = true;
                }
                if (MyShrapnelManager.IsExpired)
                {
                    IsVisible = false;
                }
            }
        }
        public void Draw(Camera camera)
        {
            // IsVisible is not checked in this method. Each mesh starts from its bone's absolute
            // transform in the eModel, so multi-part models keep their layout.
            Vector3 selectedEffectPosition = ShrapnelPosition;
            // Scale comes first because XNA multiplies row vectors. Scaling after the rotation
            // would stretch along world axes instead of the debris' own axes. The scale is the
            // base scale plus its drift.
            Matrix shrapnelModelMatrix = Matrix.CreateScale(ScaleV3 + ScalarChange) * shrapnelRotationMatrix *
                Matrix.CreateTranslation(selectedEffectPosition);
            for(int meshIndex = 0; meshIndex < MyEModel.MyMeshes.Count; meshIndex++)
            {
                eMesh effectMesh = MyEModel.MyMeshes[meshIndex];
                Matrix worldMatrix = MyEModel.ModelTransforms[effectMesh.BaseMesh.ParentBone.Index] * shrapnelModelMatrix;
                effectMesh.Draw(worldMatrix, camera);
            }
        }
    }
}
