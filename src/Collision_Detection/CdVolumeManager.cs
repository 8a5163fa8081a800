/*
 * Groups the collision volumes of one game piece, read from the script, and places them relative
 * to that piece. The constructor stores the owning piece and then consumes a name and a volume
 * count from the shared script cursor. It creates one CdVolumeSingularity per count, passing each
 * its position in the list. Each world coordinate is the piece's coordinate plus a whole-number
 * offset held in the slider model MyPositionOffsetModel; with no piece, the offset alone is
 * returned. Reset fans out to every volume, and Draw does the same only while the manager is
 * visible.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Outpost_Defender.Game;
using Outpost_Defender.Materials;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Sliders;

namespace Outpost_Defender.Collision_Detection
{
    public class CdVolumeManager
    {
        public PersistentGamePieceSingularity MyGamePiece { get; set; }
        public string MyName { get; set; }

        public List<CdVolumeSingularity> MyCdVolumes { get; set; }

        /// <summary>
        /// Backs IsVisible and defaults to false, so the volumes are not drawn until it is set.
        /// </summary>
        private bool isVisible;

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public V3RotaryPosition MyRotationOffsetModel { get; set; }
        public V3LinearPosition MyPositionOffsetModel { get; set; }

        #region Position, Scale and Rotation Sliders
        /// <summary>
        /// Offsets are whole numbers because they are stored as slider values on the axis chosen by
        /// Program.MaterialIndex.
        /// </summary>
        public int xPositionOffset
        {
            get { return MyPositionOffsetModel.Axes3D[ Program.MaterialIndex.xAxis ].SliderVal; }
            set { MyPositionOffsetModel.Axes3D[ Program.MaterialIndex.xAxis ].SliderVal = value; }
        }

        /// <summary>
        /// For example, a piece at x 100 with an offset of 5 gives 105; with MyGamePiece null the
        /// result is just 5.
        /// </summary>
        public float xPosition
        {
            get
            {
                float gpPosition = 0f;
                if ( MyGamePiece != null ) gpPosition = MyGamePiece.xPosition;
                return gpPosition + xPositionOffset;
            }
        }

        public int yPositionOffset
        {
            get { return MyPositionOffsetModel.Axes3D[ Program.MaterialIndex.yAxis ].SliderVal; }
            set { MyPositionOffsetModel.Axes3D[ Program.MaterialIndex.yAxis ].SliderVal = value; }
        }

        public float yPosition
        {
            get
            {
                float gpPosition = 0f;
                if ( MyGamePiece != null ) gpPosition = MyGamePiece.yPosition;
                return gpPosition + yPositionOffset;
            }
        }

        public int zPositionOffset
        {
            get { return MyPositionOffsetModel.Axes3D[ Program.MaterialIndex.zAxis ].SliderVal; }
            set { MyPositionOffsetModel.Axes3D[ Program.MaterialIndex.zAxis ].SliderVal = value; }
        }

        public float zPosition
        {
            get
            {
                float gpPosition = 0f;
                if ( MyGamePiece != null ) gpPosition = MyGamePiece.zPosition;
                return gpPosition + zPositionOffset;
            }
        }

        public Vector3 PositionOffsetV3
        {
            get
            {
                return new Vector3(
                    xPositionOffset,
                    yPositionOffset,
                    zPositionOffset );
            }
            // The int cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2; fractional
            // offsets are lost on a round trip through this property.
            set
            {
                xPositionOffset = (int) value.X;
                yPositionOffset = (int) value.Y;
                zPositionOffset = (int) value.Z;
            }
        }

        public Vector3 PositionV3 
        {
            get { return new Vector3( xPosition, yPosition, zPosition ); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Reads two directives in order, the name and then the count, advancing the shared script
        /// index past each one. A count of zero leaves an empty list, and a non-numeric count makes
        /// Convert.ToInt32 throw.
        /// </summary>
        void InitByScript()
        {
            this.MyName = Program.Script.Directives[ Program.Script.Index++ ];
            int howMany = System.Convert.ToInt32( Program.Script.Directives[ Program.Script.Index++ ] );
            this.MyCdVolumes = new List<CdVolumeSingularity>();
            for ( int i = 0; i < howMany; i++)
            {
                this.MyCdVolumes.Add( new CdVolumeSingularity( this, i ) );
            }
        }

        /// <summary>
        /// The piece is stored before InitByScript runs, so the volumes built there with this
        /// already find MyGamePiece set if they read it.
        /// </summary>
        public CdVolumeManager( PersistentGamePieceSingularity gamePiece, float x)
        {
            this.MyGamePiece = gamePiece;
            InitByScript();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Asks each volume to recompute its min and max values; with an empty list it does
        /// nothing.
        /// </summary>
        public void Reset()
        {
            for ( int i = 0; i < MyCdVolumes.Count; i++ )
                MyCdVolumes[ i ].CalculateMinMax();
        }


        /// <summary>
        /// Draws nothing while IsVisible is false; otherwise each volume draws itself with the
        /// given camera.
        /// </summary>
        public void Draw( Camera camera )
        {
            if ( IsVisible )
            {
                for ( int i = 0; i < MyCdVolumes.Count; i++ )
                {
                    MyCdVolumes[ i ].Draw( camera );
                }
            }
        }
        #endregion
    }
}
