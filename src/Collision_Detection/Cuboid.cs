/*
 * Models a box-shaped collision volume that follows a game piece, player or NPC parent and can be
 * drawn as a transparent cube. The constructor copies the parents from its CuboidManager and takes
 * a name from the script. It then calls init, which reads the cube's vertex list as text from an
 * FBX file, builds world corners and face planes with RefreshFaces, and sets up edge pairs,
 * distance arrays and the drawn model. World placement combines the parent's position and rotation
 * with this cuboid's own offsets and scale. Locations and Faces hold the result of the latest
 * RefreshFaces call, so it has to run again after the parent moves.
 */
#region Using Statements
using System; using Outpost_Defender.Cs;
using Microsoft.Xna.Framework; using Outpost_Defender.Sliders; using Outpost_Defender.Game; using Outpost_Defender.Materials; using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics; using Outpost_Defender.Npc; using Outpost_Defender.Game_Piece;
using Microsoft.Xna.Framework.Input; using Outpost_Defender.Game_Player;
using System.IO; using Microsoft.Xna.Framework.Content;
#endregion

namespace Outpost_Defender.Collision_Detection
{
    public class Cuboid
    {
        /// <summary>
        /// Side indices address Faces and the second dimension of Distances. The face stored at
        /// each index in RefreshFaces is built from three corners on that named side; for example,
        /// TopSide uses rightUpBack, leftUpBack and rightUpFront.
        /// </summary>
        public const int TopSide = 0; public const int RightSide = 1; public const int BackSide = 2; public const int LeftSide = 3; public const int FrontSide = 4;
        public const int BottomSide = 5; public const int NumberSides = 6;

        /// <summary>
        /// Returns str.NotFound for any index outside 0 to 5.
        /// </summary>
        public static string SideName(int sideIndex)
        {
            switch (sideIndex)
            {
                case TopSide: return "Top";
                case RightSide: return "Right";
                case BackSide: return "Back";
                case LeftSide: return "Left";
                case FrontSide: return "Front";
                case BottomSide: return "Bottom";
                default: return str.NotFound;
            }
        }

        /// <summary>
        /// Corner indices address Locations, so the i-th vertex read from the model file is treated
        /// as the corner numbered i here. Face planes, edge pairs and ReferenceDistances all rely
        /// on this order.
        /// </summary>
        public const int rightUpBack = 0; public const int rightDownBack = 1; public const int leftDownBack = 2; public const int leftUpBack = 3;
        public const int rightUpFront = 4; public const int rightDownFront = 5; public const int leftDownFront = 6; public const int leftUpFront = 7;
        public const int NumberCorners = 8;

        public static string CornerName(int cornerIndex)
        {
            switch (cornerIndex)
            {
                case rightUpBack: return "RightUpBack";
                case rightDownBack: return "RightDownBack";
                case leftDownBack: return "LeftDownBack";
                case leftUpBack: return "LeftUpBack";
                case rightUpFront: return "RightUpFront";
                case rightDownFront: return "RightDownFront";
                case leftDownFront: return "LeftDownFront";
                case leftUpFront: return "LeftUpFront";
                default: return str.NotFound;
            }
        }

        /// <summary>
        /// Index the second dimension of ParallelSideDistances, one per pair of opposite sides.
        /// </summary>
        public const int TopBottomIndex = 0; public const int LeftRightIndex = 1; public const int FrontBackIndex = 2;
        public const int NumberSideComparisons = 3;
        /// <summary>
        /// Matches the twelve corner pairs listed in EdgeIndices during init.
        /// </summary>
        public const int NumberEdges = 12;

        public static string SideComparisonName(int sideIndex)
        {
            switch (sideIndex)
            {
                case TopBottomIndex: return "Top-Bottom";
                case LeftRightIndex: return "Left-Right";
                case FrontBackIndex: return "Front-Back";
                default: return str.NotFound;
            }
        }

        public PersistentGamePieceSingularity MyGamePieceParent { get; set; }
        public GamePlayerSingularity MyGamePlayerParent { get; set; }
        public NpcSingularity MyNpcParent { get; set; }
        public string MyName { get; set; }
        public XnaColorModel AmbientColor { get; set; }
        public Vector3 Center { get; set; }
        public List<Vector3> RawVertexData { get; set; }
        public List<Vector3> Locations { get; set; }
        public CoPlane[] Faces { get; set; }
        public List<VertexIndexPair> EdgeIndices { get; set; }
        public List<LineSegment3D> Edges { get; set; }
        public float[,] Distances { get; set; } //measured signed along the normal
        /// <summary>
        /// Lengths of the three edges meeting at corner 0: toward rightDownBack (up-down),
        /// leftUpBack (left-right) and rightUpFront (back-front).
        /// </summary>
        public float[] ReferenceDistances { get; set; }
        public float[,] ParallelSideDistances { get; set; }
        /// <summary>
        /// Allocated in init as [edge, side, 2].
        /// </summary>
        public float[,,] EdgeDistances { get; set; }

        private Model MyXModel { get; set; }
        private Matrix[] ModelTransforms { get; set; }

        public V3LinearPosition PositionOffsetModel { get; set; }
        /// <summary>
        /// Each position offset is stored in a slider axis as an int, so the setter truncates:
        /// setting 2.7 stores 2, and setting -1.5 stores -1.
        /// </summary>
        public float xPositionOffset { get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal; } set { PositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; } }
        /// <summary>
        /// Parent coordinate plus offset. If both a game-piece parent and a player parent are set,
        /// the player's value wins because it is assigned last. An NPC parent is not read here, so
        /// for an NPC this returns only the offset.
        /// </summary>
        public float xPosition { get { float p_f = 0.0f; if (MyGamePieceParent != null) p_f = MyGamePieceParent.xPosition; if (MyGamePlayerParent != null) p_f = MyGamePlayerParent.xPosition; return p_f + xPositionOffset; } }
        public float yPositionOffset { get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal; } set { PositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; } }
        public float yPosition { get { float p_f = 0.0f; if (MyGamePieceParent != null) p_f = MyGamePieceParent.yPosition; if (MyGamePlayerParent != null) p_f = MyGamePlayerParent.yPosition; return p_f + yPositionOffset; } }
        public float zPositionOffset { get { return PositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal; } set { PositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; } }
        public float zPosition { get { float p_f = 0.0f; if (MyGamePieceParent != null) p_f = MyGamePieceParent.zPosition; if (MyGamePlayerParent != null) p_f = MyGamePlayerParent.zPosition; return p_f + zPositionOffset; } }
        public Vector3 PositionV3 { get { return new Vector3(xPosition, yPosition, zPosition); } }
        public Vector3 PositionOffsetV3 { get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); } set { xPositionOffset = value.X; yPositionOffset = value.Y; zPositionOffset = value.Z; } }

        public V3RotaryPosition RotationOffsetModel { get; set; }
        /// <summary>
        /// Rotation offsets are stored as floats and are not truncated like the position offsets.
        /// </summary>
        public float xRotationOffset { get { return RotationOffsetModel.xRotation; } set { RotationOffsetModel.xRotation = value; } }
        public float xRotation { get { float p_f = 0.0f; if (MyGamePieceParent != null) p_f = MyGamePieceParent.xRotation; if (MyGamePlayerParent != null) p_f = MyGamePlayerParent.xRotation; return p_f + xRotationOffset; } }
        public float yRotationOffset { get { return RotationOffsetModel.yRotation; } set { RotationOffsetModel.yRotation = value; } }
        public float yRotation { get { float p_f = 0.0f; if (MyGamePieceParent != null) p_f = MyGamePieceParent.yRotation; if (MyGamePlayerParent != null) p_f = MyGamePlayerParent.yRotation; return p_f + yRotationOffset; } }
        public float zRotationOffset { get { return RotationOffsetModel.zRotation; } set { RotationOffsetModel.zRotation = value; } }
        public float zRotation { get { float p_f = 0.0f; if (MyGamePieceParent != null) p_f = MyGamePieceParent.zRotation; if (MyGamePlayerParent != null) p_f = MyGamePlayerParent.zRotation; return p_f + zRotationOffset; } }
        public Vector3 RotationV3 { get { return new Vector3(xRotation, yRotation, zRotation); } }
        public Vector3 RotationOffsetV3 { get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); } set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; } }

        public V3LinearPosition MyScale { get; set; }
        public Vector3 ScaleV3 { get { return MyScale.ScaleV3; } set { MyScale.SetScaleV3(value); } }

        public Vector3 SelectedRotation
        {
            // Parent priority is game piece, then player (its run-time values), then the NPC's
            // path manager. With no parent, the cuboid uses the origin and no rotation.
            get { if (MyGamePieceParent != null) return MyGamePieceParent.RotationV3; if (MyGamePlayerParent != null) return MyGamePlayerParent.RunTimeRotation; if (MyNpcParent != null) return MyNpcParent.MyPathPointManager.CurrentRotation; return Vector3.Zero; }
        }
        public Vector3 SelectedPosition
        {
            get { if (MyGamePieceParent != null) return MyGamePieceParent.PositionV3; if (MyGamePlayerParent != null) return MyGamePlayerParent.RunTimePosition; if (MyNpcParent != null) return MyNpcParent.MyPathPointManager.CurrentPosition; return Vector3.Zero; }
        }

        /// <summary>
        /// Precondition: Faces must already be a six-slot array and RawVertexData must hold at
        /// least eight vertices.
        /// </summary>
        public void RefreshFaces()
        {
            Locations = new List<Vector3>();           
            // The parent rotation and the offset rotation are added angle by angle and turned into
            // one yaw-pitch-roll matrix, with yaw from Y, pitch from X and roll from Z.
            Vector3 rotation = (SelectedRotation + RotationOffsetV3);          
            Matrix RotationMatrix = Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z);           
            for (int i = 0; i < RawVertexData.Count; i++)
            {
                // The position offset is turned by the same rotation before it is added. For
                // example, an offset of (0, 0, 1) under a yaw of π/2 ends up at (1, 0, 0) from the
                // parent position.
                Vector3 Position = SelectedPosition + Vector3.Transform(PositionOffsetV3, RotationMatrix);
                Locations.Add(Vector3.Transform(RawVertexData[i], Matrix.CreateScale(MyScale.ScaleV3) * RotationMatrix * Matrix.CreateTranslation(Position)));
            }
            Faces[0] = new CoPlane(Locations[0], Locations[3], Locations[4]);
            Faces[1] = new CoPlane(Locations[0], Locations[1], Locations[4]);
            Faces[2] = new CoPlane(Locations[2], Locations[1], Locations[0]);
            Faces[3] = new CoPlane(Locations[3], Locations[2], Locations[7]);
            Faces[4] = new CoPlane(Locations[6], Locations[5], Locations[4]);
            Faces[5] = new CoPlane(Locations[1], Locations[2], Locations[5]);
            // Edge lengths are recomputed from the new corners each time, so they follow changes
            // in scale.
            ReferenceDistances = new float[3];
            ReferenceDistances[0] = Vector3.Distance(Locations[0], Locations[1]);
            ReferenceDistances[1] = Vector3.Distance(Locations[0], Locations[3]);
            ReferenceDistances[2] = Vector3.Distance(Locations[0], Locations[4]);
        }

        /// <summary>
        /// Content path of the cube model that Draw renders. fnTransparentCube is a cube file read
        /// as plain text for its vertex list.
        /// </summary>
        private string cpTransparentCube = "Models/Cuboids/Transparent Cube";
        private string fnTransparentCube = "Game/Transparent Cube.fbx";
        
        private void init()
        {
            try
            {
                // Only FileNotFoundException is caught. A missing file sets Program.CompileError
                // and leaves Faces, Edges and the model unset.
                Stream stream = TitleContainer.OpenStream(fnTransparentCube);
                StreamReader sr = new StreamReader(stream);
                string tempTextFromFile = sr.ReadToEnd();
                stream.Close();
                string startStr = "Vertices:";
                // The vertex data is the text between the first "Vertices:" and the first
                // "Polygon". RefreshFaces below needs RawVertexData, so the file must contain both
                // markers.
                int start = tempTextFromFile.IndexOf(startStr);
                int end = tempTextFromFile.IndexOf("Polygon");
                if (start > -1 && end > -1)
                {
                    int adjStartPt = start + startStr.Length;
                    string tempVertData = tempTextFromFile.Substring(adjStartPt, end - adjStartPt);
                    string[] vert = tempVertData.Split(',');
                    RawVertexData = new List<Vector3>();                     
                    // Values are taken three at a time as x, y and z. The count must be a multiple
                    // of three: with a trailing partial group, vert[i + 1] or vert[i + 2] would
                    // index past the end and throw.
                    for (int i = 0; i < vert.Length; i += 3)
                    {
                        float xf = Math.ToFloat(vert[i]);
                        float yf = Math.ToFloat(vert[i + 1]);
                        float zf = Math.ToFloat(vert[i + 2]);
                        RawVertexData.Add(new Microsoft.Xna.Framework.Vector3(xf, yf, zf));
                    }
                    Locations = new List<Vector3>();
                    if (MyGamePieceParent != null)
                    {
                        for (int i = 0; i < RawVertexData.Count; i++)
                        {
                            Locations.Add(Vector3.Transform(RawVertexData[i] * MyScale.ScaleV3, Matrix.CreateRotationX(MyGamePieceParent.xRotation + xRotationOffset) * Matrix.CreateRotationY(MyGamePieceParent.yRotation + yRotationOffset) * Matrix.CreateRotationZ(MyGamePieceParent.zRotation + zRotationOffset) * Matrix.CreateTranslation(MyGamePieceParent.PositionV3 + PositionOffsetV3)));
                        }
                    }
                    if (MyGamePlayerParent != null)
                    {
                        for (int i = 0; i < RawVertexData.Count; i++)
                        {
                            Locations.Add(Vector3.Transform(RawVertexData[i] * MyScale.ScaleV3, Matrix.CreateRotationX(MyGamePlayerParent.xRotation + xRotationOffset) * Matrix.CreateRotationY(MyGamePlayerParent.yRotation + yRotationOffset) * Matrix.CreateRotationZ(MyGamePlayerParent.zRotation + zRotationOffset) * Matrix.CreateTranslation(MyGamePlayerParent.RunTimePosition + PositionOffsetV3)));
                        }
                    }
                }

                // The Faces array must exist before RefreshFaces, which only fills its slots.
                // RefreshFaces also replaces Locations with a new list, so from here on the
                // corners come from its transform.
                Faces = new CoPlane[NumberSides];
                RefreshFaces();
                // Filled by CollisionDetection.UpdateDistancesToSlave with one signed distance per
                // corner and face.
                Distances = new float[NumberCorners, NumberSides];
                ParallelSideDistances = new float[NumberCorners, NumberSideComparisons];
                ReferenceDistances = new float[3];
                ReferenceDistances[0] = Vector3.Distance(Locations[0], Locations[1]);
                ReferenceDistances[1] = Vector3.Distance(Locations[0], Locations[3]);
                ReferenceDistances[2] = Vector3.Distance(Locations[0], Locations[4]);
                // Twelve corner pairs; in each pair the two corners differ in exactly one of
                // up/down, left/right or back/front, so every pair is one box edge.
                EdgeIndices = new List<VertexIndexPair> { 
              new VertexIndexPair(rightUpBack, rightDownBack), new VertexIndexPair(rightUpBack, leftUpBack), new VertexIndexPair(rightUpBack, rightUpFront),
              new VertexIndexPair(rightDownBack, leftDownBack), new VertexIndexPair(rightDownBack, rightDownFront), new VertexIndexPair(leftDownBack, leftUpBack), 
              new VertexIndexPair(leftDownBack, leftDownFront), new VertexIndexPair(leftUpBack, leftUpFront), new VertexIndexPair(rightUpFront, rightDownFront), 
              new VertexIndexPair(rightUpFront, leftUpFront), new VertexIndexPair(rightDownFront, leftDownFront), new VertexIndexPair(leftDownFront, leftUpFront)
            };
                EdgeDistances = new float[Cuboid.NumberEdges, Cuboid.NumberSides, 2];
                // Each segment copies two corner positions as they are now. Vector3 is a value
                // type and RefreshFaces does not rebuild Edges, so these segments keep the
                // positions from init.
                Edges = new List<LineSegment3D>();
                for (int i = 0; i < NumberEdges; i++)
                {
                    Edges.Add(new LineSegment3D(Locations[EdgeIndices[i].StartVertexIndex], Locations[EdgeIndices[i].DirectionVertexIndex]));
                }                
                // The bone transforms are copied once here, and Draw reuses them every frame.
                MyXModel = Program.MyArialGuardian.Content.Load<Model>(cpTransparentCube);
                ModelTransforms = new Matrix[MyXModel.Bones.Count];
                MyXModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);
            }
            catch (FileNotFoundException)
            {
                Program.CompileError = 1;
            }
        }
        public static float CollisionDetectionDistance = 1.0f;

        public Cuboid(CuboidManager manager, int index)
        {
            if (manager.MyGamePieceParent != null)
                MyGamePieceParent = manager.MyGamePieceParent;
            if (manager.MyGamePlayerParent != null)
                MyGamePlayerParent = manager.MyGamePlayerParent;
            if (manager.MyNpcParent != null)
                MyNpcParent = manager.MyNpcParent;
            // Reads the current script directive as this cuboid's name, then advances the shared
            // index. Cuboids therefore take names in the order they are constructed.
            MyName = Program.Script.Directives[Program.Script.Index++];
            AmbientColor = new XnaColorModel(0);
            // The offset, rotation and scale models are created before init because init and
            // RefreshFaces read MyScale and the offsets.
            PositionOffsetModel = new V3LinearPosition(0);
            RotationOffsetModel = new V3RotaryPosition(0);
            MyScale = new V3LinearPosition(0);
            init();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Builds two matrices, the offset rotation and the parent rotation. With XNA's row
        /// vectors, the offset rotation is applied first.
        /// </summary>
        private Matrix cuboidRotationMatrix
        { 
            get { return Matrix.CreateFromYawPitchRoll(yRotationOffset, xRotationOffset, zRotationOffset) * Matrix.CreateFromYawPitchRoll(SelectedRotation.Y, SelectedRotation.X, SelectedRotation.Z); }
        }

        public Vector3 CuboidPosition
        {
            get
            {
                // Example: with the parent at (10, 0, 0), no rotation and an offset of (1, 0, 0),
                // the result is (11, 0, 0). With a parent yaw of π/2 it becomes (10, 0, -1).
                Vector3 Position = SelectedPosition + Vector3.Transform(PositionOffsetV3, cuboidRotationMatrix);
                return Position;
            }
        }

        /// <summary>
        /// Renders the cube model scaled, then rotated, then placed at CuboidPosition, with each
        /// mesh first applying its own bone transform from ModelTransforms.
        /// </summary>
        public void Draw(Camera camera)
        {
            Vector3 Position = CuboidPosition;
            Matrix WorldMatrix = Matrix.CreateScale(MyScale.ScaleV3) * cuboidRotationMatrix * Matrix.CreateTranslation(Position);
            foreach (ModelMesh mesh in MyXModel.Meshes)
            {
                Matrix FinalWorldMatrix = ModelTransforms[mesh.ParentBone.Index] * WorldMatrix;                
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // Only BasicEffect parts get camera, lighting and colour settings; any other
                    // effect draws with the settings it already has.
                    if (part.Effect is BasicEffect)
                    {
                        BasicEffect effect = (BasicEffect)part.Effect;
                        effect.World = FinalWorldMatrix;
                        effect.View = camera.View;
                        effect.Projection = camera.Projection;
                        effect.EnableDefaultLighting();
                        effect.Alpha = AmbientColor.Alpha;
                        // SetVector3 is called before AsVector3 is read for the ambient light
                        // colour.
                        AmbientColor.SetVector3();
                        effect.AmbientLightColor = AmbientColor.AsVector3;
                        effect.DiffuseColor = new Vector3(1.0f);
                        part.Effect = effect;
                        
                    }
                }
                // Called once per mesh, after every part's effect has been set.
                mesh.Draw();
            }
            
        }
    }
}
