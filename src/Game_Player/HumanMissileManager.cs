/*
 * Keeps the player's missiles in a list with a cursor, IdxHumanMissile, that points at the next
 * one to launch. AddMissiles appends missiles up to the allowed number of unfired ones, and
 * ResetMissiles starts a new list with the starting amount. Update lets only the missile at the
 * cursor fire, from either shoulder button after a release delay, moves the cursor past it, and
 * updates every missile not yet expired. Draw draws all received missiles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Materials;
using Outpost_Defender.Menus;
using Outpost_Defender.Npc;
using Outpost_Defender.Sliders;
using System.Collections.Generic;

namespace Outpost_Defender.Game_Player
{
    public class HumanMissileManager
    {
        public GamePlayerSingularity MyGamePlayer { get; set; }

        public int NumberMissilesAtStart { get { return Program.GamePlayer.NumberMissilesAtStart; } }

        private int idxHumanMissile;
        public int IdxHumanMissile { get { return idxHumanMissile; } set { idxHumanMissile = value; } }

        public int MissilesReceived { get { return MyHumanMissiles.Count; } }

        private int fireWaitTimer;
        /// <summary>
        /// Number of Update calls with both shoulders released that must pass before the next
        /// missile may fire.
        /// </summary>
        private int fireWaitTime = 40;

        public List<HumanMissile> MyHumanMissiles { get; set; }

        public HumanMissileManager(GamePlayerSingularity gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            ResetMissiles();
        }

        /// <summary>
        /// Missiles before the cursor have been fired, so received minus cursor is the count still
        /// waiting. Example: 12 received, cursor 5 and a maximum of 10 leave 7 waiting, so a
        /// request for 5 is cut to 3.
        /// </summary>
        public void AddMissiles(int numberToAdd)
        {
            int missileReceivedIndex = IdxHumanMissile;

            int missilesReceivedRunning = MissilesReceived - missileReceivedIndex;

            if (missilesReceivedRunning + numberToAdd > Program.GamePlayer.MaxMissilesAllowed)
            {
                numberToAdd = Program.GamePlayer.MaxMissilesAllowed - missilesReceivedRunning;
            }

            for (int i = 0; i < numberToAdd; i++)
            {
                HumanMissile humanMissile = new HumanMissile(this, @"Models/Projectiles/Human Missile");
                MyHumanMissiles.Add(humanMissile);
            }
            // Only the missile at the cursor is made ready here; later ones become ready through
            // the release delay in Update.
            MyHumanMissiles[idxHumanMissile].CanFire = true;
        }

        /// <summary>
        /// Replaces the whole list, including missiles already fired, and refills it to the
        /// starting count.
        /// </summary>
        public void ResetMissiles()
        {
            MyHumanMissiles = new List<HumanMissile>();
            IdxHumanMissile = 0;
            AddMissiles(NumberMissilesAtStart);
        }

        public void Update()
        {
            for (int i = 0; i < MissilesReceived; i++)
            {
                HumanMissile humanMissile = MyHumanMissiles[i];
                if (MyGamePlayer.MyMissionFailure == MissionFailureType.None && IdxHumanMissile == i)
                {
                    if (Program.ActiveGamePadState.Buttons.RightShoulder == ButtonState.Released &&
                        Program.ActiveGamePadState.Buttons.LeftShoulder == ButtonState.Released && 
                        !MyGamePlayer.IsExpired && !humanMissile.InFlight)
                    {
                        // The counter is compared before it is incremented, so from 0 the check
                        // first passes on the 42nd qualifying call. Holding either shoulder pauses
                        // the count.
                        if (fireWaitTimer++ > fireWaitTime) humanMissile.CanFire = true;
                    }

                    // The right shoulder fires a straight missile and the left a guided one; each
                    // moves the cursor on and restarts the delay.
                    if (Program.ActiveGamePadState.Buttons.RightShoulder == ButtonState.Pressed 
                        && !humanMissile.InFlight && humanMissile.CanFire)
                    {
                        humanMissile.Fire(Program.GamePlayer.StraightFireMissile);
                        idxHumanMissile += 1;
                        fireWaitTimer = 0;
                    }

                    if (Program.ActiveGamePadState.Buttons.LeftShoulder == ButtonState.Pressed && 
                        !humanMissile.InFlight && humanMissile.CanFire)
                    {
                        humanMissile.Fire(Program.GamePlayer.GuidedMissile);
                        idxHumanMissile += 1;
                        fireWaitTimer = 0;
                    }
                }

                // Every missile, not only the one at the cursor, keeps updating until it expires.
                if (!humanMissile.IsExpired)
                {
                    humanMissile.Update();
                }
            }
        }

        public void Draw(Camera camera)
        {
            for (int i = 0; i < MissilesReceived; i++)
            {
                MyHumanMissiles[i].Draw(camera);
            }
        }
    }
}
