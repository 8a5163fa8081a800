/*
 * Holds the spheroids attached to one game object and draws them when switched on. The player,
 * persistent-piece and NPC constructors read a name and a spheroid count from the shared script
 * cursor and build that many spheroids. If the name directive is empty, they fall back to the
 * owner's name. The two missile constructors read nothing and start with an empty list. Every
 * constructor leaves IsVisible false, so Draw does nothing until a caller sets it.
 */
using System.Collections.Generic;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Npc;

namespace Outpost_Defender.Collision_Detection
{
    public class SpheroidManager
    {
        #region Properties

        /// <summary>
        /// Each constructor sets exactly one of the five owner properties and leaves the other four
        /// null.
        /// </summary>
        public GamePlayerSingularity MyGamePlayer
        {
            get;
            set;
        }

		public PersistentGamePieceSingularity MyGamePiece
        {
            get;
            set;
        }

        public NpcSingularity MyNpc
        {
            get;
            set;
        }
        public HumanMissile MyHumanMissile
        {
            get;
            set;
        }

        public AlienMissileSingularity MyAlienMissile
        {
            get;
            set;
        }

        public List<SpheroidSingularity> MySpheroids
        {
            get;
            set;
        }

        public string MyName
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get;
            set;
        }
        #endregion

        #region Init By Script

        /// <summary>
        /// Reads two directives in order, name then count, and moves Program.Script.Index past
        /// both. A count of 0 or less leaves the list empty, and Convert.ToInt32 throws
        /// FormatException if the count directive is not an integer.
        /// </summary>
        private void initByScript()
        {
            MyName = Program.Script.Directives[Program.Script.Index++];
            int numSpheroids = System.Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            MySpheroids = new List<SpheroidSingularity>();
            for(int x = 0;x < numSpheroids; x++)
            {
                // Each spheroid gets this manager and its position in the list, so a count of 3
                // passes indices 0, 1 and 2.
                MySpheroids.Add(new SpheroidSingularity(this,x,0));
            }
            IsVisible = false;
        }

        #endregion
        #region Construction
        public SpheroidManager(GamePlayerSingularity gamePlayer, float x)
        {
            // The owner is stored before initByScript runs, so it is already set on this manager
            // when each SpheroidSingularity receives it.
            MyGamePlayer = gamePlayer;
            initByScript();
            if (MyName == "")
            {
                MyName = gamePlayer.MyName;
            }
        }

		public SpheroidManager(PersistentGamePieceSingularity gamePiece, float x)
        {
            MyGamePiece = gamePiece;
            initByScript();
            if (MyName == "")
            {
                MyName = gamePiece.MyName;
            }
        }

        public SpheroidManager(HumanMissile humanMissile)
        {
            MyHumanMissile = humanMissile;
            MySpheroids = new List<SpheroidSingularity>();
            IsVisible = false;
        }

        public SpheroidManager(AlienMissileSingularity alienMissile)
        {
            MyAlienMissile = alienMissile;
            MySpheroids = new List<SpheroidSingularity>();
            IsVisible = false;
        }

        public SpheroidManager(NpcSingularity npc, float x)
        {
            MyNpc = npc;
            initByScript();
            if (MyName == "")
            {
                MyName = npc.MyName;
            }
        }
        #endregion

        #region Draw
        public void Draw(Camera camera)
        {
            if (IsVisible)
            {
                for (int x = 0; x < MySpheroids.Count; x++)
                {
                    MySpheroids[x].Draw(camera);
                }
            }
        }

        #endregion
    }
}
