#region File Description
//-----------------------------------------------------------------------------
// GamePlayerManager.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Materials;
using Outpost_Defender.Sliders;

using V3Array = System.Collections.Generic.List<Microsoft.Xna.Framework.Vector3>;
#endregion

namespace Outpost_Defender.Game_Player
{
    /// <summary>
    /// Holds the scene's players, building as many as the script's next directive asks for and
    /// passing resets, updates and draws to each in list order. The first player drives the camera:
    /// on each Update the camera moves to that player's position and rotation before any player
    /// updates.
    /// </summary>
    public class GamePlayerManager
    {
        /// <summary>
        /// Filled once by the constructor; Reset, Update and Draw all walk it by index.
        /// </summary>
        public List<GamePlayerSingularity> MyGamePlayers { get; set; }
        public string MyName { get; set; }
        public SceneV5 MySceneV5Parent { get; set; }
        /// <summary>
        /// Reads through to the shared game-player settings on Program, so it holds no value of its
        /// own.
        /// </summary>
        public int NumberMissilesAtStart { get { return Program.GamePlayer.NumberMissilesAtStart; } }

        public void Reset()
        {
            for (int iGamePlayer= 0; iGamePlayer < MyGamePlayers.Count; iGamePlayer++)
            {
                MyGamePlayers[iGamePlayer].Reset();
            }
        }

        public GamePlayerManager(SceneV5 sceneV5)
        {
            MySceneV5Parent = sceneV5;
            MyGamePlayers = new List<GamePlayerSingularity>();
            // Takes the next script directive as the player count and advances the shared script
            // index, so the next read starts at the directive after the count. A count of zero or
            // less builds no players, and a non-numeric directive throws.
            int numGamePlayers = Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            for (int iGamePlayer = 0; iGamePlayer < numGamePlayers; iGamePlayer++)
            {
                GamePlayerSingularity kGamePlayer = new GamePlayerSingularity(this);
                MyGamePlayers.Add(kGamePlayer);
            }
        }

        public void Update(Camera camera)
        {
            int gpCount = MyGamePlayers.Count;
            for (int iGamePlayer = 0; iGamePlayer < gpCount; iGamePlayer++)
            {
                GamePlayerSingularity kGamePlayer = MyGamePlayers[iGamePlayer];

                // The camera takes player 0's position and rotation as they stood before this
                // frame's Update, so it trails that player by one update.
                if(iGamePlayer == 0)
                {
                    camera.Move(kGamePlayer.RunTimePosition, kGamePlayer.RunTimeRotation);
                    camera.RunUpdate();
                }

                kGamePlayer.Update();
            }
        }

        public void Draw(Camera myCamera)
        {
            int gpCount = MyGamePlayers.Count;
            for (int iGamePlayer = 0; iGamePlayer < gpCount; iGamePlayer++)
            {
                GamePlayerSingularity kGamePlayer = MyGamePlayers[iGamePlayer];
                kGamePlayer.DrawGamePlayer(myCamera);
            }
        }
    }
}
