/*
 * Runs a fixed pool of missiles for one NPC and releases them one at a time. Each Update pass
 * counts fired and hunting missiles and updates every missile. After a missile fires, the
 * armNextMissile flag makes the pass arm the next missile in list order, with a speed stepped by
 * an increment and clamped at a limit. Whenever missile 0 is in its default state, the flag is
 * raised again, which restarts the chain from the front. Reset and NewRound set the base speed.
 * Draw picks missiles by state and hides arming and targeting ones once the NPC has expired.
 */
using System.Collections.Generic;


namespace Outpost_Defender.Npc
{
    public class AlienMissileManager
    {
        /// <summary>
        /// Speeds are negative. The clamp in Update treats smaller values as faster, and
        /// MissileScore negates them. These initialisers read the Program.Npc settings once, when
        /// the manager is constructed.
        /// </summary>
        private float forwardSpeed = -6;
        private float speedIncrement = Program.Npc.NextMissileSpeedIncrement;
        private float initialForwardSpeed = Program.Npc.Round0MissileSpeed;
        /// <summary>
        /// Sizes the pool in both constructors and bounds the loop in Update. Changing it later
        /// through NumberAlienMissiles does not resize MyAlienMissiles, so it must not exceed the
        /// list's count.
        /// </summary>
        private int numberAlienMissiles = Program.Npc.NumberMissilesAtRoundStart;
        private int missilesFired;
        private int missilesHunting;
        private int roundNumber;
        public NpcSingularity MyNpc { get; set; }
        public List<AlienMissileSingularity> MyAlienMissiles { get; set; }
        public string MyName { get; set; }
        /// <summary>
        /// Copied into TimeToRearm of each missile as it is armed.
        /// </summary>
        public int RearmTime = 200;
        public bool armNextMissile = true;
        public float ForwardSpeed
        {
            get
            {
                return forwardSpeed;
            }
            set
            {
                forwardSpeed = value;
            }
        }
        public float SpeedIncrement
        {
            get
            {
                return speedIncrement;
            }
            set
            {
                speedIncrement = value;
            }
        }
        public float InitialForwardSpeed
        {
            get
            {
                return initialForwardSpeed;
            }
            set
            {
                initialForwardSpeed = value;
            }
        }
        public int MissilesFired
        {
            get { return missilesFired; }
            set { missilesFired = value; }
        }
        public int MissilesHunting
        {
            get { return missilesHunting; }
            set { missilesHunting = value; }
        }
        public int NumberAlienMissiles
        {
            get { return numberAlienMissiles; }
            set { numberAlienMissiles = value; }
        }
        public int RoundNumber
        {
            get
            {
                return roundNumber;
            }
            set
            {
                roundNumber = value;
            }
        }
        public float MissileScore { get; set; }
        public float FiringDistance { get; set; }
        public void NewRound()
        {
            // The round is incremented before the speed is computed, so the first call after Reset
            // uses round 1.
            roundNumber++;
            // Worked example: initial -6, increment -1 and round 2 give -8. The increment is
            // negative, so adding it grows the speed in the negative direction.
            forwardSpeed = InitialForwardSpeed + (speedIncrement * roundNumber);
        }
        public AlienMissileManager(NpcSingularity npc, int version)
        {
            MyNpc = npc;
            MyName = MyNpc.MyName;
            MyAlienMissiles = new List<AlienMissileSingularity>();
            for(int missileIndex = 0; missileIndex < numberAlienMissiles; missileIndex++)
            {
                AlienMissileSingularity newMissile =
                    new AlienMissileSingularity(this, @"Models/Projectiles/Alien Missile");
                MyAlienMissiles.Add(newMissile);
            }
            // Starts missile 0 arming at once. This index needs at least one missile in the pool;
            // otherwise it throws ArgumentOutOfRangeException.
            MyAlienMissiles[0].MyMissileState = MissileState.Arming;
            MyAlienMissiles[0].TimeToRearm = RearmTime;
        }
        /// <summary>
        /// Builds the same pool but neither names the manager nor arms missile 0. armNextMissile
        /// starts true, so the first Update arms missile 0 unless it has just fired.
        /// </summary>
        public AlienMissileManager(NpcSingularity npc, float x)
        {
            MyNpc = npc;
            MyAlienMissiles = new List<AlienMissileSingularity>();
            for (int missileIndex = 0; missileIndex < numberAlienMissiles; missileIndex++)
            {
                AlienMissileSingularity newMissile =
                    new AlienMissileSingularity(this, @"Models/Projectiles/Alien Missile");
                MyAlienMissiles.Add(newMissile);
            }
        }
        /// <summary>
        /// Returns every missile to its reset state and raises the arm flag, so the next Update
        /// arms the first missile in order that has not just fired. That missile gets missile0Speed
        /// plus one increment, because Update adds the increment before assigning the speed.
        /// </summary>
        public void Reset(float missile0Speed, float firingDistance)
        {
            int count = MyAlienMissiles.Count;
            for (int index = 0; index < count; index++)
            {
                AlienMissileSingularity alienMissile = MyAlienMissiles[index];
                alienMissile.Reset();
            }
            armNextMissile = true;
            forwardSpeed = missile0Speed;
            roundNumber = 0;
            FiringDistance = firingDistance;
        }
        public void Update()
        {
            // Counters and score are rebuilt on each pass. They reflect each missile's state
            // before that missile's own Update runs.
            MissilesFired = 0;
            MissilesHunting = 0;
            MissileScore = 0.0f;
            for (int i = 0; i < numberAlienMissiles; i++)
            {
                AlienMissileSingularity alienMissile = MyAlienMissiles[i];
                if (i == 0)
                {
                    // Missile 0 being in the enum's default state raises the flag. Unless missile
                    // 0 fires during its Update below, it is re-armed in this same pass.
                    if (alienMissile.MyMissileState == default(MissileState))
                    {
                        armNextMissile = true;
                    }
                }
                if (alienMissile.Fired)
                {
                    missilesFired++;
                }
                if (alienMissile.MyMissileState == MissileState.Hunting)
                {
                    missilesHunting++;
                    MissileScore += alienMissile.ForwardSpeed * -1;
                }
                alienMissile.Update(MyNpc);
                // A missile that fired this frame hands the flag on, so the next index in this
                // same loop is armed after its own Update. The last missile in the pool raises no
                // flag.
                if (alienMissile.JustFired)
                {
                    alienMissile.JustFired = false;
                    if (i < (numberAlienMissiles - 1))
                    {
                        armNextMissile = true;
                    }
                }
                else if (armNextMissile)
                {
                    alienMissile.MyGamePlayerTargets = Program.Scenes.MyScene.MyGamePlayerManager;
                    alienMissile.TimeToRearm = RearmTime;
                    armNextMissile = false;
                    // Adds the increment, then clamps at the limit. With speed -10, increment -1
                    // and limit -11, successive armings give -11, -11 and so on.
                    forwardSpeed += Program.Npc.NextMissileSpeedIncrement;
                    if (forwardSpeed < Program.Npc.MaxMissileSpeed)
                    {
                        forwardSpeed = Program.Npc.MaxMissileSpeed;
                    }
                    alienMissile.ForwardSpeed = forwardSpeed;
                    alienMissile.MyMissileState = MissileState.Arming;
                    alienMissile.FiringDistance = FiringDistance;
                }
                else if (alienMissile.MyShrapnelManager != null)
                {
                    if (alienMissile.MyShrapnelManager.IsTesting)
                    {
                        alienMissile.MyShrapnelManager.Update();
                    }
                }
            }
        }
        public void Draw(Outpost_Defender.Game.Camera myCamera)
        {
            int count;
            if (MyAlienMissiles != null)
            {
                count = MyAlienMissiles.Count;
                for (int i = 0; i < count; i++)
                {
                    AlienMissileSingularity alienMissile = MyAlienMissiles[i];
                    // && binds tighter than ||, so only Arming and Targeting missiles are hidden
                    // for an expired NPC; ClearingBarrel, Exploding and Hunting missiles still
                    // draw. Missiles in any other state are not drawn by this method.
                    if ((alienMissile.MyMissileState == MissileState.Arming) && !MyNpc.IsExpired ||
                        (alienMissile.MyMissileState == MissileState.ClearingBarrel) ||
                        (alienMissile.MyMissileState == MissileState.Exploding) ||
                        (alienMissile.MyMissileState == MissileState.Hunting) ||
                        (alienMissile.MyMissileState == MissileState.Targeting) && !MyNpc.IsExpired)
                    {
                        alienMissile.Draw(myCamera);
                    }
                }
            }
        }
    }
}
