/*
 * Builds a collision volume from a vertex list read out of a model text file, places those
 * vertices in world space around an owning game piece, and keeps their axis-aligned bounds in the
 * six min/max fields. The constructor reads its name and slider sets from the shared script,
 * parses the vertices, loads an XNA model, then calls CalculateMinMax once. CdVolumeRotationMatrix
 * and CdVolumePosition feed both CalculateMinMax and Draw, so the bounds and the drawn model
 * follow the same pose: offset rotation, then piece rotation, then piece position plus the rotated
 * offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Materials;
using Outpost_Defender.Sliders;

namespace Outpost_Defender.Collision_Detection
{
    public class CdVolumeSingularity
    {
        #region public variables
        
        public PersistentGamePieceSingularity MyGamePiece { get; set; }
        
        public string MyName { get; set; }
        
        public XnaColorModel MyAmbientColor { get; set; }
        public V3LinearPosition MyScaleModel { get; set; }
        
        /// <summary>
        /// Model-space vertices parsed from the asset text, three comma-separated numbers per
        /// Vector3; CalculateMinMax reads them by the same index as Locations.
        /// </summary>
        List<Vector3> RawVertexData { get; set; }
        
        /// <summary>
        /// World-space copies of RawVertexData, rewritten in place by CalculateMinMax; its Count,
        /// not RawVertexData's, sets how many vertices are placed.
        /// </summary>
        public List<Vector3> Locations { get; set; }
        
        private Model MyXnaModel { get; set; }
        /// <summary>
        /// Absolute bone transforms of MyXnaModel, indexed by bone index; Draw puts each mesh's
        /// parent bone transform in front of the volume transform.
        /// </summary>
        private Matrix[] ModelTransforms { get; set; }

        /// <summary>
        /// Bounds of Locations as of the last CalculateMinMax call; they do not follow the piece
        /// until it is called again. If the asset text lacks either marker the constructor never
        /// calls it and all six stay 0.
        /// </summary>
        public float xMin { get; set; }
        public float xMax { get; set; }
        public float yMin { get; set; }
        public float yMax { get; set; }
        public float zMin { get; set; }
        public float zMax { get; set; }
        
        #endregion public variables

        public V3RotaryPosition MyRotationOffsetModel { get; set; }
        public V3LinearPosition MyPositionOffsetModel { get; set; }
        
        /// <summary>
        /// Offsets are stored as int slider values, so the setter truncates toward zero: 2.7
        /// becomes 2 and -2.7 becomes -2.
        /// </summary>
        public float xPositionOffset { get { return MyPositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal; } set { MyPositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; } }
        /// <summary>
        /// Piece X plus the unrotated offset; with no owning piece the base is 0.
        /// </summary>
        public float xPosition { get { 
            float xBase = 0;
            if (MyGamePiece != null) {
                xBase = MyGamePiece.xPosition;
            }
            return xPositionOffset + xBase; } }
        
        public float yPositionOffset { get { return MyPositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal; } set { MyPositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; } }
        public float yPosition { get { 
            float yBase = 0;
            if (MyGamePiece != null) {
                yBase = MyGamePiece.yPosition;
            }
            return yPositionOffset + yBase; } }

        public float zPositionOffset { get { return MyPositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal; } set { MyPositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; } }
        public float zPosition { get { 
            float zBase = 0;
            if (MyGamePiece != null) {
                zBase = MyGamePiece.zPosition;
            }
            return zPositionOffset + zBase; } }

        public Vector3 PositionOffsetV3{
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set { this.xPositionOffset = value.X;
            this.yPositionOffset = value.Y; 
            this.zPositionOffset = value.Z; }}
        
        /// <summary>
        /// Adds the offset without rotating it, so it agrees with CdVolumePosition only while the
        /// combined rotation is the identity.
        /// </summary>
        public Vector3 PositionV3 { get{ return new Vector3(this.xPosition, this.yPosition, zPosition); }}

        private Vector3 RotationOffset = Vector3.Zero;
              
        #region Constructor

        /// <summary>
        /// MyName takes the next script directive and each V3LinearPosition(0) below takes further
        /// ones, so reordering these constructions shifts which values each one receives.
        /// </summary>
        public CdVolumeSingularity(CdVolumeManager manager, int idx)
        {
            if(manager.MyGamePiece != null) 
                MyGamePiece = manager.MyGamePiece;

            MyName = Program.Script.Directives[Program.Script.Index++];

            MyAmbientColor = new XnaColorModel(0);

            MyPositionOffsetModel = new V3LinearPosition(0);
            MyRotationOffsetModel = new V3RotaryPosition(0);
            MyScaleModel = new V3LinearPosition(0);

            string assetName = "Game/Transparent Cube.fbx";
            string xnaAssetName = "Models/Cuboids/Transparent Cube";

            // A missing asset file is passed on to the caller, since Draw and CalculateMinMax
            // need RawVertexData, Locations and MyXnaModel.
            try
            {
                // The whole asset is read as text; only the part between the first "Vertices:" and
                // the first "Polygon" is parsed.
                Stream stream = TitleContainer.OpenStream(assetName);
                StreamReader reader = new StreamReader(stream);
                string contents = reader.ReadToEnd();
                stream.Close();

                string VertexListHeader = "Vertices:";

                int vertexIndexStart = contents.IndexOf(VertexListHeader);
                int vertexIndexEnd = contents.IndexOf("Polygon");

                string vertexListString;

                // When either marker is missing, RawVertexData and Locations stay null and no
                // bounds are computed, but the XNA model below still loads.
                if (vertexIndexStart > -1 && vertexIndexEnd > -1)
                {
                    vertexListString =
                        contents.Substring(vertexIndexStart + VertexListHeader.Length,
                            vertexIndexEnd - (vertexIndexStart + VertexListHeader.Length));

                    string[] xyzArray = vertexListString.Split(',');

                    RawVertexData = new List<Vector3>();

                    // Takes complete triples only: text of 1,2,3,4,5,6,7 splits into seven items,
                    // the loop runs for i = 0 and 3, and the lone 7 is dropped.
                    for (int i = 0; i + 2 < xyzArray.Length; i += 3)
                    {
                        float x = Math.ToFloat(xyzArray[i]);
                        float y = Math.ToFloat(xyzArray[i + 1]);
                        float z = Math.ToFloat(xyzArray[i + 2]);

                        RawVertexData.Add(new Vector3(x, y, z));
                    }

                    // With no owning piece Locations stays empty, leaving the bounds at
                    // MaxValue/MinValue, an empty inverted box. Otherwise CalculateMinMax places
                    // one location per vertex and takes the bounds from them.
                    Locations = MyGamePiece != null ? new List<Vector3>(RawVertexData) : new List<Vector3>();
                    CalculateMinMax();
                }

                // ContentManager caches by asset name, so every volume shares this Model and its
                // effects; Draw sets each effect's parameters right before drawing its mesh.
                MyXnaModel = Program.MyArialGuardian.Content.Load<Model>(xnaAssetName);

                ModelTransforms = new Matrix[MyXnaModel.Bones.Count];
                MyXnaModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);
            }
            catch (FileNotFoundException)
            {
                throw;
            }
        }
        #endregion constructor

        /// <summary>
        /// Places Locations again from the piece's current position and rotation, then recomputes
        /// the bounds from them; with an empty list the bounds stay inverted (min above max), and a
        /// null list throws.
        /// </summary>
        public void CalculateMinMax()
        {
            // Scale, then the same rotation and position that Draw uses; row-vector matrices apply
            // left to right, so changing the order moves the vertices.
            Matrix placement = CdVolumeRotationMatrix * Matrix.CreateTranslation(CdVolumePosition);
            // Seeded with the extreme values so the first placed vertex sets all six bounds.
            xMin = float.MaxValue;
            yMin = float.MaxValue;
            zMin = float.MaxValue;
            xMax = float.MinValue;
            yMax = float.MinValue;
            zMax = float.MinValue;

            for (int cnt = 0; cnt < Locations.Count; cnt++)
            {
                // Scales component-wise in model space, then rotates and translates.
                // MyScaleModel.ScaleV3 is a cached vector refreshed by SetScaleV3, so slider
                // writes made without that call are not seen here.
                Vector3 V3 = Locations[cnt] = Vector3.Transform(RawVertexData[cnt] * MyScaleModel.ScaleV3, placement);


                if (xMin > V3.X)
                    xMin = V3.X;

                if (yMin > V3.Y)
                    yMin = V3.Y;

                if (zMin > V3.Z)
                    zMin = V3.Z;

                if (xMax < V3.X)
                    xMax = V3.X;

                if (yMax < V3.Y)
                    yMax = V3.Y;

                if (zMax < V3.Z)
                    zMax = V3.Z;
            }
        }

        private float rxRotationOffset { get{ return RotationOffset.X; } }
        private float ryRotationOffset { get { return RotationOffset.Y; } }
        private float rzRotationOffset { get { return RotationOffset.Z; } }

        public Vector3 SelectedRotation
        {
            get{ 
                if(MyGamePiece != null)
                    return MyGamePiece.RotationV3;
                else 
                    return Vector3.Zero;
            }
        }
        public Vector3 SelectedPosition { 
            get { 
                if(MyGamePiece != null)
                    return MyGamePiece.PositionV3;
                else
                    return Vector3.Zero;
            }
        }

        /// <summary>
        /// Yaw takes Y, pitch X and roll Z from each rotation vector. The volume's own offset
        /// rotation is applied first and the piece rotation second, so the offset turns with the
        /// piece.
        /// </summary>
        private Matrix CdVolumeRotationMatrix { get{
                    return Matrix.CreateFromYawPitchRoll(ryRotationOffset, rxRotationOffset,
                                   rzRotationOffset) * Matrix.CreateFromYawPitchRoll(SelectedRotation.Y,
                        SelectedRotation.X, SelectedRotation.Z);
            }
        }

        /// <summary>
        /// With the piece at (100,0,0), offset (10,0,0) and a piece yaw of pi/2, the offset turns
        /// to (0,0,-10) and the result is (100,0,-10); with no piece the position and rotation
        /// bases are zero.
        /// </summary>
        public Vector3 CdVolumePosition { get {
                Vector3 pieceRelativePos = SelectedPosition;

                Vector3 rotatedOffset = Vector3.Transform(this.PositionOffsetV3, CdVolumeRotationMatrix);

                Vector3 position = pieceRelativePos + rotatedOffset;

                return position;
            }
        }

        public void Draw(Camera camera)
        {

            // Same scale, rotation and translation order as CalculateMinMax, so the drawn model
            // lines up with Locations and the bounds.
            Vector3 position = this.CdVolumePosition;

            //http://msdn.microsoft.com/en-us/library/microsoft.xna.framework.matrix.aspx
            Matrix transformation = Matrix.CreateScale(this.MyScaleModel.ScaleV3) *
                                    CdVolumeRotationMatrix * 
                                    Matrix.CreateTranslation(position);
            foreach (ModelMesh mesh in MyXnaModel.Meshes)
            {
                // The bone's absolute transform comes first so each mesh keeps its place within
                // the model before the volume pose is applied.
                Matrix worldMatrix = this.ModelTransforms[mesh.ParentBone.Index] * transformation;

                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    // Only BasicEffect parts get the camera, lighting and color here; parts with
                    // other effects are drawn with the settings they already carry.
                    if (meshPart.Effect is BasicEffect)
                    {
                        BasicEffect effect = (BasicEffect) meshPart.Effect;

                        effect.World = worldMatrix;
                        effect.View = camera.View;
                        effect.Projection = camera.Projection;

                        effect.EnableDefaultLighting();
                        effect.Alpha = this.MyAmbientColor.Alpha;

                        this.MyAmbientColor.SetVector3();
                        effect.AmbientLightColor = this.MyAmbientColor.AsVector3;
                        
                        // Diffuse is fixed at white, so color differences between volumes come
                        // from the ambient color and alpha taken from MyAmbientColor.
                        effect.DiffuseColor = new Vector3(1f);

                        meshPart.Effect = effect;
                    }
                }

                mesh.Draw();
            }
        }
    }
}
