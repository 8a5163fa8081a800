/*
 * Holds the list of Cuboid collision volumes for one owner and walks that list in order to reset,
 * update and draw them. Each constructor fills exactly one of the six parent properties and leaves
 * the others null. The three script-driven constructors read the manager's name and cuboid count
 * from the shared script cursor and then build that many cuboids. The missile and menu-item
 * constructors start with an empty list instead. Drawing happens only while IsVisible is true.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Menus;

namespace Outpost_Defender.Collision_Detection
{
    public class CuboidManager
    {
        public Outpost_Defender.Game_Player.GamePlayerSingularity MyGamePlayerParent { get; set; }
        public Outpost_Defender.Game_Piece.PersistentGamePieceSingularity MyGamePieceParent {get; set;}
        public Outpost_Defender.Npc.NpcSingularity MyNpcParent { get; set; }
        public Outpost_Defender.Game_Player.HumanMissile MyHumanMissile { get; set; }
        public Outpost_Defender.Npc.AlienMissileSingularity MyAlienMissile { get; set; }
        public Outpost_Defender.Menus.MenuItem MyMenuItemParent { get; set; }
        
        public List<Cuboid> MyCuboids { get; set; }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }
        
        public String MyName { get; set; }

        /// <summary>
        /// Reads two consecutive script directives, the name and then the count, and advances
        /// Program.Script.Index past both, so the cursor must already point at the name. A count of
        /// 0 or a negative count leaves an empty list, and text that is not an integer makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void initByScript()
        {
            MyName = Program.Script.Directives[Program.Script.Index++];
            
            Int32 myCuboidCount = Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            
            MyCuboids = new List<Cuboid>();
            for (Int32 c = 0; c < myCuboidCount; c++)
            {
                MyCuboids.Add(new Cuboid(this, c));
            }   
        }
        
        public CuboidManager(Outpost_Defender.Game_Player.GamePlayerSingularity gamePlayer, float x)
        {
            MyGamePlayerParent = gamePlayer;
            initByScript();
        }
            
        public CuboidManager(Outpost_Defender.Game_Piece.PersistentGamePieceSingularity gamePiece, float x)
        {
            MyGamePieceParent = gamePiece;
            initByScript();
        }
        
        public CuboidManager(Outpost_Defender.Npc.NpcSingularity npc, float x)
        {
            MyNpcParent = npc;
            initByScript();
        }

        public CuboidManager(Outpost_Defender.Game_Player.HumanMissile humanMissile)
        {
            MyHumanMissile = humanMissile;
            MyCuboids = new List<Cuboid>();
            // A null missile name yields just the prefix, since string concatenation treats null
            // as empty.
            MyName = "cuMgr: " + humanMissile.MyName;
            isVisible = false;
        }
        
        public CuboidManager(Outpost_Defender.Npc.AlienMissileSingularity alienMissile)
        {
            MyAlienMissile = alienMissile;
            MyCuboids = new List<Cuboid>();
            MyName = "cuMgr: " + alienMissile.MyName;
            isVisible = false;    
        }
        
        public CuboidManager(MenuItem menuItem)
        {
            // This constructor sets no name, so MyName stays null.
            MyMenuItemParent = menuItem;            

            MyCuboids = new List<Cuboid>();
            isVisible = false;

        }

        /// <summary>
        /// Restores each cuboid in place; the list is not rebuilt, so the cuboid count stays as
        /// constructed.
        /// </summary>
        public void Reset()
        {
            for (int c = 0; c < MyCuboids.Count; c++)
            {
                MyCuboids[c].RefreshFaces();
                MyCuboids[c].Center = MyCuboids[c].CuboidPosition;
            }

        }
        public void Update()
        {
            for (int c = 0; c < MyCuboids.Count; c++)
            {
                MyCuboids[c].Update();
            }
        }

        public void Draw(Outpost_Defender.Game.Camera camera)
        {
            // IsVisible starts false after every constructor, explicitly for missiles and menu
            // items and by default for the script-read ones, so nothing is drawn until a caller
            // turns it on.
            if (IsVisible)
            {
                for (int c = 0; c < MyCuboids.Count; c++)
                {
                    MyCuboids[c].Draw(camera);
                }
            }
        }


    }
}
