/*
 * Drives the running game through a shared fixture to check combat: entering the game from the
 * menu, firing straight and guided missiles, hits that score and explode NPCs, missiles stopping
 * at thin walls, the Destroyer's hunter missile, rounds and the HUD. Each test wraps its steps in
 * game.Do, loads the combat scene, then advances the game with Frames or the draw-skipping Updates
 * while feeding input through Tap or Pad. Shared state lives in the one game and in static Program
 * members, so tests that swap Program.Textures restore them in a finally block. HitDestroyer, used
 * by three tests, places the player in front of the first NPC and fires a straight missile.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Npc;
using Xunit;

namespace Outpost_Defender.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these never touch the shared
    /// game and the static Program state at the same time.
    /// </summary>
    [Collection("Game")]
    public class CombatTests
    {
        readonly GameFixture game;
        public CombatTests(GameFixture game) { this.game = game; }

        /// <summary>
        /// Read through Program.Scenes on each use, so it follows whichever scene is current after
        /// a LoadScene.
        /// </summary>
        static GamePlayerSingularity Player => Program.Scenes.MyScene.ActiveGamePlayer;

        NpcManager LoadCombat()
        {
            game.LoadScene(Program.Scenes.FileNames.GameScreen);
            // Callers use this manager for MyNpcs, NpcsDestroyed and the round counters.
            return Program.Scenes.MyScene.MyNpcManager;
        }

        /// <summary>
        /// Runs updates without their draws, as the game loop does when it falls behind, until done
        /// holds or count updates have run. Here a drawn frame takes tens of milliseconds, an update
        /// a small fraction of one.
        /// </summary>
        void Updates(int count, Func<bool> done = null)
        {
            // done is checked before each update, so an already true condition runs no update;
            // with no condition exactly count updates run.
            for (int i = 0; i < count && (done == null || !done()); i++)
            {
                // Skips the next draw, so each frame advanced here runs an update only.
                game.Game.SuppressDraw();
                game.Frames(1);
            }
        }

        /// <summary>
        /// Puts the player 600 units from the Destroyer along its path (the z axis), facing it, and
        /// fires a straight missile, which meets it whichever way it flies.
        /// </summary>
        NpcSingularity HitDestroyer()
        {
            // Index 0 is the Destroyer, the first of the three models the first test lists.
            var destroyer = Program.Scenes.MyScene.MyNpcManager.MyNpcs[0];
            // 600 units back along z from wherever the path has carried it by now.
            Player.RunTimePosition = destroyer.MyPathPointManager.CurrentPosition - new Vector3(0, 0, 600);
            Player.RunTimeRotation = new Vector3(0, MathHelper.Pi, -MathHelper.PiOver2);
            // RB launches a straight missile, as the bumper test checks.
            game.Tap(Buttons.RightShoulder);
            // At most 30 updates, stopping on the first one where the Destroyer registers the hit;
            // callers assert the collision themselves.
            Updates(30, () => destroyer.CollisionOccurred);
            return destroyer;
        }

        [Fact]
        public void AOnStartCombatLoadsTheGameWhoseNpcsMoveAlongTheirPaths()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                // Presses down StartGameIndex - StartTutorialIndex times, moving the menu
                // selection that many items before A picks it.
                for (int item = Program.StartTutorialIndex; item < Program.StartGameIndex; item++)
                    game.Tap(Buttons.DPadDown);
                game.Tap(Buttons.A);
                game.EndSplash();

                var scene = Program.Scenes.MyScene;
                Assert.Equal(Program.Scenes.Id.Od10Game, scene.MyName);
                Assert.Same(Program.SplashScreens.ssCombat, Program.SplashScreens.ssCurrent);
                var paths = scene.MyNpcManager.MyNpcs.Select(npc => npc.MyPathPointManager).ToArray();
                Assert.Equal(new[] { "Destroyer", "Tank3", "AlienSpaceShip" }, scene.MyNpcManager.MyNpcs.Select(npc => npc.MyEModel.MyName));

                // Each path runs A -> B -> A in real time, so every position lies on the line A-B.
                var before = paths.Select(path => path.CurrentPosition).ToArray();
                // Runs up to 100 frames while any path still sits at one of the starting
                // positions, so every NPC has moved before the checks.
                for (int frame = 0; frame < 100 && paths.Any(path => before.Contains(path.CurrentPosition)); frame++)
                    game.Frames(1);
                foreach (var path in paths)
                {
                    Assert.DoesNotContain(path.CurrentPosition, before);
                    Vector3 a = path.MyPathSegments[0].PositionSegmentStart, b = path.MyPathSegments[1].PositionSegmentStart;
                    Vector3 at = path.CurrentPosition;
                    // A point lies on segment A-B just when its distances to both ends add up to
                    // |AB|: with a = (0,0,0) and b = (10,0,0), at = (4,0,0) gives 4 + 6 = 10,
                    // while (4,3,0) gives 5 + 6.7 = 11.7 and fails at one decimal place.
                    Assert.Equal(Vector3.Distance(a, b), Vector3.Distance(a, at) + Vector3.Distance(at, b), 1);
                }
            });
        }

        [Fact]
        public void RbFiresAStraightMissileAndLbAGuidedOneOnceBothBumpersWereReleased()
        {
            game.Do(() =>
            {
                LoadCombat();
                var missiles = Player.MyHumanMissileManager;
                int received = missiles.MissilesReceived;

                // Holding RB fires one missile only.
                GameFixture.Pad(GameFixture.Buttons(Buttons.RightShoulder));
                // Sixty updates with RB held still leave the index at 1: a held bumper does not
                // fire again.
                Updates(60);
                var straight = missiles.MyHumanMissiles[0];
                Assert.Equal(1, missiles.IdxHumanMissile);
                Assert.True(straight.InFlight);
                Assert.Equal(Program.GamePlayer.StraightFireMissile, straight.MyMissileType);

                // Both bumpers released for about 42 updates arm the next missile.
                GameFixture.Pad(new GamePadState());
                // Both bumpers released for 42 updates before LB is pressed.
                Updates(42);
                GameFixture.Pad(GameFixture.Buttons(Buttons.LeftShoulder));
                Updates(1);
                var guided = missiles.MyHumanMissiles[1];
                Assert.Equal(2, missiles.IdxHumanMissile);
                // With the index at 2, this holds only when MissilesReceived still equals the
                // count read before firing, so launches move the index and leave the received
                // count alone.
                Assert.Equal(received - 2, missiles.MissilesReceived - missiles.IdxHumanMissile);
                Assert.True(guided.InFlight);
                Assert.Equal(Program.GamePlayer.GuidedMissile, guided.MyMissileType);

                // Turning with the right stick steers the guided missile; the straight one keeps its heading.
                var launched = straight.InFlightRotation;
                // Full right on the right stick for ten updates turns the player.
                GameFixture.Pad(GameFixture.Sticks(Vector2.Zero, Vector2.UnitX));
                Updates(10);
                Assert.NotEqual(launched, Player.RunTimeRotation);
                Assert.Equal(Player.RunTimeRotation, guided.InFlightRotation);
                Assert.Equal(launched, straight.InFlightRotation);
                // Clears the pad state set here, since the next test uses the same
                // GameFixture.Pad.
                GameFixture.Pad(new GamePadState());
            });
        }

        [Fact]
        public void AMissileThatReachesAnNpcBlowsItIntoShrapnelAndScores()
        {
            game.Do(() =>
            {
                var npcs = LoadCombat();

                var destroyer = HitDestroyer();
                Assert.True(destroyer.CollisionOccurred);
                Assert.True(destroyer.MyShrapnelManager.IsExploding);
                Assert.False(destroyer.IsExpired);
                Assert.True(Player.MyHumanMissileManager.MyHumanMissiles[0].IsExploding);
                Assert.Equal(500, Player.Score);
                // The kill is not counted yet; NpcsDestroyed rises only once the Destroyer has
                // expired, checked below.
                Assert.Equal(0, npcs.NpcsDestroyed);

                // The hull stays where it was hit while its shrapnel plays out for MaxLife updates.
                var hitAt = destroyer.MyPathPointManager.CurrentPosition;
                // MaxLife updates of shrapnel plus ten to spare, stopping as soon as the Destroyer
                // expires.
                Updates(destroyer.MyShrapnelManager.MaxLife + 10, () => destroyer.IsExpired);
                Assert.True(destroyer.IsExpired);
                Assert.False(destroyer.IsExploding);
                Assert.Equal(hitAt, destroyer.MyPathPointManager.CurrentPosition);
                Assert.Equal(1, npcs.NpcsDestroyed);
                // Expiry adds nothing: the 500 came from the hit alone.
                Assert.Equal(500, Player.Score);
            });
        }

        [Fact]
        public void AMissileStopsAtAWallThinnerThanItself()
        {
            game.Do(() =>
            {
                LoadCombat();
                Player.RunTimeRotation = new Vector3(0, MathHelper.PiOver2, 0);
                game.Tap(Buttons.RightShoulder);
                var missile = Player.MyHumanMissileManager.MyHumanMissiles[0];
                Vector3 at = missile.InFlightPosition;
                Updates(1);
                Vector3 step = missile.InFlightPosition - at;
                // Flying with zero z motion, the missile crosses the wall through its 8-unit
                // thickness.
                Assert.Equal(0, step.Z);

                // The outpost's volume, set six steps ahead, becomes a wall 600 long on the flight
                // but only 8 thick on z, less than the missile's own 20.
                var piece = Program.Scenes.MyScene.MyPersistentGamePieceManager.MyGamePieces[0];
                var wall = piece.MyCdVolumeManager.MyCdVolumes[0];
                // Scaling the ±1 volume by (300, 300, 4) gives 600 units on x and y and 8 on z.
                wall.MyScaleModel.SetScaleV3(new Vector3(300, 300, 4));
                // Subtracting the volume's own offset puts the volume's centre six steps ahead of
                // the missile.
                piece.PositionV3 = missile.InFlightPosition + 6 * step - wall.PositionOffsetV3;
                // Reset brings the wall's bounds up to date with the new scale and position, which
                // the next line checks.
                piece.Reset();
                Assert.Equal(8, wall.zMax - wall.zMin, 1);

                // The wall is six steps away, so the missile should explode around the sixth
                // update; up to fifteen are allowed.
                Updates(15, () => missile.IsExploding);
                Assert.True(missile.IsExploding);
                Assert.InRange(missile.InFlightPosition.X, wall.xMin - 10, wall.xMax + 10);
            });
        }

        [Fact]
        public void TheDestroyersShrapnelTurnsWithItsSpin()
        {
            game.Do(() =>
            {
                var destroyer = LoadCombat().MyNpcs[0];
                // The second gel burst sits 1500 along x; it spins 10 degrees a step of
                // AnglocityCalibration, 0.1, so one degree each update of the explosion.
                var gel = destroyer.MyShrapnelManager.MyShrapnel[1];
                // Ten degrees per 0.1 step of AnglocityCalibration is one degree for each update
                // of the explosion.
                gel.yAnglocity = MathHelper.ToRadians(10);
                destroyer.StartExplosion();
                // Two updates let the explosion start before the first offset is taken.
                Updates(2);
                int time = destroyer.MyShrapnelManager.TimeElapsed;
                Vector3 first = gel.ShrapnelPosition - destroyer.MyPathPointManager.CurrentPosition;
                Updates(45);
                int turned = destroyer.MyShrapnelManager.TimeElapsed - time;
                Vector3 later = gel.ShrapnelPosition - destroyer.MyPathPointManager.CurrentPosition;

                Assert.True(turned > 0);
                Assert.Equal(first.Length(), later.Length(), 1);
                // The angle turned must match the elapsed explosion time in degrees, for example
                // 45 updates giving 45 degrees, to the nearest whole degree.
                Assert.Equal(turned, Outpost_Defender.Math.angleBetween(first, later), 0);
            });
        }

        [Fact]
        public void TheDestroyersHunterMissileHomesOnThePlayerAndDefeatsHim()
        {
            game.Do(() =>
            {
                var npcs = LoadCombat();
                var missile = npcs.MyNpcs[0].MyAlienMissileManager.MyAlienMissiles[0];

                // From the start pose the player is within the Destroyer's activation distance.
                Assert.Equal(MissileState.Arming, missile.MyMissileState);
                // The player starts within activation range, so the missile leaves Arming within
                // 300 updates.
                Updates(300, () => missile.MyMissileState != MissileState.Arming);
                Assert.Equal(MissileState.Targeting, missile.MyMissileState);
                Updates(1);
                Assert.Equal(MissileState.ClearingBarrel, missile.MyMissileState);
                Assert.Same(Player, missile.MyGamePlayerTarget);
                // After ClearingBarrel the missile reaches Hunting, and that counts one alien shot
                // fired.
                Updates(300, () => missile.MyMissileState == MissileState.Hunting);
                Assert.Equal(MissileState.Hunting, missile.MyMissileState);
                Assert.Equal(1, npcs.AlienShotsFired);

                float distance = missile.DistanceToTarget;
                Updates(10);
                // Ten updates of hunting must bring it closer to the player.
                Assert.True(missile.DistanceToTarget < distance);
                Assert.Equal(1, npcs.AlienShotsActive);

                // Up to 2000 updates for the hunter to reach the player and fail the mission.
                Updates(2000, () => Player.MyMissionFailure != MissionFailureType.None);
                Assert.Equal(MissionFailureType.DefeatByEnemy, Player.MyMissionFailure);
                Assert.True(Player.IsExploding);
                Assert.Equal(MissileState.Exploding, missile.MyMissileState);
            });
        }

        [Fact]
        public void DestroyingEveryNpcStartsTheNextRoundAndAWinningScoreCompletesTheGame()
        {
            game.Do(() =>
            {
                var npcs = LoadCombat();
                int missiles = Player.MyHumanMissileManager.MissilesReceived;
                // Two frames burn fuel, so the refill at the next round can be seen.
                game.Frames(2);
                Assert.True(Player.MyFuelLevel < Program.GamePlayer.InitialFuelLevel);

                // All NPCs explode at once; the round completes once their shrapnel has played
                // out.
                npcs.MyNpcs.ForEach(npc => npc.StartExplosion());
                Updates(npcs.MyNpcs[0].MyShrapnelManager.MaxLife + 10, () => npcs.RoundComplete);
                Assert.True(npcs.RoundComplete);
                Assert.Equal(0, npcs.RoundNumber);
                // The next round starts after RoundCompleteTime more updates, resetting the NPCs,
                // adding missiles and refilling fuel.
                Updates(npcs.RoundCompleteTime + 10, () => npcs.RoundNumber > 0);
                Assert.Equal(1, npcs.RoundNumber);
                Assert.False(npcs.RoundComplete);
                Assert.All(npcs.MyNpcs, npc => Assert.False(npc.IsExpired || npc.CollisionOccurred));
                Assert.Equal(missiles + Program.GamePlayer.NumberMissilesAddedEachRound, Player.MyHumanMissileManager.MissilesReceived);
                Assert.Equal(Program.GamePlayer.InitialFuelLevel, Player.MyFuelLevel);

                // A hit takes the score past the winning score, and the HUD still draws; the message
                // fills the middle of the screen, from 25% to 65% down.
                Player.Score = Program.GamePlayer.GameWinningScore - 100;
                // The hit's 500 points take the score from 100 below the winning score to 400
                // above it.
                HitDestroyer();
                Assert.True(npcs.GameComplete);
                var message = Program.Textures.GameCompleteMessage;
                var viewport = game.Game.GraphicsDevice.Viewport;
                try
                {
                    // A plain magenta texture makes the message easy to find among the drawn
                    // pixels.
                    Program.Textures.GameCompleteMessage = game.Plain(Color.Magenta);
                    game.Frames(1);
                    // 45% down lies midway between the message's 25% and 65%.
                    Assert.Equal(Color.Magenta, game.Pixel(new Point(viewport.Width / 2, viewport.Height * 45 / 100)));
                }
                finally { Program.Textures.GameCompleteMessage = message; }
            });
        }

        [Fact]
        public void TheHudDrawsTheScoreDigitByDigit()
        {
            game.Do(() =>
            {
                LoadCombat();
                HitDestroyer();
                Assert.Equal(500, Player.Score);

                // Six cells 4% of the width wide, overlapping by 1%, from 5% across and 10% down;
                // each cell's centre shows its own digit.
                var viewport = game.Game.GraphicsDevice.Viewport;
                // With a 1000-pixel viewport, width is 40 and step 30, so the centres fall at x =
                // 70, 100, 130, 160, 190 and 220, and 13% of the height down.
                int width = 40 * viewport.Width / 1000, step = width - 10 * viewport.Width / 1000;
                var centres = Enumerable.Range(0, 6).Select(i => new Point(5 * viewport.Width / 100 + step * i + width / 2,
                    10 * viewport.Height / 100 + 30 * viewport.Height / 1000));
                // Each digit gets its own colour: red 25 times the digit (0 to 225), full green.
                Func<int, Color> colour = digit => new Color(25 * digit, 255, 0);
                var digits = Program.Textures.Digits;
                try
                {
                    Program.Textures.Digits = Enumerable.Range(0, 10).Select(digit => game.Plain(colour(digit))).ToList();
                    game.Frames(1);
                    // A score of 500 is drawn in six cells with leading zeros, one digit per cell.
                    Assert.Equal("000500".Select(c => colour(c - '0')), centres.Select(game.Pixel));
                }
                finally { Program.Textures.Digits = digits; }
            });
        }
    }
}
