/*
 * Runs the game loop on a 1920x1080 back buffer and loads splash screens, message textures, digits
 * and sounds into global Program slots. Scene switches are staged across frames. The two-argument
 * NewSceneV5 only records the file and raises three splash flags. Draw then shows the splash for
 * one frame, and on the next frame reads the file into Program.Script.Directives and builds a
 * SceneV5. The splash stays up for up to 12 seconds while Update already runs the new scene
 * underneath. Update also handles the back, start and stick buttons by comparing each against its
 * previous state stored on Program.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Collections.Generic;
using Outpost_Defender.Game;
#endregion

namespace Outpost_Defender
{
    #region iVector3
    /// <summary>
    /// A mutable integer triple with public fields; no arithmetic is defined on it.
    /// </summary>
    public class iVector3
    {
        public int X;
        public int Y;
        public int Z;

        public iVector3(int x, int y, int z)
        {
            X = x; Y = y; Z = z;
        }
    }
    #endregion

    public class OutpostDefender : Microsoft.Xna.Framework.Game
    {
        private GraphicsDeviceManager graphics;
        public SpriteBatch MySpriteBatch;
        private Camera MyCamera { get; set; }
        private Rectangle raPauseScreen { get; set; }

        /// <summary>
        /// The content root set here is the base folder for every asset name passed to Content.Load
        /// below.
        /// </summary>
        public OutpostDefender()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            this.graphics.PreferredBackBufferHeight = 1080;
            this.graphics.PreferredBackBufferWidth = 1920;
            graphics.ApplyChanges();
        }

        /// <summary>
        /// Replaces the active camera with a fresh ChaseCamera, discarding any camera state from
        /// the previous scene. The offsets are copied from the global Program.Camera settings as
        /// they stand. The rotations are stored there in degrees and converted here, so 90 becomes
        /// about 1.5708 radians.
        /// </summary>
        public void ResetChaseCam()
        {
            #region ACTIVE CAMERA = DOWNCAST FROM CHASE CAMERA
            {
                MyCamera = new ChaseCamera(this, new Vector3(0.0f, 0.0f, 40.0f),
                    new Vector3(0.0f, 5.0f, 0.0f),
                        new
                        Vector3(MathHelper.ToRadians(-15), 0.0f,
                            MathHelper.ToRadians(90.00f)));
                MyCamera.xPositionOffset = Program.Camera.xPositionOffset;
                MyCamera.yPositionOffset = Program.Camera.yPositionOffset;
                MyCamera.zPositionOffset = Program.Camera.zPositionOffset;

                MyCamera.xTargetOffset = Program.Camera.xTargetOffset;
                MyCamera.yTargetOffset = Program.Camera.yTargetOffset;
                MyCamera.zTargetOffset = Program.Camera.zTargetOffset;

                MyCamera.xRelativeCameraRotation = MathHelper.ToRadians(Program.Camera.xRelativeCameraRotation);
                MyCamera.yRelativeCameraRotation = MathHelper.ToRadians(Program.Camera.yRelativeCameraRotation);
                MyCamera.zRelativeCameraRotation = MathHelper.ToRadians(Program.Camera.zRelativeCameraRotation);
            }
            #endregion
        }

        /// <summary>
        /// The script file read by the parameterless NewSceneV5. It is set by the two-argument
        /// overload and consumed one frame or more later from Draw.
        /// </summary>
        public string SceneToLoad { get; set; } 

        /// <summary>
        /// Performs the deferred switch: reads SceneToLoad line by line, then builds the scene.
        /// Only FileLoadException is caught; in that case the lines read so far stay in the list
        /// and the scene is still built. Other errors, such as a missing file, propagate out
        /// through Draw.
        /// </summary>
        public void NewSceneV5()
        {
            #region ERR HANDLING
            try
            {

            #region COMPILE NEW SCENE ENVIRONMENT
                {
                    // A fresh list replaces the previous scene's directives instead of appending
                    // to them.
                    Program.Script.Directives = new List<string>();

                    Stream fileStream = TitleContainer.OpenStream(SceneToLoad);
                    StreamReader ItemReader = new StreamReader(fileStream);

                    while (ItemReader.EndOfStream != true)
                    {
                        Program.Script.Directives.Add(ItemReader.ReadLine());
                    }
                    fileStream.Close();
                }
                #endregion

            }

            catch(FileLoadException)
            {
            }


            #endregion

            #region NEW SCENE
            {
                Program.Scenes.MyScene = new SceneV5();
                // The camera is reset here so that the first Update after the switch receives the
                // new ChaseCamera.
                ResetChaseCam();
                Program.Scenes.MyScene.InitializeScene();
                // Keeps the splash over the newly running scene; Draw lowers it after 12 seconds
                // or on a Y press.
                Program.SplashScreens.DrawSplashScreen3 = true;
            }
            #endregion

        }

        /// <summary>
        /// Queues a scene switch without loading anything. It records the file, selects
        /// splashScreen and raises all three splash flags so that Draw runs the staged sequence.
        /// The player who made the call becomes the active player, whose Y button can later dismiss
        /// the splash.
        /// </summary>
        public void NewSceneV5(string fileName, Texture2D splashScreen)
        {
            Program.ActivePlayerIndex = Program.CallingPlayerIndex;

            #region INITIALIZE SPLASH SCREEN
            {
                Program.SplashScreens.ssCurrent = splashScreen;
                Program.SplashScreens.DrawSplashScreen1 = true;
                Program.SplashScreens.DrawSplashScreen2 = true;
                Program.SplashScreens.DrawSplashScreen3 = true;
                // Environment.TickCount is in milliseconds and wraps after about 24.9 days of
                // uptime; SplashTimeElapsed is measured from this value.
                Program.SplashScreens.SplashTimeStart = Environment.TickCount;
            }
            #endregion

            #region LOAD SCENE
            {
                SceneToLoad = fileName;
            }
            #endregion
        }

        protected override void LoadContent()
        {
            MySpriteBatch = new SpriteBatch(GraphicsDevice);
            int height = GraphicsDevice.Viewport.Height, width = GraphicsDevice.Viewport.Width;
            // Builds the pause and splash rectangle with 5% margins and 90% of the viewport.
            // Multiplying before dividing keeps integer precision; at 1920x1080 the result is (96,
            // 54, 1728, 972).
            raPauseScreen = new Rectangle((5 * width) / 100, (5 * height) / 100, (90 * width) / 100, (90 * height) / 100);
            // The menu splash must be loaded before the call below uses it. The other assets can
            // load after that call because the scene itself is loaded later, from Draw.
            Program.SplashScreens.ssMenu = Content.Load<Texture2D>("Textures/Splash/Menu Splash");

            NewSceneV5(Program.Scenes.FileNames.MenuScene, Program.SplashScreens.ssMenu);
            Program.SplashScreens.ssCombat = Content.Load<Texture2D>("Textures/Splash/Combat Splash");
            Program.SplashScreens.ssJoyRide = Content.Load<Texture2D>("Textures/Splash/Joyride Splash");
            Program.SplashScreens.ssPaused = Content.Load<Texture2D>("Textures/Splash/Pause Screen");
            Program.SplashScreens.ssTrainingAirShark = Content.Load<Texture2D>("Textures/Splash/Training Splash Air Shark");
            Program.SplashScreens.ssTrainingAlienMissile = Content.Load<Texture2D>("Textures/Splash/Training Splash Hunter Missile");
            Program.SplashScreens.ssTrainingBegin = Content.Load<Texture2D>("Textures/Splash/Training Splash");
            Program.SplashScreens.ssTrainingDestroyer = Content.Load<Texture2D>("Textures/Splash/Training Splash Destroyer");
            Program.SplashScreens.ssTrainingSpdr = Content.Load<Texture2D>("Textures/Splash/Training Splash SPDR Tank");
            Program.Textures.DeathByCollision = Content.Load<Texture2D>("Textures/Mission Failure/Death By Collision");
            Program.Textures.DefeatByEnemy = Content.Load<Texture2D>("Textures/Mission Failure/You Were Defeated");
            Program.Textures.FuelDepleted = Content.Load<Texture2D>("Textures/Mission Failure/Fuel has been Depleted");
            Program.Textures.FuelGuage = Content.Load<Texture2D>("Textures/Guage/Guage Base");
            Program.Textures.GuageCenter = Content.Load<Texture2D>("Textures/Guage/Guage Center");
            Program.Textures.GuageNeedle = Content.Load<Texture2D>("Textures/Guage/Guage Needle");
            Program.Textures.NavigateMenu = Content.Load<Texture2D>("Textures/Splash/Navigate Menu");
            Program.Textures.OutOfBounds = Content.Load<Texture2D>("Textures/Mission Failure/You Left The Battle Space");
            Program.Textures.RoundCompleteMessage = Content.Load<Texture2D>("Textures/Mission Failure/Round Complete");
            Program.Textures.GameCompleteMessage = Content.Load<Texture2D>("Textures/Mission Failure/Mission Success");
            Program.Textures.NearOutOfBoundsMessage = Content.Load<Texture2D>("Textures/Mission Failure/Leaving Battlespace");
            Program.Textures.LeavingProtectedAirSpace = Content.Load<Texture2D>("Textures/Air Space/Leaving Protected Air Space");
            Program.Textures.CombatRestricted = Content.Load<Texture2D>("Textures/Air Space/Combat Restricted");
            Program.Textures.CombatUnrestricted = Content.Load<Texture2D>("Textures/Air Space/Combat Unrestricted");
            // The index in Digits equals the digit shown, so digit d is drawn with Digits[d].
            Program.Textures.Digits = new List<Texture2D>();
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/0"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/1"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/2"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/3"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/4"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/5"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/6"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/7"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/8"));
            Program.Textures.Digits.Add(Content.Load<Texture2D>("Textures/Digits/9"));
            Program.Textures.Slash = Content.Load<Texture2D>("Textures/Digits/Slash");
            Program.Sounds.HumanMissileLaunch = Content.Load<SoundEffect>("Sounds/Human Missile Launching");
            Program.Sounds.HumanMissileExplosion = Content.Load<SoundEffect>("Sounds/Human Missile Exploding");
            Program.Sounds.AlienMissileExplosion = Content.Load<SoundEffect>("Sounds/Alien Missile Exploding");
            Program.Sounds.AlienMissileLaunch = Content.Load<SoundEffect>("Sounds/Alien Missile Launching");
            Program.Sounds.AlienMissileBeep = Content.Load<SoundEffect>("Sounds/Alien Missile Beep");
            Program.Sounds.Synthasia = Content.Load<Song>("Sounds/Synthanasia");
            Program.Sounds.Quantum = Content.Load<Song>("Sounds/Quantum");
            Program.Sounds.Death = Content.Load<Song>("Sounds/Vampire Prince");
            MediaPlayer.Volume = 0.5f;
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Each button is edge detected: its action fires only on the frame its state changes to
        /// Pressed. The stored last state is refreshed on any change, so holding a button acts
        /// once.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            #region UPDATE CONTROLLER
            Program.UpdateGamePad();
            #endregion

            #region BACK CONTROLLER INTERFACE
            {
                Program.BackButton = Program.MyGamePadState.Buttons.Back;
                if (Program.BackButton != Program.lastBackButton)
                {
                    if (Program.BackButton == ButtonState.Pressed)
                    {
                        // Back returns to the menu through the same staged splash sequence used
                        // for every scene switch.
                        NewSceneV5(Program.Scenes.FileNames.MenuScene, Program.SplashScreens.ssMenu);
                    }
                    Program.lastBackButton = Program.BackButton;
                }
            }
            #endregion

            #region START CONTROLLER INTERFACE
            {
                Program.StartButton = Program.MyGamePadState.Buttons.Start;
                if (Program.StartButton != Program.lastStartButton)
                {
                    if (Program.StartButton == ButtonState.Pressed)
                    {
                        Program.Paused = !Program.Paused;
                    }
                    Program.lastStartButton = Program.StartButton;
                }
            }
            #endregion

            #region UPDATE SCENE
            {
                // The scene keeps updating while a splash is shown; only pause stops it.
                if (Program.Scenes.MyScene != null && Program.Paused == false)
                {
                    Program.Scenes.MyScene.Update(MyCamera);
                }
            }
            #endregion

            #region STOPWATCH JOYSTICK INTERFACE
            {
                #region START STOPWATCH
                {
                    // The stopwatch start reads ActiveGamePadState, while the stop and the other
                    // buttons read MyGamePadState.
                    Program.LeftJoy = Program.ActiveGamePadState.Buttons.LeftStick;
                    if (Program.LeftJoy != Program.LastLeftJoy)
                    {
                        if (Program.LeftJoy == ButtonState.Pressed)
                        {
                            Program.StopWatchEnabled = true;
                        }
                        Program.LastLeftJoy = Program.LeftJoy;
                    }
                }
                #endregion

                #region STOP STOPWATCH
                {
                    Program.RightJoy = Program.MyGamePadState.Buttons.RightStick;
                    if (Program.RightJoy != Program.LastRightJoy)
                    {
                        if (Program.RightJoy == ButtonState.Pressed)
                        {
                            Program.StopWatchEnabled = false;
                        }
                        Program.LastRightJoy = Program.RightJoy;
                    }
                }
                #endregion
            }
            #endregion


            #region BASE UPDATE
            base.Update(gameTime);
            #endregion
        }

        /// <summary>
        /// The splash flags form a small state machine, and the two-argument NewSceneV5 sets all
        /// three. In frame 1 the splash is drawn and flag 1 is cleared. In frame 2 the splash is
        /// drawn, flag 2 is cleared and the scene loads synchronously while frame 1's splash stays
        /// on screen. In later frames the splash is redrawn while flag 3 holds. The scene is drawn
        /// only once all flags are clear and the game is not paused.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            #region CLEAR
            {
                GraphicsDevice.Clear(Color.Black);
            }
            #endregion

            #region RASTERIZER - HIDDEN-SURFACE REMOVAL
            {
                // These states are set every frame because SpriteBatch.Begin replaces the blend,
                // depth and rasterizer states, which would otherwise leak into the 3D scene.
                // Culling is off, so faces of either winding are drawn.
                RasterizerState oRasterizerState = new RasterizerState();
                oRasterizerState.CullMode = CullMode.None;
                GraphicsDevice.RasterizerState = oRasterizerState;
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            }
            #endregion

            #region DRAW SCENE
            {
                // The scene is hidden while paused and during every splash stage, so the pause
                // overlay is drawn over a black frame.
                if (Program.Paused == false && !Program.SplashScreens.DrawSplashScreen1 && !Program.SplashScreens.DrawSplashScreen2 && !Program.SplashScreens.DrawSplashScreen3)
                {
                    Program.Scenes.MyScene.Draw(MyCamera);
                }
            }
            #endregion

            #region DRAW SPLASH SCREEN WHILE SCENE LOADS IN BACKGROUND
            {
                // Second stage, reached only on the frame after flag 1 was cleared. This frame is
                // presented only after NewSceneV5 returns, so the previous frame's splash is what
                // stays visible during the load.
                if (Program.SplashScreens.DrawSplashScreen1 == false && Program.SplashScreens.DrawSplashScreen2)
                {
                    MySpriteBatch.Begin();
                    MySpriteBatch.Draw(Program.SplashScreens.ssCurrent, raPauseScreen, Color.White);
                    Program.SplashScreens.DrawSplashScreen2 = false;
                    MySpriteBatch.End();
                    NewSceneV5();
                }
            }
            #endregion 

            #region DRAW SPLASH SCREEN UNTIL THE SCENE IS ABOUT TO LOAD
            {
                // First stage: makes sure one frame showing the splash is presented before the
                // blocking load on the next frame.
                if (Program.SplashScreens.DrawSplashScreen1)
                {
                    MySpriteBatch.Begin();
                    MySpriteBatch.Draw(Program.SplashScreens.ssCurrent, raPauseScreen, Color.White);
                    Program.SplashScreens.DrawSplashScreen1 = false;
                    MySpriteBatch.End();
                }
            }
            #endregion

            #region DRAW SPLASH SCREEN WHILE THE NEW SCENE IS RUNNING TOO (12 seconds)
            {
                if (Program.SplashScreens.DrawSplashScreen1 || Program.SplashScreens.DrawSplashScreen3)
                {
                    MySpriteBatch.Begin();
                    MySpriteBatch.Draw(Program.SplashScreens.ssCurrent, raPauseScreen, Color.White);
                    Program.SplashScreens.DrawSplashScreen1 = false;
                    MySpriteBatch.End();
                }

                if (Program.SplashScreens.DrawSplashScreen3)
                {
                    // SplashTimeElapsed is compared in milliseconds, so 12 * 1000 is twelve
                    // seconds.
                    if (Program.SplashScreens.SplashTimeElapsed > 12 * 1000)
                    {
                        Program.SplashScreens.DrawSplashScreen3 = false;
                        Program.SplashScreens.OkayToIndex = true;
                    }
                    // Pressing Y on the active player's pad ends the splash early and leaves
                    // OkayToIndex false rather than true, even if the timeout fired in the same
                    // frame.
                    if (GamePad.GetState(Program.ActivePlayerIndex).Buttons.Y == ButtonState.Pressed)
                    {
                        Program.SplashScreens.DrawSplashScreen3 = false;
                        Program.SplashScreens.OkayToIndex = false;
                    }
                }
            }
            #endregion

            #region DRAW PAUSE SCREEN
            {
                // The pause overlay is drawn last so it sits on top of any splash.
                if (Program.Paused)
                {
                    MySpriteBatch.Begin();
                    MySpriteBatch.Draw(Program.SplashScreens.ssPaused, raPauseScreen, Color.White);
                    MySpriteBatch.End();
                }
            }
            #endregion

            #region BASE DRAW
            base.Draw(gameTime);
            #endregion
        }
    }
}
