/*
 * Runs a timed explosion made of a list of shrapnel pieces for one owner. The owner sets
 * IsExploding, and each Update then counts one tick until MaxLife is reached, at which point the
 * explosion stops and IsExpired is set. Every piece is updated on every call, whether or not the
 * explosion is running. Draw shows the pieces only while exploding. Owners built from the game
 * player, a persistent game piece or an NPC read the name and piece count from the shared script
 * cursor, while missile, menu and alien missile owners start with an empty list.
 */
using System;
using System.Collections.Generic;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Npc;
using Outpost_Defender.Menus;
using Outpost_Defender.Game;

namespace Outpost_Defender.Collision_Detection
{
    public class ShrapnelManager
    {
        /// <summary>
        /// Each constructor sets exactly one of these owner references and leaves the others null.
        /// </summary>
        public GamePlayerSingularity MyGamePlayer { get; set; }
        public PersistentGamePieceSingularity MyGamePiece { get; set; }
        public NpcSingularity MyNpc { get; set; }
        public AlienMissileSingularity MyAlienMissile { get; set; }
        public HumanMissile MyHumanMissile { get; set; }

        public MenuItem MyMenuItem { get; set; }
        public List<ShrapnelSingularity> MyShrapnel { get; set; }
        public string MyName { get; set; }

        private int timeElapsed;
        /// <summary>
        /// Length of an explosion, counted in Update calls.
        /// </summary>
        private int maxLife = 280;

        private bool isGroupVisible;
        private bool isExploding;
        private bool isExpired;
        private bool isCollisionEnabled = true;
        private bool isTesting = false;

        public int TimeElapsed { get { return timeElapsed; } set { timeElapsed = value; } }
        public int MaxLife { get { return maxLife; } set { maxLife = value; } }

        public bool IsGroupVisible { get { return isGroupVisible; } set { isGroupVisible = value; } }
        public bool IsExploding { get { return isExploding; } set { isExploding = value; } }
        public bool IsExpired { get { return isExpired; } set { isExpired = value; } }
        public bool IsCollisionEnabled { get { return isCollisionEnabled; } set { isCollisionEnabled = value; } }
        public bool IsTesting { get { return isTesting; } set { isTesting = value; } }

        /// <summary>
        /// Returns timers and flags to the not-yet-exploded state but keeps the shrapnel list and
        /// its pieces.
        /// </summary>
        public void Reset()
        {
            timeElapsed = 0;
            isGroupVisible = false;
            isExploding = false;
            isExpired = false;
            isCollisionEnabled = true;
            isTesting = false;
        }

        /// <summary>
        /// Reads two consecutive directives, the name and then the piece count, and moves
        /// Program.Script.Index past both, so the script must list them in that order at the
        /// current position. Each piece receives its list position as its index. A count of zero
        /// gives an empty list, and Convert.ToInt32 throws on a non-numeric count.
        /// </summary>
        private void initByScript()
        {
            MyName = Program.Script.Directives[Program.Script.Index++];
            int numberExplosions = Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            MyShrapnel = new List<ShrapnelSingularity>();
            for (int rItr = 0; rItr < numberExplosions; rItr++)
            {
                MyShrapnel.Add(new ShrapnelSingularity(this, rItr));
            }
            Reset();
        }

        public ShrapnelManager(GamePlayerSingularity gamePlayer, float x)
        {
            MyGamePlayer = gamePlayer;
            initByScript();
        }

        public ShrapnelManager(PersistentGamePieceSingularity gamePiece, float x)
        {
            MyGamePiece = gamePiece;
            initByScript();
        }

        public ShrapnelManager(NpcSingularity npc, float x)
        {
            MyNpc = npc;
            initByScript();
        }

        public ShrapnelManager(HumanMissile humanMissile)
        {
            MyHumanMissile = humanMissile;
            MyShrapnel = new List<ShrapnelSingularity>();
            Reset();
        }
        
        public ShrapnelManager(MenuItem menuItem)
        {
            MyMenuItem = menuItem;
            MyShrapnel = new List<ShrapnelSingularity>();
            Reset();
        }

        public ShrapnelManager(AlienMissileSingularity alienMissile)
        {
            MyAlienMissile = alienMissile;
            MyShrapnel = new List<ShrapnelSingularity>();
            Reset();
        }

        public void Update()
        {
            if (IsExploding)
            {
                // Worked: starting from 0, TimeElapsed climbs to 280 over 280 calls, and the 281st
                // call takes the else branch and expires the explosion.
                if (TimeElapsed < MaxLife)
                {
                    TimeElapsed += 1;
                }
                else
                {
                    IsExploding = false;
                    IsExpired = true;
                }
            }
            // UpdateShrapnel(0) runs on every call, including before the explosion starts and
            // after it expires.
            for (int i = 0; i < MyShrapnel.Count; i++)
            {
                MyShrapnel[i].UpdateShrapnel(0);
            }
        }

        /// <summary>
        /// Once IsExploding is cleared at expiry, nothing is drawn.
        /// </summary>
        public void Draw(Camera camera)
        {
            if (isExploding)
            {
                for (int i = 0; i < MyShrapnel.Count; i++)
                {
                    MyShrapnel[i].Draw(camera);
                }
            }
        }
    }
}
