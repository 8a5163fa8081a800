using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Outpost_Defender.Game_Player;
using Xunit;

namespace Outpost_Defender.Tests
{
    [Collection("Game")]
    public class FlightTests
    {
        readonly GameFixture game;
        public FlightTests(GameFixture game) { this.game = game; }

        static GamePlayerSingularity Player { get { return Program.Scenes.MyScene.ActiveGamePlayer; } }

        /// <summary>
        /// The left stick held full forward, with the buttons given.
        /// </summary>
        static GamePadState Forward(params Buttons[] buttons)
        {
            return new GamePadState(new Vector2(0, 1), Vector2.Zero, 0, 0, buttons);
        }

        /// <summary>
        /// Runs one frame with the fuel-depleted and pause overlays drawn in plain magenta, and
        /// returns the colour it left at the centre of the screen, inside both overlays.
        /// </summary>
        Color CentreOfNextFrame()
        {
            Texture2D fuelDepleted = Program.Textures.FuelDepleted, paused = Program.SplashScreens.ssPaused;
            using (var magenta = game.Plain(Color.Magenta))
            {
                Program.Textures.FuelDepleted = Program.SplashScreens.ssPaused = magenta;
                try { game.Frames(1); }
                finally { Program.Textures.FuelDepleted = fuelDepleted; Program.SplashScreens.ssPaused = paused; }
            }
            Viewport screen = game.Game.GraphicsDevice.Viewport;
            return game.Pixel(new Point(screen.Width / 2, screen.Height / 2));
        }

        /// <summary>
        /// Loads the scene and puts the player at the place given, where a frame at rest must leave
        /// it unharmed; then flies forward for at most four frames and returns the failure, after
        /// checking the craft no longer moves.
        /// </summary>
        MissionFailureType FlyFrom(string scene, Vector3 place)
        {
            game.LoadScene(scene);
            Player.RunTimePosition = place;
            game.Frames(1);
            Assert.Equal(MissionFailureType.None, Player.MyMissionFailure);
            GameFixture.Pad(Forward());
            for (int frame = 0; frame < 4 && Player.MyMissionFailure == MissionFailureType.None; frame++)
                game.Frames(1);
            Vector3 crashed = Player.RunTimePosition;
            game.Frames(1);
            GameFixture.Pad(new GamePadState());
            Assert.Equal(crashed, Player.RunTimePosition);
            return Player.MyMissionFailure;
        }

        [Fact]
        public void AOnStartFreeFlightLoadsItAndTheLeftStickFliesAlongTheHeading()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                game.Tap(Buttons.DPadDown);
                Assert.Equal(Program.StartFreeFlightIndex, Program.Scenes.MyScene.MyMenuManager.MenuItemIndex);
                game.Tap(Buttons.A);
                game.EndSplash();
                Assert.Equal(Program.Scenes.Id.Od10FreeFlight, Program.Scenes.MyScene.MyName);

                Vector3 start = Player.RunTimePosition;
                Assert.Equal(new Vector3(825, 231, 1705), start);
                GameFixture.Pad(Forward());
                game.Frames(10);
                GameFixture.Pad(new GamePadState());

                // Forward turned by the craft's yaw, pitch and roll: about +X, dipping slightly.
                Vector3 rotation = Player.RunTimeRotation;
                Vector3 heading = Vector3.Transform(Vector3.Forward, Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z));
                Vector3 flown = Player.RunTimePosition - start;
                Assert.Equal(10 * Program.GamePlayer.ForwardSpeedGain, flown.Length(), 2);
                Assert.Equal(1, Vector3.Dot(heading, Vector3.Normalize(flown)), 4);
            });
        }

        [Fact]
        public void AtTheStartingRollTheRightStickPitchesWithUpAndDownAndTurnsWithLeftAndRight()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.FreeFlight);
                Assert.Equal(-MathHelper.PiOver2, Player.RunTimeRotation.Z, 2);
                Vector3 pitched = game.TurnWithRightStick(Vector2.UnitY);
                Assert.Equal(System.Math.Abs(Program.GamePlayer.UpDownSpeedGain), System.Math.Abs(pitched.X), 4);
                Assert.Equal(0, pitched.Y, 4);
                Vector3 turned = game.TurnWithRightStick(Vector2.UnitX);
                Assert.Equal(0, turned.X, 4);
                Assert.Equal(System.Math.Abs(Program.GamePlayer.LeftRightSpeedGain), System.Math.Abs(turned.Y), 4);
            });
        }

        [Fact]
        public void CollisionVolumesFollowTheirPieceOnResetAndSpheresTurnWithTheirOwner()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.GameScreen);
                var pieces = Program.Scenes.MyScene.MyPersistentGamePieceManager;
                var volume = pieces.MyGamePieces[0].MyCdVolumeManager.MyCdVolumes[0];

                // Moved 1000 along x and turned a quarter about z, the outpost's volume, raised 300
                // on the outpost's own y, stands 300 beside it on -x, where it is drawn.
                pieces.MyGamePieces[0].PositionV3 += new Vector3(1000, 0, 0);
                pieces.MyGamePieces[0].zRotation = MathHelper.PiOver2;
                pieces.Reset();
                Vector3 centre = new Vector3(volume.xMin + volume.xMax, volume.yMin + volume.yMax, volume.zMin + volume.zMax) / 2;
                Vector3 drawn = pieces.MyGamePieces[0].PositionV3 - new Vector3(300, 0, 0);
                Assert.InRange(Vector3.Distance(drawn, volume.CdVolumePosition), 0, 0.1f);
                Assert.InRange(Vector3.Distance(drawn, centre), 0, 0.1f);

                Player.RunTimeRotation = new Vector3(0.3f, 0.5f, 0.7f);
                Assert.Equal(Matrix.CreateFromYawPitchRoll(0.5f, 0.3f, 0.7f), Player.MySpheroidManager.MySpheroids[0].SpheroidRotationMatrix);
            });
        }

        [Fact]
        public void FlyingIntoTheGroundOrTheOutpostCrashesAndPastABoundLeavesTheBattleSpace()
        {
            game.Do(() =>
            {
                // Free flight faces +X with its nose a little down, so from just above the ground
                // (its lowest corner about 11 below the centre) it flies into it.
                Assert.Equal(MissionFailureType.DeathByCollision, FlyFrom(Program.Scenes.FileNames.FreeFlight, new Vector3(825, Program.GroundCollisionHeight + 15, 1705)));
                Assert.Equal(MissionFailureType.OutOfBounds, FlyFrom(Program.Scenes.FileNames.FreeFlight, new Vector3(Program.GamePlayer.xMax - 30, 231, 1705)));

                // The game faces -X. Beside the outpost's volume (x -1300..-700, z up to 1900) and
                // flying past its corner, the player's ±20 sphere box reaches 5 into it while its
                // ±5 cuboid stays clear of the outpost's cuboid.
                Assert.Equal(MissionFailureType.DeathByCollision, FlyFrom(Program.Scenes.FileNames.GameScreen, new Vector3(-650, -300, 1915)));
            });
        }

        [Fact]
        public void RunningOutOfFuelFailsTheMissionAndShowsTheFuelDepletedOverlay()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.FreeFlight);
                // Each drawn frame burns FuelLoss; the second one takes the level below empty.
                Player.MyFuelLevel = Program.GamePlayer.EmptyFuelLevel + 1.5f * Program.GamePlayer.FuelLoss;
                Assert.NotEqual(Color.Magenta, CentreOfNextFrame());
                Assert.Equal(MissionFailureType.None, Player.MyMissionFailure);

                Assert.Equal(Color.Magenta, CentreOfNextFrame());
                Assert.Equal(MissionFailureType.FuelDepleted, Player.MyMissionFailure);
            });
        }

        [Fact]
        public void StartPausesTheSceneUnderItsOverlayAndStartAgainResumesIt()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.FreeFlight);
                GameFixture.Pad(Forward());
                game.Frames(1);
                Vector3 at = Player.RunTimePosition;

                GameFixture.Pad(Forward(Buttons.Start));
                Assert.Equal(Color.Magenta, CentreOfNextFrame());
                GameFixture.Pad(Forward());
                game.Frames(2);
                Assert.True(Program.Paused);
                Assert.Equal(at, Player.RunTimePosition);

                GameFixture.Pad(Forward(Buttons.Start));
                Assert.NotEqual(Color.Magenta, CentreOfNextFrame());
                GameFixture.Pad(new GamePadState());
                Assert.False(Program.Paused);
                Assert.NotEqual(at, Player.RunTimePosition);
            });
        }

        [Fact]
        public void BackLoadsTheMenuScene()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.GameScreen);
                game.Tap(Buttons.Back);
                game.EndSplash();
                Assert.Equal(Program.Scenes.Id.Od10Menu, Program.Scenes.MyScene.MyName);
            });
        }

        [Fact]
        public void LeftStickClickStartsTheStopwatchAndRightStickClickStopsIt()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.FreeFlight);
                Program.StopWatchEnabled = false;
                // Paused, so the player's update, which also starts it while the left stick is
                // held, does not run.
                game.Tap(Buttons.Start);
                game.Tap(Buttons.LeftStick);
                Assert.True(Program.StopWatchEnabled);
                game.Tap(Buttons.RightStick);
                Assert.False(Program.StopWatchEnabled);
                game.Tap(Buttons.Start);
            });
        }
    }
}
