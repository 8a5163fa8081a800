/*
 * Draws a sphere model that follows whichever object owns its SpheroidManager. The owner's
 * position and rotation come from the first non-null of game piece, player, NPC, alien missile and
 * human missile. The sphere's integer position offset is turned into the owner's frame and added,
 * and a radius model supplies the per-axis scale. Both constructors load the same model and cache
 * its bone transforms. Draw lights each BasicEffect part with the configurable ambient colour and
 * alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Materials;
using Outpost_Defender.Npc;
using Outpost_Defender.Sliders;

namespace Outpost_Defender.Collision_Detection
{
    public class SpheroidSingularity
    {
        private bool isVisible;
        public SpheroidManager MySpheroidManager { get; set; }
        public GamePlayerSingularity MyGamePlayer { get; set; }
        public PersistentGamePieceSingularity MyGamePiece { get; set; }
        public NpcSingularity MyNpc { get; set; }
        public HumanMissile MyHumanMissile { get; set; }
        public AlienMissileSingularity MyAlienMissile { get; set; }
        public string MyName { get; set; }
        public XnaColorModel AmbientColor { get; set; }
        public V3LinearPosition MyPositionOffsetModel { get; set; }
        public V3LinearPosition MyRadiusModel { get; set; }
        public Model MyXnaModel { get; set; }
        public Microsoft.Xna.Framework.Matrix[] ModelTransforms { get; set; }
        public int MyIndex { get; set; }
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
            }
        }
        public float xPositionOffset
        {
            // Offsets are stored as integer slider values. The setter truncates toward zero, so
            // 2.6 becomes 2.
            get { return MyPositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal; }
            set { MyPositionOffsetModel.Axes3D[Program.MaterialIndex.xAxis].SliderVal = (int)value; }
        }
        public float yPositionOffset
        {
            get { return MyPositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal; }
            set { MyPositionOffsetModel.Axes3D[Program.MaterialIndex.yAxis].SliderVal = (int)value; }
        }
        public float zPositionOffset
        {
            get { return MyPositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal; }
            set { MyPositionOffsetModel.Axes3D[Program.MaterialIndex.zAxis].SliderVal = (int)value; }
        }
        public Vector3 PositionOffset
        {
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set
            {
                xPositionOffset = value.X;
                yPositionOffset = value.Y;
                zPositionOffset = value.Z;
            }
        }
        private void CreateXnaModel()
        {
            // Called by both constructors. Absolute bone transforms are copied once here, and Draw
            // reuses them every frame, multiplying each mesh by its bone's entry.
            MyXnaModel = Program.MyArialGuardian.Content.Load<Model>("Models/Cuboids/SphereRedTransparent");
            ModelTransforms = new Microsoft.Xna.Framework.Matrix[MyXnaModel.Bones.Count];
            MyXnaModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);
        }
        /// <summary>
        /// Script-driven constructor. It takes one directive from the shared Program.Script cursor
        /// as the name, and starts offset, radius and ambient colour at zero. Only the piece,
        /// player and NPC owners are taken, so the missile owners stay null.
        /// </summary>
        public SpheroidSingularity(SpheroidManager manager, int index, float x)
        {
            MySpheroidManager = manager;
            MyIndex = index;
            if (manager.MyGamePiece != null)
            {
                MyGamePiece = manager.MyGamePiece;
            }
            if (manager.MyGamePlayer != null)
            {
                MyGamePlayer = manager.MyGamePlayer;
            }
            if (manager.MyNpc != null)
            {
                MyNpc = manager.MyNpc;
            }
            MyName = Program.Script.Directives[Program.Script.Index++];
            AmbientColor = new XnaColorModel(0);
            MyPositionOffsetModel = new V3LinearPosition(0f);
            MyRadiusModel = new V3LinearPosition(0f);
            CreateXnaModel();
        }
        /// <summary>
        /// Names the sphere by its index and copies all five owner references as they are. It
        /// starts with zero offset, a radius of 10 on every axis and an ambient level of 0.1.
        /// </summary>
        public SpheroidSingularity(SpheroidManager manager, int index)
        {
            MySpheroidManager = manager;
            MyIndex = index;
            MyName = MyIndex.ToString();
            MyGamePiece = MySpheroidManager.MyGamePiece;
            MyGamePlayer = MySpheroidManager.MyGamePlayer;
            MyNpc = MySpheroidManager.MyNpc;
            MyHumanMissile = MySpheroidManager.MyHumanMissile;
            MyAlienMissile = MySpheroidManager.MyAlienMissile;
            MyPositionOffsetModel = new V3LinearPosition(Vector3.Zero, "Position Offset");
            MyRadiusModel = new V3LinearPosition(new Vector3(10), "Radius");
            AmbientColor = new XnaColorModel(0.1f, "Ambient Color");
            CreateXnaModel();
        }
        public Vector3 SelectedRotation
        {
            get
            {
                // Priority is game piece, player, NPC, alien missile, human missile. With no
                // owner, the sphere keeps the world orientation.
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
                if (MyAlienMissile != null)
                {
                    return MyAlienMissile.CurrentRotation;
                }
                if (MyHumanMissile != null)
                {
                    return MyHumanMissile.InFlightRotation;
                }
                return Vector3.Zero;
            }
        }
        public Vector3 SelectedPosition
        {
            get
            {
                // Uses the same order as SelectedRotation, so both values come from the same
                // owner.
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
                if (MyAlienMissile != null)
                {
                    return MyAlienMissile.CurrentPosition;
                }
                if (MyHumanMissile != null)
                {
                    return MyHumanMissile.InFlightPosition;
                }
                return Vector3.Zero;
            }
        }
        public Matrix SpheroidRotationMatrix
        {
            get
            {
                // The sphere turns with its owner; the radius only scales it, in Draw.
                return Matrix.CreateFromYawPitchRoll(SelectedRotation.Y, SelectedRotation.X, SelectedRotation.Z);
            }
        }
        public void Draw(Camera camera)
        {
            Vector3 selectedPosition = SelectedPosition;
            Matrix rotateMatrix = SpheroidRotationMatrix;
            // The offset has no rotation or drift of its own. An offset of (0,0,5) on an owner
            // yawed by π/2 ends up about 5 units along +X from the owner.
            Vector3 selectedEffectPosition = selectedPosition + Vector3.Transform(PositionOffset, rotateMatrix);
            // The radius acts only as scale. It is applied before the rotation, so a non-uniform
            // radius stretches along the owner's axes.
            Matrix spheroidWorldMatrix = Matrix.CreateScale(MyRadiusModel.ScaleV3) * rotateMatrix *
                Matrix.CreateTranslation(selectedEffectPosition);
            BasicEffect basicEffect;
            Matrix meshWorld;
            foreach (ModelMesh mesh in MyXnaModel.Meshes)
            {
                meshWorld = ModelTransforms[mesh.ParentBone.Index] * spheroidWorldMatrix;
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // Only BasicEffect parts are configured; a part with any other effect draws
                    // with the settings it already has.
                    if (part.Effect is BasicEffect)
                    {
                        basicEffect = (BasicEffect)part.Effect;
                        basicEffect.World = meshWorld;
                        basicEffect.View = camera.View;
                        basicEffect.Projection = camera.Projection;
                        // Default lighting is enabled first so that the ambient colour, alpha and
                        // diffuse set next replace the values EnableDefaultLighting assigns.
                        // AmbientColor.SetVector3 is called before AsVector3 and Alpha are read,
                        // on every part in every frame.
                        basicEffect.EnableDefaultLighting();
                        AmbientColor.SetVector3();
                        basicEffect.AmbientLightColor = AmbientColor.AsVector3;
                        basicEffect.Alpha = AmbientColor.Alpha;
                        basicEffect.DiffuseColor = new Vector3(0.9f, 0.9f, 0.9f);
                        part.Effect = basicEffect;
                    }
                }
                // Runs once per mesh, after all of its parts are configured.
                mesh.Draw();
            }
        }
    }
}
