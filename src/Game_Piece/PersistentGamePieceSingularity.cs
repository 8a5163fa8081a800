/*
 * Holds one game piece's position, rotation and scale as slider-backed values and owns the
 * managers for its model, cuboids, spheroids, collision volumes and shrapnel. The constructor
 * pulls the name and slider sets from the shared script in a fixed order, builds the managers with
 * itself as owner, then calls Reset. Each frame UpdateGamePiece advances the shrapnel and Draw
 * renders the parts, with the expired and exploding flags deciding what is shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Materials;
using Outpost_Defender.Sliders;

namespace Outpost_Defender.Game_Piece
{
    public class PersistentGamePieceSingularity
    {
        public V3LinearPosition PositionData { get; set; }

        /// <summary>
        /// Position and scale axes are int sliders, so the float setters truncate toward zero:
        /// setting 12.9 stores 12.
        /// </summary>
        public float xPosition
        {
            get { return this.PositionData.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { this.PositionData.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int) value; }
        }

        public float yPosition
        {
            get { return this.PositionData.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { this.PositionData.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int) value; }
        }

        public float zPosition
        {
            get { return this.PositionData.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { this.PositionData.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int) value; }
        }

        /// <summary>
        /// Built from the three slider getters on each read, so it is current after any axis write;
        /// the setter goes through the same truncating setters.
        /// </summary>
        public Vector3 PositionV3
        {
            get { return new Vector3(xPosition, yPosition, zPosition); }
            set { xPosition = value.X; yPosition = value.Y; zPosition = value.Z; }
        }

        /// <summary>
        /// Builds the iVector3 straight from the three int slider values, without the float
        /// conversion the x, y and z properties make.
        /// </summary>
        public iVector3 FastPosition()
        {
            return new iVector3(PositionData.Axes3D[Program.MaterialIndex.xAxis].SliderVal, PositionData.Axes3D[Program.MaterialIndex.yAxis].SliderVal,PositionData.Axes3D[Program.MaterialIndex.zAxis].SliderVal);
        }

        public V3RotaryPosition RotationData { get; set; }

        /// <summary>
        /// Rotation goes through RotationData's own properties; no int cast is applied here.
        /// </summary>
        public float xRotation
        {
            get { return RotationData.xRotation; }
            set { RotationData.xRotation = value; }
        }

        public float yRotation
        {
            get { return RotationData.yRotation; }
            set { RotationData.yRotation = value; }
        }

        public float zRotation
        {
            get { return RotationData.zRotation; }
            set { RotationData.zRotation = value; }
        }

        public Vector3 RotationV3
        {
            get { return new Vector3(xRotation, yRotation, zRotation); }
            set { xRotation = value.X; yRotation = value.Y; zRotation = value.Z; }
        }

        V3LinearPosition ScaleData { get; set; }

        public float xScale
        {
            get { return ScaleData.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { ScaleData.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int) value; }
        }

        public float yScale
        {
            get { return ScaleData.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { ScaleData.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int) value; }
        }

        public float zScale
        {
            get { return ScaleData.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { ScaleData.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int) value; }
        }

        /// <summary>
        /// Read straight from the sliders, so it stays current, unlike V3LinearPosition.ScaleV3,
        /// which these setters do not refresh.
        /// </summary>
        public Vector3 ScaleV3
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
        }

        V3LinearPosition VelocityData { get; set; }

        V3RotaryPosition AnglocityData { get; set; }

        V3LinearPosition ScalocityData { get; set; }

        public PersistentManager MyGamePieceManager { get; set; }   

        public CuboidManager MyCuboidManager { get; set; }

        public SpheroidManager MySpheroidManager { get; set; }

        public CdVolumeManager MyCdVolumeManager { get; set; }

        public ShrapnelManager MyShrapnelManager { get; set; }

        public eModel MyEModel { get; set; }

        public int MyIndex { get; set; }

        public string MyName { get; set; }

        public string MyModelAssetName { get; set; }

        private bool isExpired;

        public bool IsExpired
        {
            get{ return this.isExpired; }
            set{ this.isExpired = value; }
        }

        private bool isExploding;

        public bool IsExploding
        {
            get { return this.isExploding; }
            set { this.isExploding = value; }
        }

        /// <summary>
        /// Resets the collision volumes and cuboids; the model, spheroid and shrapnel parts are
        /// left as they are.
        /// </summary>
        public void Reset()
        {
            this.MyCdVolumeManager.Reset();
            this.MyCuboidManager.Reset();
        }

        /// <summary>
        /// MyName takes the next script directive and each V3LinearPosition(0) takes further ones,
        /// so these lines must keep the order the script lists them. Reset runs last because it
        /// calls into the cuboid and collision-volume managers built just before it.
        /// </summary>
        public PersistentGamePieceSingularity(PersistentManager manager, int idx)
        {
            MyGamePieceManager = manager;
            MyIndex = idx;

            MyName = Program.Script.Directives[Program.Script.Index++];
            
            MyEModel = new eModel(this, 0);

            PositionData = new V3LinearPosition(0);
            RotationData = new V3RotaryPosition(0);
            ScaleData = new V3LinearPosition(0);

            MyCuboidManager = new CuboidManager(this, 0);
            MySpheroidManager = new SpheroidManager(this, 0);

            MyShrapnelManager = new ShrapnelManager(this, 0);
            MyCdVolumeManager = new CdVolumeManager(this, 0);

            this.Reset();
        }

        /// <summary>
        /// Shrapnel is the one part advanced per frame here.
        /// </summary>
        public void UpdateGamePiece()
        {
            this.MyShrapnelManager.Update();
        }

        /// <summary>
        /// While the piece is expired or exploding its model and collision parts are hidden, but
        /// shrapnel is still drawn so explosion debris keeps showing after the piece is gone.
        /// </summary>
        public void Draw(Camera camera)
        {
            if(this.IsExpired == false && this.IsExploding == false)
            {
                this.MyEModel.Draw(camera);
                this.MyCuboidManager.Draw(camera);
                this.MySpheroidManager.Draw(camera);
                this.MyCdVolumeManager.Draw(camera);
            }

            this.MyShrapnelManager.Draw(camera);
        }
    }
}
