using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Outpost_Defender.Tests
{
    /// <summary>
    /// Starts the real game once for the test run, as Program.Main does, and runs it frame by
    /// frame on one thread of its own, since the OpenGL context belongs to the thread that made it.
    /// Needs a display (DISPLAY) and ALSOFT_DRIVERS=null where there is no sound device.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public OutpostDefender Game { get; private set; }

        public GameFixture()
        {
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            Do(Start);
        }

        /// <summary>
        /// Starts a new game as Program.Main does, dropping the one before and its scene; the
        /// first frame then loads the content and queues the menu scene.
        /// </summary>
        public void Start()
        {
            Game?.Dispose();
            Program.Scenes.MyScene = null;
            Program.MyStopWatch = new Stopwatch();
            Program.MyArialGuardian = Game = new OutpostDefender();
            // One Update and one Draw per frame, however long a frame takes.
            Game.IsFixedTimeStep = false;
        }

        /// <summary>
        /// Runs the action on the game's thread and rethrows what it threw, assertions included.
        /// </summary>
        public void Do(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Gives the pad state the way the code reads it once a pad has changed.
        /// </summary>
        public static void Pad(GamePadState state)
        {
            Program.MyGamePadState = Program.ActiveGamePadState = state;
        }

        public static GamePadState Buttons(params Buttons[] buttons)
        {
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        public static GamePadState Sticks(Vector2 left, Vector2 right)
        {
            return new GamePadState(left, right, 0, 0, new Buttons[0]);
        }

        /// <summary>
        /// A texture of one plain colour, to tell from the screen what a frame drew where.
        /// </summary>
        public Texture2D Plain(Color color)
        {
            var texture = new Texture2D(Game.GraphicsDevice, 1, 1);
            texture.SetData(new[] { color });
            return texture;
        }

        /// <summary>
        /// The colour the last frame left at a point of the screen, read back after it was shown,
        /// which the software OpenGL under Xvfb leaves in place.
        /// </summary>
        public Color Pixel(Point at)
        {
            var pixel = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle(at.X, at.Y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        /// <summary>
        /// Presses the buttons for one frame, then releases them for one.
        /// </summary>
        public void Tap(params Buttons[] buttons)
        {
            Pad(Buttons(buttons));
            Frames(1);
            Pad(new GamePadState());
            Frames(1);
        }

        /// <summary>
        /// Runs one frame with the right stick held as given and returns how the scene's player
        /// craft turned.
        /// </summary>
        public Vector3 TurnWithRightStick(Vector2 stick)
        {
            var player = Program.Scenes.MyScene.ActiveGamePlayer;
            Vector3 before = player.RunTimeRotation;
            Pad(Sticks(Vector2.Zero, stick));
            Frames(1);
            Pad(new GamePadState());
            return player.RunTimeRotation - before;
        }

        /// <summary>
        /// Ends the splash that stays over a new scene, as its timeout does.
        /// </summary>
        public void EndSplash()
        {
            Program.SplashScreens.SplashTimeStart = Environment.TickCount - 13 * 1000;
            Frames(1);
        }

        /// <summary>
        /// Queues the scene as the menu and the tutorials do, runs the frames that load it behind
        /// its splash, then ends the splash.
        /// </summary>
        public void LoadScene(string fileName)
        {
            Pad(new GamePadState());
            Frames(1);
            Game.NewSceneV5(fileName, Program.SplashScreens.ssMenu);
            Frames(2);
            Assert.False(Program.SplashScreens.DrawSplashScreen2);
            EndSplash();
        }

        public void Dispose()
        {
            Do(() => Game.Dispose());
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
