/*
 * Wraps an XNA Model loaded through the content manager. It keeps each bone's absolute transform
 * and one eMesh per mesh, and draws them at the transform of whichever object owns it.
 * Script-driven constructors consume directives from the shared script cursor before loading,
 * while the asset-name constructors take the path directly and consume none. At draw time, the
 * scale, rotation and position properties check the owner references in one fixed order: game
 * piece, player, NPC, alien missile, human missile, menu option. The first one set is used,
 * falling back to unit scale, zero rotation and the origin. These properties never consult the
 * shrapnel, cuboid or spheroid references.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Npc;
using Outpost_Defender.Menus;

namespace Outpost_Defender.Materials
{
    public class eModel
    {
        public GamePlayerSingularity MyGamePlayer { get; set; }
        public PersistentGamePieceSingularity MyGamePiece { get; set; }
        public ShrapnelSingularity MyShrapnel { get; set; }
        public Cuboid MyCuboid { get; set; }
        public SpheroidSingularity MySpheroid { get; set; }
        public AlienMissileSingularity MyAlienMissile { get; set; }
        public HumanMissile MyHumanMissile { get; set; }
        public NpcSingularity MyNpc { get; set; }
        public ItemOption MyMenuItemOption { get; set; }

        public string MyName { get; set; }
        public string MyAssetName { get; set; }
        public Model BaseModel { get; set; }
        public Matrix[] ModelTransforms { get; set; }
        public List<eMesh> MyMeshes { get; set; }
        public BoundingSphere MyBoundingSphere { get; set; }

        /// <summary>
        /// Scratch matrices reused by the first Draw overload on each call instead of locals.
        /// </summary>
        Matrix baseWorld;
        Matrix localWorld;

        #region BoundingSphere
        /// <summary>
        /// Merges every mesh's sphere, moved into model space by its bone transform, into one
        /// sphere. Because the starting sphere has zero radius at the origin, the result always
        /// contains the origin. ModelTransforms must be filled before this runs.
        /// </summary>
        void buildBoundingSphere()
        {
            BoundingSphere sphere = new BoundingSphere(Vector3.Zero, 0);
            foreach ( ModelMesh mesh in BaseModel.Meshes)
            {
                BoundingSphere transformed = mesh.BoundingSphere.Transform(ModelTransforms[ mesh.ParentBone.Index ]);
                sphere = BoundingSphere.CreateMerged(sphere, transformed );
            }
            MyBoundingSphere = sphere;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Loads the model named by the current directive, skips the directive after it, and
        /// creates the meshes. CopyAbsoluteBoneTransformsTo needs an array with one slot per bone
        /// and fills each slot with that bone's transform relative to the model root.
        /// buildBoundingSphere is called only from here.
        /// </summary>
        private void initByScript()
        {
            this.BaseModel = Program.MyArialGuardian.Content.Load<Model>( Program.Script.Directives[ Program.Script.Index++ ] );
            this.ModelTransforms = new Matrix[ this.BaseModel.Bones.Count ];
            this.BaseModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);
            this.MyMeshes = new List<eMesh>();
            Program.Script.Index++;
            for ( int i = 0; i < this.BaseModel.Meshes.Count; i++ )
            { this.MyMeshes.Add( new eMesh( this, this.BaseModel.Meshes[ i ], 0f ) ); }
            buildBoundingSphere();
        }
        /// <summary>
        /// Skips one directive so that initByScript reads the asset path from the next one; the
        /// player is attached after loading.
        /// </summary>
        public eModel( GamePlayerSingularity gamePlayer )
        {
            Program.Script.Index++;
            initByScript();
            this.MyGamePlayer = gamePlayer;
        }

        /// <summary>
        /// Reads the name from its own directive before initByScript consumes the asset path.
        /// </summary>
        public eModel( PersistentGamePieceSingularity gamePiece, float x )
        {
            MyName = Program.Script.Directives[ Program.Script.Index++ ];
            initByScript();
            this.MyGamePiece = gamePiece; 
        }

        /// <summary>
        /// Skips one directive, then reads the asset path without advancing, so initByScript loads
        /// that same directive. The name is the text after the last backslash, so
        /// Models\Ships\Scout gives Scout. A path with no backslash gives -1 + 1 = 0 and keeps the
        /// whole string.
        /// </summary>
        public eModel( NpcSingularity npc, float x )
        {
            Program.Script.Index++;
            MyAssetName = Program.Script.Directives[ Program.Script.Index ];
            int startIdx = MyAssetName.LastIndexOf( "\\" ) + 1;
            int howManyChars = MyAssetName.Length - startIdx;
            MyName = MyAssetName.Substring( startIdx, howManyChars );
            initByScript();
            MyNpc = npc;
        }

        /// <summary>
        /// Unlike the other script constructors, this one sets the owner before loading.
        /// </summary>
        public eModel( ShrapnelSingularity shrapnel, float x )
        {
            MyName = Program.Script.Directives[ Program.Script.Index++ ];
            MyShrapnel = shrapnel;
            initByScript();
        }

        /// <summary>
        /// Consumes no directives. It derives MyName from the path the same way as the NPC
        /// constructor and uses the two-argument eMesh constructor.
        /// </summary>
        public void initByAssetName( string assetName )
        {
            MyAssetName = assetName;
            int startIdx = MyAssetName.LastIndexOf( "\\" ) + 1;
            int howManyChars = MyAssetName.Length - startIdx;
            MyName = MyAssetName.Substring( startIdx, howManyChars );

            BaseModel = Program.MyArialGuardian.Content.Load<Model>( assetName );
            ModelTransforms = new Matrix[ BaseModel.Bones.Count ];
            BaseModel.CopyAbsoluteBoneTransformsTo( ModelTransforms );
            MyMeshes = new List<eMesh>();
            foreach (ModelMesh modelMesh in BaseModel.Meshes)
                MyMeshes.Add( new eMesh( this, modelMesh ) );
        }

        public eModel( AlienMissileSingularity alienMissile, string assetName )
        {
            this.MyAlienMissile = alienMissile;
            initByAssetName( assetName );
        }

        public eModel( HumanMissile humanMissile, string assetName )
        {
            this.MyHumanMissile = humanMissile;
            initByAssetName(assetName);
        }

        public eModel( ItemOption itemOption, string assetName )
        {
            initByAssetName( assetName );
            this.MyMenuItemOption = itemOption;
        }

        public eModel( ShrapnelSingularity shrapnel, string assetName )
        {
            this.MyShrapnel = shrapnel;
            initByAssetName( assetName );
        }
        #endregion

        #region Properties
        /// <summary>
        /// The first non-null owner in the order checked wins, so a model holding both a game piece
        /// and a player takes the piece's scale.
        /// </summary>
        public Vector3 MyScale
        {
            get
            {
                if ( MyGamePiece != null )
                    return MyGamePiece.ScaleV3;

                if ( MyGamePlayer != null )
                    return MyGamePlayer.ScaleData.ScaleV3;

                if ( MyNpc != null )
                    return MyNpc.MyPathPointManager.CurrentScale;

                if ( MyAlienMissile != null )
                    return MyAlienMissile.ScaleV3;

                if ( MyHumanMissile != null )
                    return MyHumanMissile.ScaleV3;

                if ( MyMenuItemOption != null )
                    return MyMenuItemOption.MyScale;

                return Vector3.One;
            }
        }

        /// <summary>
        /// Draw uses this as yaw; alien missiles supply their rotation offset here rather than
        /// CurrentRotation.
        /// </summary>
        public float yRotation
        {
            get
            {
                if ( MyGamePiece != null )
                    return this.MyGamePiece.yRotation;

                if ( MyGamePlayer != null )
                    return this.MyGamePlayer.yRotation;

                if ( MyNpc != null )
                    return MyNpc.MyPathPointManager.yCurrentRotation;

                if ( MyAlienMissile != null )
                    return MyAlienMissile.yRotationOffset;

                if ( MyHumanMissile != null )
                    return MyHumanMissile.InFlightRotation.Y;

                if ( MyMenuItemOption != null )
                    return MyMenuItemOption.yRotation;

                return 0;
            }
        }

        public float xRotation
        {
            get
            {
                if ( MyGamePiece != null )
                    return this.MyGamePiece.xRotation;

                if ( MyGamePlayer != null )
                    return this.MyGamePlayer.xRotation;

                if ( MyNpc != null )
                    return MyNpc.MyPathPointManager.xCurrentRotation;

                if ( MyAlienMissile != null )
                    return MyAlienMissile.xRotationOffset;

                if ( MyHumanMissile != null )
                    return MyHumanMissile.InFlightRotation.X;

                if ( MyMenuItemOption != null )
                    return MyMenuItemOption.xRotation;

                return 0;
            }
        }

        public float zRotation
        {
            get
            {
                if ( MyGamePiece != null )
                    return this.MyGamePiece.zRotation;

                if ( MyGamePlayer != null )
                    return this.MyGamePlayer.zRotation;

                if ( MyNpc != null )
                    return MyNpc.MyPathPointManager.zCurrentRotation;

                if ( MyAlienMissile != null )
                    return MyAlienMissile.zRotationOffset;

                if ( MyHumanMissile != null )
                    return MyHumanMissile.InFlightRotation.Z;

                if ( MyMenuItemOption != null )
                    return MyMenuItemOption.zRotation;

                return 0;
            }
        }

        /// <summary>
        /// Returns the owner's whole rotation vector. Draw does not call it; it builds its rotation
        /// from the three per-axis properties, whose source differs for alien missiles.
        /// </summary>
        public Vector3 MyRotation()
        {
            if ( MyGamePiece != null )
                return this.MyGamePiece.RotationV3;

            if ( MyGamePlayer != null )
                return this.MyGamePlayer.RunTimeRotation;

            if ( MyNpc != null )
                return MyNpc.MyPathPointManager.CurrentRotation;

            if ( MyAlienMissile != null )
                return MyAlienMissile.CurrentRotation;

            if ( MyHumanMissile != null )
                return MyHumanMissile.InFlightRotation;

            if ( MyMenuItemOption != null )
                return new Vector3( MyMenuItemOption.xRotation, MyMenuItemOption.yRotation, MyMenuItemOption.zRotation );

            return Vector3.Zero;
        }

        /// <summary>
        /// Game pieces report their position through FastPosition, whose X, Y and Z are copied into
        /// a new Vector3.
        /// </summary>
        public Vector3 MyPosition
        {
            get
            {
                if ( MyGamePiece != null )
                {
                    iVector3 iv3 = MyGamePiece.FastPosition();
                    return new Vector3( iv3.X, iv3.Y, iv3.Z );
                }

                if ( MyGamePlayer != null )
                    return MyGamePlayer.RunTimePosition;

                if ( MyNpc != null )
                    return MyNpc.MyPathPointManager.CurrentPosition;

                if ( MyAlienMissile != null )
                    return MyAlienMissile.CurrentPosition;

                if ( MyHumanMissile != null )
                    return MyHumanMissile.InFlightPosition;

                if ( MyMenuItemOption != null )
                    return MyMenuItemOption.Position;

                return Vector3.Zero;
            }
        }
        #endregion

        /// <summary>
        /// Composes scale, then yaw-pitch-roll rotation, then translation; with XNA row vectors
        /// these apply in that order. CreateFromYawPitchRoll takes yaw about Y, pitch about X and
        /// roll about Z, hence the y, x, z argument order. For scale 2, no rotation and position
        /// (10, 0, 0), a vertex at (1, 0, 0) ends at (12, 0, 0).
        /// </summary>
        public void Draw( Camera camera )
        {
            baseWorld = Matrix.CreateScale( MyScale ) *
                Matrix.CreateFromYawPitchRoll( yRotation, xRotation, zRotation ) *
                Matrix.CreateTranslation( MyPosition );

            for ( int i = 0; i < MyMeshes.Count; i++ )
            {
                eMesh mesh = MyMeshes[ i ];
                // The bone transform comes first, so each mesh keeps its placement inside the
                // model before the whole model is moved.
                localWorld = ModelTransforms[ mesh.BaseMesh.ParentBone.Index ] * baseWorld;

                mesh.Draw( localWorld, camera );
            }
        }

        /// <summary>
        /// Takes the whole transform from the caller and ignores every owner reference, so the
        /// result does not depend on which owner is set. The local localWorld hides the field of
        /// the same name.
        /// </summary>
        public void Draw( Camera camera, Vector3 position, Matrix rotation, Vector3 scale )
        {
            Matrix world = Matrix.CreateScale( scale ) * rotation * Matrix.CreateTranslation( position );

            for ( int i = 0; i < MyMeshes.Count; i++ )
            {
                eMesh mesh = MyMeshes[ i ];
                Matrix localWorld = ModelTransforms[ mesh.BaseMesh.ParentBone.Index ] * world;

                mesh.Draw( localWorld, camera );
            }
        }
    }
}
