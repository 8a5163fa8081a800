/*
 * Runs the enemy side of a round: it builds the NPC list from the script, updates and draws each
 * NPC every frame, totals their missile statistics, sounds a proximity beep for the nearest
 * hunting alien missile and steps the round counter. NewRound retunes missile speed and activation
 * distance from the round number for each NPC that has a missile manager, and tops up each
 * player's missiles and fuel. Once every NPC is expired, Update detonates hunting missiles, counts
 * down roundCompleteTime frames, then starts the next round or marks the game complete at
 * MaxRounds.
 */
using System.Collections.Generic;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Game_Player;

namespace Outpost_Defender.Npc
{
    public class NpcManager
    {      
        public List<NpcSingularity> MyNpcs { get; set; }
        
        public OutpostDefender MyArialGuardian { get; set; }
        public SceneV5 MySceneParent { get; set; }

        public string MyName { get; set; }
        
        /// <summary>
        /// Rebuilt from zero on every Update call by summing each NPC's counts.
        /// </summary>
        public int AlienShotsFired { get; set; }
        public int AlienShotsActive { get; set; }
        public int AlienShotsInActive { get; set; }

        /// <summary>
        /// Number of NPCs when the last round started; Update compares the expired count with it to
        /// decide the round is over.
        /// </summary>
        int npcCount;
        public int NpcCount{ get { return npcCount; } }

        int roundNumber = 0;
        public int RoundNumber { get { return roundNumber; } set { roundNumber = value; }
        }
        
        bool roundComplete;
        public bool RoundComplete { get { return roundComplete; } set { roundComplete = value; }
        }

        bool gameComplete;
        public bool GameComplete { get { return gameComplete; } set { gameComplete = value; } }

        /// <summary>
        /// NewRound overwrites this with the first NPC's shrapnel lifetime plus 10, or 120 when
        /// there are no NPCs.
        /// </summary>
        int roundCompleteTime = 60; //frames to wait until next round after destroying all enemies this round
        public int RoundCompleteTime { get { return roundCompleteTime;} set { roundCompleteTime = value; } }

        int maxRounds = 99;
        public int MaxRounds { get{ return maxRounds; } set { maxRounds = value; } }

        /// <summary>
        /// Added once per round number, so the speed drops by one each round.
        /// </summary>
        float roundMissileSpeedIncrement = -1; //increase missile speed each round

        /// <summary>
        /// Base speed plus the per-round change, floored at Program.Npc.MaxMissileSpeed: a base of
        /// 20 in round 3 gives 17, and if MaxMissileSpeed is 18 the result is 18. An npcIndex
        /// outside MyNpcs throws.
        /// </summary>
        public float Missile0Speed(int npcIndex)
        {
            float baseSpeed = MyNpcs[npcIndex].InitialMissileSpeed;

            float adjustedSpeed = baseSpeed + roundMissileSpeedIncrement * roundNumber;
                        
            if(adjustedSpeed < Program.Npc.MaxMissileSpeed)
            {
                adjustedSpeed= Program.Npc.MaxMissileSpeed;
            }

            return adjustedSpeed;
        }
        
        int npcsDestroyed;
        public int NpcsDestroyed { get { return npcsDestroyed; } }
        public float AlienMissileScore { get; set; }

        public List<int> AlienMissileGamePlayerDistances { get; set; }

        /// <summary>
        /// Clears the round and game flags and the left-airspace latch, and snapshots the NPC count
        /// used by Update.
        /// </summary>
        public void NewRound()
        {
            roundComplete = false;
            gameComplete = false;

            Program.Npc.LeftProtectedAirSpace = false;

            npcCount = MyNpcs.Count;
            
            if(MyNpcs.Count > 0)
            {
                roundCompleteTime = MyNpcs[0].MyShrapnelManager.MaxLife + 10; //wait a bit for current explosions to finish cleanup
            }
            else
            {
                roundCompleteTime = 120;
            }

            // NPCs without a missile manager are skipped and keep their previous settings.
            for (int i = 0; i < npcCount; i++)
            {
                NpcSingularity npc = MyNpcs[i];
                if (npc.MyAlienMissileManager != null)
                {
                    float initialActivationDistance = npc.InitialActivationDistance;

                    float activationDistanceIncrement = npc.ActivationDistanceIncrement;

                    // Grows linearly with the round and is capped at MaxActivationDistance: 1000
                    // plus 50 per round in round 4 gives 1200, cut to 1100 if that is the cap.
                    float adjustedActivationDistance = initialActivationDistance + activationDistanceIncrement*roundNumber;

                    if (adjustedActivationDistance > Program.Npc.MaxActivationDistance)
                    {
                        adjustedActivationDistance = Program.Npc.MaxActivationDistance;
                    }

                    float adjustedMissileSpeed = this.Missile0Speed(i);

                    if (adjustedMissileSpeed < Program.Npc.MaxMissileSpeed)
                    {
                        adjustedMissileSpeed = Program.Npc.MaxMissileSpeed;
                    }

                    npc.Reset(adjustedMissileSpeed, adjustedActivationDistance);
                }
            }
            
            // Every player gets the per-round missile allotment added and fuel set back to the
            // initial level, including when called from Reset.
            for (int cntGamePlayers = Program.Scenes.MyScene.MyGamePlayerManager.MyGamePlayers.Count, i = 0; i < cntGamePlayers; i++)
            {
                GamePlayerSingularity gamePlayer = Program.Scenes.MyScene.MyGamePlayerManager.MyGamePlayers[i];
                gamePlayer.MyHumanMissileManager.AddMissiles(Program.GamePlayer.NumberMissilesAddedEachRound);
                gamePlayer.MyFuelLevel = Program.GamePlayer.InitialFuelLevel;

            }
        }

        public void Reset()
        {
            // Starts over from round 0; players' missiles are added to by NewRound, not replaced.
            roundNumber = 0;
            NewRound();
        }

        /// <summary>
        /// Reads the manager name, then the NPC count as an int (a non-numeric directive throws
        /// FormatException), then builds that many NPCs in index order.
        /// </summary>
        public NpcManager(SceneV5 scene)
        {
            MySceneParent = scene;

            MyNpcs = new List<NpcSingularity>();
            MyName = Program.Script.Directives[Program.Script.Index++];
            int nNpc = System.Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            for (int cnt = 0; cnt < nNpc; cnt++)
            {
                MyNpcs.Add(new NpcSingularity(this, cnt));
            }
        }

        /// <summary>
        /// Working values kept as fields; minDistance holds the smallest squared missile distance
        /// found so far in the current Update, and timeSinceLastBeep carries over between frames.
        /// </summary>
        int dx, dy, dz;
        long minDistance, d2;
        GamePlayerSingularity activeGamePlayer;
        int timeBetweenBeeps;
        int timeSinceLastBeep;

        public void Update()
        {
            AlienShotsFired = 0;
            AlienShotsActive = 0;
            AlienShotsInActive = 0;
            AlienMissileScore = 0;
            npcsDestroyed = 0;
            
            minDistance = long.MaxValue;
            // Only the first player in the list is checked for airspace and missile proximity.
            activeGamePlayer = Program.Scenes.MyScene.MyGamePlayerManager.MyGamePlayers[0];

            Program.Npc.LeavingProtectedAirSpace = false;
            // Heights are measured above GroundCollisionHeight. With a warning height of 500 and a
            // limit of 600, a height of 550 raises the warning for this frame; once a height above
            // 600 latches LeftProtectedAirSpace, the warning stays off until NewRound clears the
            // latch.
            if (Program.Npc.LeftProtectedAirSpace == false && activeGamePlayer.yPosition - Program.GroundCollisionHeight > Program.GamePlayer.yMaxProtectedAirSpaceWarning && activeGamePlayer.yPosition - Program.GroundCollisionHeight < Program.GamePlayer.yMaxProtectedAirSpace)
            {
                //Ship just entered missile airspace
                Program.Npc.LeavingProtectedAirSpace = true;
            }

            if (activeGamePlayer.yPosition - Program.GroundCollisionHeight > Program.GamePlayer.yMaxProtectedAirSpace)
            {
                Program.Npc.LeftProtectedAirSpace = true;
            }

            for (int npcIndex = 0; npcIndex < MyNpcs.Count; npcIndex++)
            {
                NpcSingularity npc = MyNpcs[npcIndex];
                npc.Update();

                if(npc.IsExpired == true)
                {
                    this.npcsDestroyed++;
                }

                AlienShotsActive += npc.AlienMissilesHunting;
                AlienShotsFired += npc.AlienMissilesFired;
                AlienShotsInActive += npc.AlienShotsInactive;
                AlienMissileScore += npc.AlienMissileScore;

                AlienMissileGamePlayerDistances = new List<int>();

                //alien missile beep
                if (activeGamePlayer.IsExploding == false && activeGamePlayer.IsExpired == false)
                {
                    for (int cnt = 0; cnt < npc.MyAlienMissileManager.MyAlienMissiles.Count; cnt++)
                    {
                        AlienMissileSingularity missile = npc.MyAlienMissileManager.MyAlienMissiles[cnt];
                        if (missile.MyMissileState == MissileState.Hunting)
                        {
                            // Coordinates are cut to int before subtracting, so distances are in
                            // whole units.
                            dx = (int)missile.xCurrentPosition - (int)activeGamePlayer.RunTimePosition.X;
                            dy = (int)missile.yCurrentPosition - (int)activeGamePlayer.RunTimePosition.Y;
                            dz = (int)missile.zCurrentPosition - (int)activeGamePlayer.RunTimePosition.Z;

                            // The products are taken as long, so a large axis gap does not
                            // overflow.
                            d2 = (long)dx * dx + (long)dy * dy + (long)dz * dz;

                            if (d2 < minDistance)
                                minDistance = d2;
                        }
                    }
                }

                // Beeps only when some hunting missile is within a squared distance of 10^12; with
                // none, minDistance stays long.MaxValue and no beep plays. It is checked once a
                // frame, after the last NPC, when minDistance covers every NPC's missiles.
                if(npcIndex == MyNpcs.Count - 1 && minDistance > 0 && minDistance < 1000000000000L)
                {
                    // The integer division by 500 comes first, so squared distances under 500 pass
                    // 0 to Math.sqrt; the result is cast to int and then doubled to give the frame
                    // gap.
                    timeBetweenBeeps = (int) Math.sqrt(minDistance/500L)*2; 

                    // Counts frames since the last beep.
                    if (timeSinceLastBeep++ > timeBetweenBeeps)
                    {
                        // The post-increment compares the old count, so a gap of 62 gives one beep
                        // every 64 qualifying frames. Frames with no hunting missile in range do
                        // not advance the count.
                        timeSinceLastBeep = 0;

                        // With sound effects off the beep is skipped, but the counter still
                        // resets.
                        if(Program.Sounds.PlaySoundEffects)
                        {
                            Program.Sounds.AlienMissileBeep.Play(0.9f, 0, 0);
                        }
                    }               
                }
            }

            // The round ends when every NPC counted at NewRound is expired.
            if (MyNpcs.Count > 0 && npcsDestroyed == npcCount)
            {
                // The first frame that finds all NPCs expired sets roundComplete, detonates
                // hunting missiles and returns; later frames take the else branch and count down.
                // With a mission failure the missiles are not detonated, but the countdown still
                // runs.
                if (roundComplete == false && roundCompleteTime > 0 && Program.Scenes.MyScene.ActiveGamePlayer.MyMissionFailure == MissionFailureType.None)
                {
                    roundComplete = true;

                    for (int npcIndex = 0; npcIndex < MyNpcs.Count; npcIndex++)
                    {
                        NpcSingularity npc = MyNpcs[npcIndex];
                        //activate explosions in any alien missiles that are hunting
                        
                        for (int cntAliens = 0; cntAliens < npc.MyAlienMissileManager.MyAlienMissiles.Count; cntAliens++)
                        {
                            AlienMissileSingularity alienMissile = npc.MyAlienMissileManager.MyAlienMissiles[cntAliens];

                            if (alienMissile.MyMissileState == MissileState.Hunting)
                            {
                                alienMissile.StartExplosion();
                            }
                        }
                    }

                    return;
                }
                else
                {
                    roundCompleteTime--;
                }

                // The next round starts once the count drops below zero: from 60 that takes 61
                // more frames. At MaxRounds the game is marked complete instead, and the count
                // keeps falling on later frames.
                if (roundCompleteTime < 0)
                {
                    if (roundNumber < MaxRounds)
                    {
                        roundNumber++;
                        NewRound();
                        return;
                    }
                    else
                    {
                        gameComplete = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draws NPCs in list order; expired ones are still passed to their own Draw.
        /// </summary>
        public void Draw(Camera myCamera) 
        {
            for (int i = 0; i < MyNpcs.Count; i++)
            {
                MyNpcs[i].Draw(myCamera);
            }
        }
    }
}
