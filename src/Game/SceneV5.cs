/*
 * Builds one playable or tutorial scene from the shared `Program.Script` directives and runs it
 * each frame. The instance constructor reads the scene's name and sky asset, creates the player,
 * persistent-piece, NPC and menu managers, and sets the player's starting pose, the music and any
 * tutorial overlay textures. `Update` advances the four managers and, in tutorial scenes, steps
 * through the overlays or loads the next or previous tutorial scene on Y and X presses. `Draw`
 * renders the sky and managers, then draws the HUD in one SpriteBatch pass. The HUD covers digit
 * counters, the fuel gauge, timings, height and status messages. The static constructor computes
 * every HUD rectangle once from the viewport size, and the `Show*` helpers share one set of
 * scratch fields.
 */
#region Using Declarations

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Game_Player;
using Outpost_Defender.Materials;
using Outpost_Defender.Menus;
using Outpost_Defender.Npc;
using System;

#endregion

namespace Outpost_Defender.Game
{
    /// <summary>
    /// Every instance reads its settings from `Program.Script` starting at directive 0, so that
    /// script must hold this scene's directives before an instance is created.
    /// </summary>
    public class SceneV5
    {
        /// <summary>
        /// Prefix joined to each tutorial overlay name before it is passed to the content loader.
        /// </summary>
        string textureFolder = "Textures/Tutorial/";

        public string MyName { get; set; }
        public string MySkyBoxAssetName { get; set; }
        public string MyGroundAssetName { get; set; }

        public PersistentManager MyPersistentGamePieceManager { get; set; }
        public GamePlayerManager MyGamePlayerManager { get; set; }
        public NpcManager MyNpcManager { get; set; }
        public MenuManager MyMenuManager { get; set; }
        public List<cModel> MyModels { get; set; }
        public SkySphere MySkySphere { get; set; }
        public Song MySong { get; set; }
        public System.Diagnostics.Stopwatch MyStopWatch { get; set; }

        /// <summary>
        /// Resets the four managers in a fixed order: player first, then persistent pieces, NPCs
        /// and menu.
        /// </summary>
        public void InitializeScene()
        {
            MyGamePlayerManager.Reset();
            MyPersistentGamePieceManager.Reset();
            MyNpcManager.Reset();
            MyMenuManager.Reset();
        }
        #region Fields

        /// <summary>
        /// Scratch values shared by every `Show*` helper. `remainingScore` holds whatever number is
        /// being split into digits, not only the score. `colIdx` is the cursor into the current
        /// rectangle array.
        /// </summary>
        int remainingScore, currentDigit;
        int missilesReceived, missilesFired, missilesRemaining, colIdx;
        int shotsFired, shotsActive;

        /// <summary>
        /// Filled from the NPC manager on each `ShowNpcCount` call and only read there.
        /// </summary>
        int npcsAtStart, npcsDestroyed;

        Vector2 NeedleOrigin = Vector2.Zero;

        /// <summary>
        /// Captured once by the static constructor; the HUD layout does not follow later viewport
        /// changes.
        /// </summary>
        static int ScreenHeight, ScreenWidth;
        /// <summary>
        /// `digitSpace` is negative, so each digit rectangle starts before the previous one ends
        /// and the digit sprites overlap slightly.
        /// </summary>
        static int digitWidth, digitHeight, digitSpace;

        /// <summary>
        /// Place values used to split a number into digits by repeated division and subtraction.
        /// The length of each array sets how many digits are produced: six, three or two.
        /// </summary>
        static int[] HundredKDivisors;
        static int[] OneKDivisors;
        static int[] HundredsDivisors;
        static int psLeft, psTop;
        /// <summary>
        /// One rectangle per digit column, left to right.
        /// </summary>
        static Rectangle[] raPointsScored;
        static int phLeft, phTop;
        static Rectangle[] raPlayerHeight;

        static int hmLeft, hmTop;
        static Rectangle[] raHumanMissileCount;
        static int npcLeft, npcTop;
        static Rectangle[] raNpcCount;
        static int amLeft, amTop;
        static Rectangle[] raAlienMissileCount;

        static int rnLeft, rnTop;
        static Rectangle[] raRoundNumber;

        /// <summary>
        /// Single-rectangle message areas are laid out as left, top, width and height in screen
        /// pixels.
        /// </summary>
        static int rcLeft, rcTop, rcWidth, rcHeight;
        static Rectangle raRoundComplete;

        static int obLeft, obTop, obWidth, obHeight;
        static Rectangle raOutOfBounds;

        static int paLeft, paTop, paWidth, paHeight;
        static Rectangle raProtectedAirSpace;

        static int crLeft, crTop, crWidth, crHeight;
        static Rectangle raCombatRestricted;

        static int gcLeft, gcTop, gcWidth, gcHeight;
        static Rectangle raGameComplete;

        static int fgLeft, fgTop, fgWidth, fgHeight;
        static int gnWidth, gnHeight, gnLeft, gnTop;
        /// <summary>
        /// The dial rectangle. `raGuageNeedle` is placed at the dial's center and sized separately.
        /// </summary>
        static Rectangle raFuelGauge;
        static Rectangle raGuageNeedle;

        static int ltLeft, ltTop;
        static Rectangle[] raUpdateTime;

        static int dtLeft, dtTop;
        static Rectangle[] raDrawTime;

        static int mfLeft, mfWidth, mfTop, mfHeight;
        static Rectangle raMissionFailure;

        static int toLeft, toWidth, toTop, toHeight;
        static Rectangle raTutorialOverlay;
        static int nmLeft, nmWidth, nmTop, nmHeight;
        static Rectangle raNavigateMenu;
        /// <summary>
        /// Running sums and the frame count for averaging the timing figures over `numberReads`
        /// frames. `updateTime` and `drawTime` hold the last finished average shown on screen.
        /// </summary>
        int updateSum, count, updateTime;
        int drawSum, drawTime;

        /// <summary>
        /// Height readout colors, assigned in the static constructor.
        /// </summary>
        static Color DangerouslyLow, CautiousHeight, SafeHeight;
        /// <summary>
        /// Number of frames averaged before the shown timings are refreshed.
        /// </summary>
        int numberReads = 20;
        Color PrintColor = Color.Yellow;
        /// <summary>
        /// Timing colors from fastest (`Range0`) to slowest (`Range3`), picked by the thresholds in
        /// `ShowDiagnosticsTime`.
        /// </summary>
        Color Range0 = Color.CornflowerBlue;
        Color Range1 = Color.Green;
        Color Range2 = Color.Yellow;
        Color Range3 = Color.Red;
        #endregion
        /// <summary>
        /// Reads this scene's directives, builds the managers, resets shared tutorial state, and
        /// then applies the settings of the one branch whose scene id matches `MyName`.
        /// </summary>
        public SceneV5()
        {

            // Directives are read in a fixed order: scene name, ground asset, sky asset, then a
            // fourth entry that is skipped.
            Program.Script.Index = 0;
            MyName = Program.Script.Directives[Program.Script.Index++];
            MyModels = new List<cModel>();
            MyGroundAssetName = Program.Script.Directives[Program.Script.Index++];
            MySkyBoxAssetName = Program.Script.Directives[Program.Script.Index++];
            MySkySphere = new SkySphere(MySkyBoxAssetName);
            // Moves past the fourth directive without reading it.
            Program.Script.Index++;

            // Each manager is given this scene; they are created only after the asset names have
            // been read.
            MyGamePlayerManager = new GamePlayerManager(this);
            MyPersistentGamePieceManager = new PersistentManager(this);
            MyNpcManager = new NpcManager(this);
            MyMenuManager = new MenuManager(this);
            MyStopWatch = new System.Diagnostics.Stopwatch();
            // A target of 0.025 seconds per frame gives 40 updates per second.
            Program.MyArialGuardian.TargetElapsedTime = TimeSpan.FromSeconds(.025);



            // -1 means "not a tutorial". Only the tutorial branches below set it to 0 or more, and
            // both `Update` and `Draw` test for `> -1` before handling overlays.
            Program.Scenes.MyIndex = -1;
            // Overlay index and list start fresh, so no overlays from the previous scene carry
            // over.
            Program.Textures.MyOverLayIndex = 0;
            Program.Paused = false;

            Program.Textures.MyOverLays = new List<Texture2D>();
            // Default pose: origin, no rotation and a uniform scale of 20. A scene id that matches
            // no branch keeps these defaults and leaves `MySong` unset and the media player
            // unchanged.
            Program.GamePlayer.InitialPosition = Vector3.Zero;
            Program.GamePlayer.InitialRotation = Vector3.Zero;
            Program.GamePlayer.InitialScale = new Vector3(20);

            // Each branch compares `MyName` with one scene id. Only one branch can match, because
            // the ids are compared against the same name.
            if (MyName == Program.Scenes.Id.Od10Menu)
            {
                Program.GamePlayer.InitialPosition = new Vector3(2161, -37, -9770);
                Program.GamePlayer.InitialRotation = new Vector3(.069f, 3.134363f, -1.570796f);
                Program.GamePlayer.InitialScale = new Vector3(18, 20, 20);
                MySong = Program.Sounds.Quantum;
                // The global `PlaySong` flag decides between starting this scene's song and
                // stopping playback.
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }

            if (MyName == Program.Scenes.Id.Od10Game)
            {
                Program.GamePlayer.InitialPosition = new Vector3(2500, 600, 1600);
                Program.GamePlayer.InitialRotation = new Vector3(0, 1.571f, -1.570796f);
                Program.GamePlayer.InitialScale = new Vector3(20);
                MySong = Program.Sounds.Synthasia;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }


            // First tutorial scene, index 0. Its overlays are added in the order the Y button
            // steps through them, so the list position is the display order.
            if (MyName == Program.Scenes.Id.Od10IntroTutorial)
            {
                Program.Scenes.MyIndex = 0;
                Program.UpdateGamePad();

                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Y button"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "X button"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Controls Are Activated"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Back Button"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Start Button"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Welcome"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "This Simulation"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Comfort"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Left Stick"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Right Stick"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "MDMs"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "MDMs Break Down"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Different Compositions"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Different Compositions2"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Right Bumper"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Left Bumper"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Guided Missile Trajectory"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Combat Restricted"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Leaving Protected Air Space"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Combat Unrestricted"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Fuel Guage"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Fuel Depletes"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Fuel is Refilled"));
                // Last of the 24 overlays; a Y press while index 23 is shown moves on to the next
                // tutorial scene.
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Each Round Is Completed"));

                Program.GamePlayer.InitialPosition = new Vector3(-2500, 600, -4000);
                Program.GamePlayer.InitialRotation = new Vector3(0, 3.1415927f, -1.570796f);

                // Splash screen passed to `NewSceneV5` when this tutorial scene hands over to
                // another tutorial scene.
                Program.SplashScreens.ssNext = Program.SplashScreens.ssTrainingDestroyer;
                MySong = Program.Sounds.Synthasia;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }

            // Second tutorial scene, index 1, with three overlays.
            if (MyName == Program.Scenes.Id.Od10DestroyerTutorial)
            {
                Program.Scenes.MyIndex = 1;
                Program.UpdateGamePad();
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "During Combat"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "C Farer"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Shoot Mofo Destroyer"));
                Program.GamePlayer.InitialPosition = new Vector3(-2500, 500, -4000);
                Program.GamePlayer.InitialRotation = new Vector3(-.173f, .015f, -1.570796f);

                Program.SplashScreens.ssNext = Program.SplashScreens.ssTrainingSpdr;
                MySong = Program.Sounds.Synthasia;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }

            // Third tutorial scene, index 2, with four overlays.
            if (MyName == Program.Scenes.Id.Od10TankTutorial)
            {
                Program.UpdateGamePad();
                Program.Scenes.MyIndex = 2;
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "The Second Type"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "SPDR Tanks Are Ground Based"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "SPDR Tanks Have Treads"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Shoot Mofo SPDR"));
                Program.GamePlayer.InitialPosition = new Vector3(-3337, 334, -1357);
                Program.GamePlayer.InitialRotation = new Vector3(-.213f, -1.438277f, -1.570796f);
                Program.SplashScreens.ssNext = Program.SplashScreens.ssTrainingAlienMissile;
                MySong = Program.Sounds.Synthasia;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }


            // Tutorial scene with index 3 and four overlays. It sets the same next splash screen
            // as the index-2 scene.
            if (MyName == Program.Scenes.Id.Od10SharkTutorial)
            {
                Program.UpdateGamePad();
                Program.Scenes.MyIndex = 3;
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "The Third Type"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Air Sharks"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Air Sharks Zero Gravity"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Shoot Mofo Air Shark"));
                Program.GamePlayer.InitialPosition = new Vector3(-1951, 712, -3479);
                Program.GamePlayer.InitialRotation = new Vector3(.0824f, 3.12f, -1.570796f);
                Program.SplashScreens.ssNext = Program.SplashScreens.ssTrainingAlienMissile;
                MySong = Program.Sounds.Synthasia;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }

            // Sets index 3 and loads seven overlays. This branch does not assign `ssNext`, so it
            // keeps the value it already had.
            if (MyName == Program.Scenes.Id.Od10HunterTutorial)
            {
                Program.Scenes.MyIndex = 3;
                Program.UpdateGamePad();
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Enemy Combatants Are Equipped"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "However Hunter Missiles"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Due To Their"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Hunter Missile Detection System"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "System Will Produce"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "Move Hunter"));
                Program.Textures.MyOverLays.Add(Program.MyArialGuardian.Content.Load<Texture2D>(textureFolder + "This Concludes Your Training"));
                Program.GamePlayer.InitialPosition = new Vector3(-4312, 609, -2320);
                Program.GamePlayer.InitialRotation = new Vector3(-.232f, 4.44f, -1.570796f);
                MySong = Program.Sounds.Synthasia;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }

            // Free flight leaves `MyIndex` at -1, so no tutorial overlays are drawn and the Y and
            // X buttons do nothing here.
            if (MyName == Program.Scenes.Id.Od10FreeFlight)
            {
                Program.GamePlayer.InitialPosition = new Vector3(825, 231, 1705f);
                Program.GamePlayer.InitialRotation = new Vector3(-.072f, -7.840f, -1.570f);
                MySong = Program.Sounds.Quantum;
                if (Program.Sounds.PlaySong)
                    MediaPlayer.Play(MySong);
                else
                    MediaPlayer.Stop();
            }

        }

        #region Update SceneV5

        /// <summary>
        /// Runs one frame of scene logic, then tutorial navigation. The stopwatch brackets only the
        /// four manager updates, and the result goes to `Program.DiagnosticsTimeAsFloat` for
        /// `ShowDiagnosticsTime`.
        /// </summary>
        public void Update(Camera camera)
        {
            // Reset then Start, so each reading covers this frame only.
            if (Program.StopWatchEnabled)
            {
                Program.MyStopWatch.Reset();
                Program.MyStopWatch.Start();
            }

            // Managers update in a fixed order: player (with the camera), persistent pieces, NPCs,
            // menu.
            MyGamePlayerManager.Update(camera);
            MyPersistentGamePieceManager.Update();
            MyNpcManager.Update();
            MyMenuManager.Update();

            if (Program.StopWatchEnabled)
            {
                // The elapsed ticks are read before the watch is stopped; the value stored is a
                // tick count.
                Program.DiagnosticsTimeAsFloat = Program.MyStopWatch.ElapsedTicks;
                Program.MyStopWatch.Stop();
            }

            // Tutorial controls are active only in scenes whose constructor set a tutorial index.
            if (Program.Scenes.MyIndex > -1)
            {
                Program.yButton = Program.ActiveGamePadState.Buttons.Y;
                // Edge detection: action is taken only when the Y state changes, and only on the
                // change to Pressed, so holding Y steps once.
                if (Program.yButton != Program.lastYButton)
                {
                    Program.lastYButton = Program.yButton;
                    if (Program.yButton == ButtonState.Pressed)
                    {
                        // When `OkayToIndex` is false, a press only sets it to true and advances
                        // nothing, so that one press is consumed.
                        if (Program.SplashScreens.OkayToIndex)
                        {
                            // Steps to the next overlay. From the last overlay it loads the next
                            // tutorial scene, and after the last tutorial scene it loads the menu
                            // scene. For example, with 24 overlays, a press at index 22 shows
                            // index 23, and the next press loads `Tutorials[1]`.
                            if (Program.Textures.MyOverLayIndex < Program.Textures.MyOverLays.Count - 1)
                                Program.Textures.MyOverLayIndex++;
                            else if (Program.Scenes.MyIndex < Program.Scenes.Tutorials.Length - 1)
                            {
                                Program.Scenes.MyIndex++;
                                // The tutorial index is raised before the call, so the scene
                                // loaded is the one at the new index.
                                Program.MyArialGuardian.NewSceneV5(Program.Scenes.Tutorials[Program.Scenes.MyIndex], Program.SplashScreens.ssNext);
                            }
                            else
                                Program.MyArialGuardian.NewSceneV5(Program.Scenes.FileNames.MenuScene, Program.SplashScreens.ssMenu);
                        }
                        else
                            Program.SplashScreens.OkayToIndex = true;
                    }
                }

                // X steps backwards with the same change-only detection, but without the
                // `OkayToIndex` gate. `lastXButton` is stored after handling, whichever state the
                // button is in.
                Program.xButton = Program.ActiveGamePadState.Buttons.X;
                if (Program.xButton != Program.lastXButton)
                {
                    if (Program.xButton == ButtonState.Pressed)
                    {
                        // Goes back one overlay. At overlay 0 it loads the previous tutorial
                        // scene; in the first tutorial scene at overlay 0, X does nothing.
                        if (Program.Textures.MyOverLayIndex > 0)
                            Program.Textures.MyOverLayIndex--;
                        else if (Program.Scenes.MyIndex > 0)
                        {
                            Program.Scenes.MyIndex--;
                            // Going back uses the same `ssNext` splash screen that this scene set
                            // for going forward.
                            Program.MyArialGuardian.NewSceneV5(Program.Scenes.Tutorials[Program.Scenes.MyIndex], Program.SplashScreens.ssNext);
                        }
                    }
                    Program.lastXButton = Program.xButton;
                }
            }
        }

        /// <summary>
        /// Both flags are read from the NPC manager each time they are accessed; nothing is cached
        /// here.
        /// </summary>
        bool RoundComplete { get { return MyNpcManager.RoundComplete; } }
        bool GameComplete { get { return MyNpcManager.GameComplete; } }

        /// <summary>
        /// The HUD always reports on the first player in the manager's list, so the list must hold
        /// at least one player whenever `Draw` runs.
        /// </summary>
        public GamePlayerSingularity ActiveGamePlayer { get { return MyGamePlayerManager.MyGamePlayers[0]; } }
        #endregion

        #region Draw SceneV5

        /// <summary>
        /// Draws the score as six digit sprites, peeling off one place value at a time. Each place
        /// is clamped to 9, so a score past the winning 999,999 shows as 999999. A negative score
        /// gives a negative index.
        /// </summary>
        void ShowGamePlayerScore()
        {
            // The cast truncates any fractional part of the score before its digits are split.
            remainingScore = (int)ActiveGamePlayer.Score;
            colIdx = 0;
            for (int i = 0; i < HundredKDivisors.Length; i++)
            {
                // Example: 42,315 gives 0 (remaining 42,315), 4 (remaining 2,315), 2, 3, 1 and 5,
                // drawn as 042315.
                currentDigit = remainingScore / HundredKDivisors[i];
                if (currentDigit > 9) currentDigit = 9;
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raPointsScored[colIdx++], Color.White);
                remainingScore -= currentDigit * HundredKDivisors[i];
            }
        }

        /// <summary>
        /// Draws "remaining/fired" into the six missile rectangles: two digits, a slash, then three
        /// digits.
        /// </summary>
        void ShowHumanMissileCount()
        {
            missilesReceived = ActiveGamePlayer.MyHumanMissileManager.MissilesReceived;
            missilesFired = ActiveGamePlayer.MyHumanMissileManager.IdxHumanMissile;
            // Shots fired is taken from the manager's current missile index, and remaining is
            // received minus that index.
            missilesRemaining = missilesReceived - missilesFired;

            colIdx = 0;
            remainingScore = missilesRemaining;
            for (int i = 0; i < 2; i++)
            {
                // Two places, tens then ones, so 7 is drawn as 07.
                currentDigit = remainingScore / HundredsDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raHumanMissileCount[colIdx++], Color.White);
                remainingScore -= currentDigit * HundredsDivisors[i];
            }

            Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Slash, raHumanMissileCount[colIdx++], Color.White);

            remainingScore = missilesFired;
            // The fired count uses three places, and the per-digit clamp caps a count above 999 at
            // 999.
            for (int i = 0; i < 3; i++)
            {
                currentDigit = remainingScore / OneKDivisors[i];
                if (currentDigit > 9) currentDigit = 9;
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raHumanMissileCount[colIdx++], Color.White);
                remainingScore -= currentDigit * OneKDivisors[i];
            }


        }

        /// <summary>
        /// Draws "destroyed/at start" into the five NPC rectangles: two digits, a slash, two
        /// digits.
        /// </summary>
        void ShowNpcCount()
        {
            npcsAtStart = MyNpcManager.NpcCount;
            npcsDestroyed = MyNpcManager.NpcsDestroyed;
            colIdx = 0;
            remainingScore = npcsDestroyed;
            for (int i = 0; i < 2; i++)
            {
                currentDigit = remainingScore / HundredsDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raNpcCount[colIdx++], Color.White);
                remainingScore -= currentDigit * HundredsDivisors[i];
            }

            Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Slash, raNpcCount[colIdx++], Color.White);

            remainingScore = npcsAtStart;
            for (int i = 0; i < 2; i++)
            {
                currentDigit = remainingScore / HundredsDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raNpcCount[colIdx++], Color.White);
                remainingScore -= currentDigit * HundredsDivisors[i];
            }


        }

        /// <summary>
        /// Draws the alien "fired/active" counts in the same two-digit, slash, two-digit layout as
        /// the NPC row.
        /// </summary>
        void ShowAlienMissileCount()
        {
            shotsFired = MyNpcManager.AlienShotsFired;
            shotsActive = MyNpcManager.AlienShotsActive;
            colIdx = 0;
            remainingScore = shotsFired;
            for (int i = 0; i < 2; i++)
            {
                currentDigit = remainingScore / HundredsDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raAlienMissileCount[colIdx++], Color.White);
                remainingScore -= currentDigit * HundredsDivisors[i];
            }

            Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Slash, raAlienMissileCount[colIdx++], Color.White);

            remainingScore = shotsActive;
            for (int i = 0; i < 2; i++)
            {
                currentDigit = remainingScore / HundredsDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raAlienMissileCount[colIdx++], Color.White);
                remainingScore -= currentDigit * HundredsDivisors[i];
            }


        }

        /// <summary>
        /// Adds 1, so a round number of 0 from the NPC manager is shown as 01. Only the first two
        /// of the five round rectangles are used, indexed directly by `i`.
        /// </summary>
        void ShowRoundNumber()
        {
            remainingScore = MyNpcManager.RoundNumber + 1;
            for (int i = 0; i < 2; i++)
            {
                currentDigit = remainingScore / HundredsDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raRoundNumber[i], Color.White);
                remainingScore -= currentDigit * HundredsDivisors[i];
            }

        }

        /// <summary>
        /// Draws the dial, the needle rotated by the current fuel level used as the rotation angle,
        /// and then the center cap. It also drains fuel, so each draw call consumes fuel.
        /// </summary>
        void ShowFuelGuage()
        {
            Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.FuelGuage, raFuelGauge, Color.White);


            // NeedleOrigin is zero, so the needle rotates about its texture's top-left corner.
            // raGuageNeedle is anchored at the dial's center.
            Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.GuageNeedle, raGuageNeedle, null, Color.White,
                this.ActiveGamePlayer.MyFuelLevel, NeedleOrigin, SpriteEffects.None, 0);
            // Drawn after the needle so that the cap sits on top of the needle's pivot.
            Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.GuageCenter, raFuelGauge, Color.White);

            // Fuel drains by `FuelLoss` once per draw only while no mission failure is set. When
            // it drops below `EmptyFuelLevel`, the failure is set to `FuelDepleted`, which stops
            // any further drain.
            if (ActiveGamePlayer.MyMissionFailure == MissionFailureType.None)
            {
                this.ActiveGamePlayer.MyFuelLevel -= Program.GamePlayer.FuelLoss;
                if (this.ActiveGamePlayer.MyFuelLevel < Program.GamePlayer.EmptyFuelLevel)
                    ActiveGamePlayer.MyMissionFailure = MissionFailureType.FuelDepleted;
            }

        }

        /// <summary>
        /// Adds the latest update and draw timings to running sums. Every `numberReads` frames it
        /// replaces the shown averages, then draws both figures as six colored digits.
        /// </summary>
        void ShowDiagnosticsTime()
        {
            if (Program.StopWatchEnabled)
            {
                // The timings are read in milliseconds and kept in microseconds, so the colour
                // thresholds below are 0.5, 1 and 3 ms.
                updateSum += (int)(Program.DiagnosticsTimeAsFloat * 1000);
                drawSum += (int)(Program.DrawTimeAsMilliSeconds * 1000);
                count++;
                // Between refreshes the previous averages stay on screen. Example: 20 frames that
                // each add 800 sum to 16,000, and 16,000 / 20 gives an average of 800.
                if (count == numberReads)
                {
                    count = 0;
                    updateTime = updateSum / numberReads;
                    updateSum = 0;
                    drawTime = drawSum / numberReads;
                    drawSum = 0;

                }

                colIdx = 0;
                PrintColor = Range0;
                if (updateTime > 3000) PrintColor = Range3;
                else if (updateTime > 1000) PrintColor = Range2;
                else if (updateTime > 500) PrintColor = Range1;
                // This second color choice also tests updateTime, and replaces the color chosen
                // on the lines above.
                if (updateTime > 5000)
                { PrintColor = Color.Red; }
                else if (updateTime > 2500)
                { PrintColor = Color.Yellow; }
                else if (updateTime > 1250)
                { PrintColor = Color.Green; }
                else
                { PrintColor = Color.CornflowerBlue; }

                // Drawn only if the value fits in six digits; a value of 1,000,000 or more leaves
                // the row blank.
                if (updateTime < 1000000)
                {
                    remainingScore = updateTime;
                    for (int i = 0; i < raUpdateTime.Length; i++)
                    {
                        currentDigit = remainingScore / HundredKDivisors[i];
                        Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raUpdateTime[colIdx++], PrintColor);
                        remainingScore -= currentDigit * HundredKDivisors[i];
                    }
                }
                colIdx = 0;
                PrintColor = Range0;
                // The draw time uses only the first threshold set: above 3000 is red, above 1000
                // yellow, above 500 green, otherwise cornflower blue.
                if (drawTime > 3000) PrintColor = Range3;
                else if (drawTime > 1000) PrintColor = Range2;
                else if (drawTime > 500) PrintColor = Range1;
                if (drawTime < 1000000)
                {
                    remainingScore = drawTime;
                    for (int i = 0; i < raDrawTime.Length; i++)
                    {
                        currentDigit = remainingScore / HundredKDivisors[i];
                        Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raDrawTime[colIdx++], PrintColor);
                        remainingScore -= currentDigit * HundredKDivisors[i];
                    }
                }
            }
        }

        /// <summary>
        /// Shows the player's height above the ground collision height, less 20, as six digits
        /// colored by band.
        /// </summary>
        void ShowGamePlayerHeight()
        {


            PrintColor = SafeHeight;
            // Truncated to an integer and clamped at zero, so a player at or below that level
            // shows 000000.
            remainingScore = (int)(ActiveGamePlayer.RunTimePosition.Y - Program.GroundCollisionHeight - 20);

            if (remainingScore < 0)
                remainingScore = 0;

            colIdx = 0;

            // Later tests override earlier ones. For example, 150 is below both limits and ends up
            // `DangerouslyLow`, drawn as 000150; 450 stays `CautiousHeight`.
            if (remainingScore < 600) PrintColor = CautiousHeight;
            if (remainingScore < 200) PrintColor = DangerouslyLow;

            for (int i = 0; i < HundredKDivisors.Length; i++)
            {
                currentDigit = remainingScore / HundredKDivisors[i];
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.Digits[currentDigit], raPlayerHeight[colIdx++], PrintColor);
                remainingScore -= currentDigit * HundredKDivisors[i];
            }
        }

        /// <summary>
        /// Renders the 3D scene and then the 2D HUD. When timing is on, the stopwatch covers the
        /// whole method, and the result is stored for the next `ShowDiagnosticsTime` call.
        /// </summary>
        public void Draw(Camera camera)
        {

            if (Program.StopWatchEnabled)
            {
                Program.MyStopWatch.Reset();
                Program.MyStopWatch.Start();

            }

            // The sky is drawn first so that the managers' models render over it.
            MySkySphere.Draw(camera.View, camera.Projection, camera.MyPosition);

            MyGamePlayerManager.Draw(camera);
            MyPersistentGamePieceManager.Draw(camera);
            MyNpcManager.Draw(camera);
            MyMenuManager.Draw(camera);

            // All HUD sprites share one Begin/End pair with default settings. Later draws land on
            // top of earlier ones, so the messages below can cover the counters.
            Program.MyArialGuardian.MySpriteBatch.Begin();

            ShowGamePlayerScore();
            ShowHumanMissileCount();
            ShowNpcCount();
            ShowAlienMissileCount();
            ShowRoundNumber();
            // Besides drawing, this call lowers the fuel level and may set the fuel-depleted
            // failure before the failure check below reads it.
            ShowFuelGuage();
            ShowDiagnosticsTime();
            ShowGamePlayerHeight();

            // Each failure type has its own image, and all of them share the same centered
            // rectangle.
            if (ActiveGamePlayer.MyMissionFailure != MissionFailureType.None)
            {
                if (ActiveGamePlayer.MyMissionFailure == MissionFailureType.FuelDepleted)
                    Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.FuelDepleted, raMissionFailure, Color.White);
                if (ActiveGamePlayer.MyMissionFailure == MissionFailureType.DeathByCollision)
                    Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.DeathByCollision, raMissionFailure, Color.White);
                if (ActiveGamePlayer.MyMissionFailure == MissionFailureType.DefeatByEnemy)
                    Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.DefeatByEnemy, raMissionFailure, Color.White);
                if (ActiveGamePlayer.MyMissionFailure == MissionFailureType.OutOfBounds)
                    Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.OutOfBounds, raMissionFailure, Color.White);

            }

            // Draws the tutorial overlay at the current index over most of the screen.
            if (Program.Scenes.MyIndex > -1)
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.MyOverLays[Program.Textures.MyOverLayIndex], raTutorialOverlay, Color.White);

            if (MyName == Program.Scenes.Id.Od10Menu)
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.NavigateMenu, raNavigateMenu, Color.White);


            // The round-complete banner is hidden once the game is complete; the game-complete
            // banner is drawn instead.
            if (RoundComplete && !GameComplete)
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.RoundCompleteMessage, raRoundComplete, Color.White);
            // The out-of-bounds and leaving-airspace messages use rectangles with the same values,
            // so when both apply, the airspace one is drawn over the other.
            if (ActiveGamePlayer.NearOutOfBounds)
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.NearOutOfBoundsMessage, raOutOfBounds, Color.OldLace);
            if (Program.Npc.LeavingProtectedAirSpace)
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.LeavingProtectedAirSpace, raProtectedAirSpace, Color.AliceBlue);
            // The combat-status banner appears only in the free-flight and main game scenes,
            // showing restricted until the protected airspace has been left.
            if (MyName == Program.Scenes.Id.Od10FreeFlight || MyName == Program.Scenes.Id.Od10Game)
            {
                if (!Program.Npc.LeftProtectedAirSpace)
                    Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.CombatRestricted, raCombatRestricted, Color.White);
                else
                    Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.CombatUnrestricted, raCombatRestricted, Color.White);
            }

            if (GameComplete)
                Program.MyArialGuardian.MySpriteBatch.Draw(Program.Textures.GameCompleteMessage, raGameComplete, Color.White);

            Program.MyArialGuardian.MySpriteBatch.End();


            if (Program.StopWatchEnabled)
            {
                // Stored as a tick count, read before the watch is stopped.
                Program.DrawTimeAsMilliSeconds = Program.MyStopWatch.ElapsedTicks;
                Program.MyStopWatch.Stop();

            }
        }

        #endregion

        /// <summary>
        /// Runs once before the first instance is built and reads the viewport, so
        /// `Program.MyArialGuardian` and its graphics device must already exist. Every layout value
        /// is a fraction of the screen size, computed with integer division.
        /// </summary>
        static SceneV5()
        {
            ScreenHeight = Program.MyArialGuardian.GraphicsDevice.Viewport.Height;
            ScreenWidth = Program.MyArialGuardian.GraphicsDevice.Viewport.Width;

            // Sizes are per-mille of the screen. At 1280×720: `digitWidth` 51, `digitHeight` 43,
            // and `digitSpace` -12, so digit columns step 39 pixels apart.
            digitWidth = 40 * ScreenWidth / 1000;
            digitHeight = 60 * ScreenHeight / 1000;
            digitSpace = -10 * ScreenWidth / 1000;
            // These array lengths drive the digit loops: six places for score, height and timings,
            // three for missiles fired, and two for the other counters.
            HundredKDivisors = new int[] { 100000, 10000, 1000, 100, 10, 1 };
            OneKDivisors = new int[] { 100, 10, 1 };
            HundredsDivisors = new int[] { 10, 1 };

            #region Points Scored
            // At 1280×720 the score row starts at (64, 72), with digits at x = 64, 103, 142 and so
            // on.
            psLeft = 5 * ScreenWidth / 100;
            psTop = 10 * ScreenHeight / 100;

            raPointsScored = new Rectangle[]
            {
                        new Rectangle(psLeft,psTop,digitWidth, digitHeight),
                        new Rectangle(psLeft+(digitWidth+digitSpace),psTop,digitWidth, digitHeight),
                        new Rectangle(psLeft+(digitWidth+digitSpace)*2,psTop,digitWidth, digitHeight),
                        new Rectangle(psLeft+(digitWidth+digitSpace)*3,psTop,digitWidth, digitHeight),
                        new Rectangle(psLeft+(digitWidth+digitSpace)*4,psTop,digitWidth, digitHeight),
                        new Rectangle(psLeft+(digitWidth+digitSpace)*5,psTop,digitWidth, digitHeight)
            };
            #endregion

            #region Player Height
            // Height row sits 6% of the screen height below the score row, in the same column.
            phLeft = psLeft;
            phTop = psTop + 6 * ScreenHeight / 100;
            raPlayerHeight = new Rectangle[]
            {
                        new Rectangle(phLeft,phTop,digitWidth, digitHeight),
                        new Rectangle(phLeft+(digitWidth+digitSpace),phTop,digitWidth, digitHeight),
                        new Rectangle(phLeft+(digitWidth+digitSpace)*2,phTop,digitWidth, digitHeight),
                        new Rectangle(phLeft+(digitWidth+digitSpace)*3,phTop,digitWidth, digitHeight),
                        new Rectangle(phLeft+(digitWidth+digitSpace)*4,phTop,digitWidth, digitHeight),
                        new Rectangle(phLeft+(digitWidth+digitSpace)*5,phTop,digitWidth, digitHeight)
            };
            #endregion

            #region Human Missile Count
            hmLeft = psLeft;
            // Missile row is placed 85% of the way down the screen, under the score column.
            hmTop = 85 * ScreenHeight / 100;
            raHumanMissileCount = new Rectangle[]
            {
                        new Rectangle(hmLeft,hmTop,digitWidth, digitHeight),
                        new Rectangle(hmLeft+(digitWidth+digitSpace),hmTop,digitWidth, digitHeight),
                        new Rectangle(hmLeft+(digitWidth+digitSpace)*2,hmTop,digitWidth, digitHeight),
                        new Rectangle(hmLeft+(digitWidth+digitSpace)*3,hmTop,digitWidth, digitHeight),
                        new Rectangle(hmLeft+(digitWidth+digitSpace)*4,hmTop,digitWidth, digitHeight),
                        new Rectangle(hmLeft+(digitWidth+digitSpace)*5,hmTop,digitWidth, digitHeight)
            };
            #endregion

            #region Npc Count
            // NPC row starts at 80% of the width, on the missile row, with five rectangles for two
            // digits, a slash and two digits.
            npcLeft = 80 * ScreenWidth / 100;
            npcTop = hmTop;
            raNpcCount = new Rectangle[]
            {
                        new Rectangle(npcLeft,npcTop,digitWidth, digitHeight),
                        new Rectangle(npcLeft+(digitWidth+digitSpace),npcTop,digitWidth, digitHeight),
                        new Rectangle(npcLeft+(digitWidth+digitSpace)*2,npcTop,digitWidth, digitHeight),
                        new Rectangle(npcLeft+(digitWidth+digitSpace)*3,npcTop,digitWidth, digitHeight),
                        new Rectangle(npcLeft+(digitWidth+digitSpace)*4,npcTop,digitWidth, digitHeight)
            };
            #endregion

            #region Alien Missile Count
            amLeft = npcLeft;
            // Alien missile row sits 8% of the screen height above the NPC row.
            amTop = npcTop - 8 * ScreenHeight / 100;
            raAlienMissileCount = new Rectangle[]
            {
                        new Rectangle(amLeft,amTop,digitWidth, digitHeight),
                        new Rectangle(amLeft+(digitWidth+digitSpace),amTop,digitWidth, digitHeight),
                        new Rectangle(amLeft+(digitWidth+digitSpace)*2,amTop,digitWidth, digitHeight),
                        new Rectangle(amLeft+(digitWidth+digitSpace)*3,amTop,digitWidth, digitHeight),
                        new Rectangle(amLeft+(digitWidth+digitSpace)*4,amTop,digitWidth, digitHeight)
            };
            #endregion

            #region Round Number
            // Round number starts at the x of the fourth NPC rectangle, on the score row.
            rnLeft = raNpcCount[3].Left;
            rnTop = psTop;
            raRoundNumber = new Rectangle[]
            {
                        new Rectangle(rnLeft,rnTop,digitWidth, digitHeight),
                        new Rectangle(rnLeft+(digitWidth+digitSpace),rnTop,digitWidth, digitHeight),
                        new Rectangle(rnLeft+(digitWidth+digitSpace)*2,rnTop,digitWidth, digitHeight),
                        new Rectangle(rnLeft+(digitWidth+digitSpace)*3,rnTop,digitWidth, digitHeight),
                        new Rectangle(rnLeft+(digitWidth+digitSpace)*4,rnTop,digitWidth, digitHeight)
            };
            #endregion

            #region Round complete
            // A band with 10% side margins starting at 40% of the height; its height is what
            // remains after two 40% margins, which is 20% of the screen.
            rcLeft = 10 * ScreenWidth / 100;
            rcTop = 40 * ScreenHeight / 100;
            rcWidth = ScreenWidth - 2 * rcLeft;
            rcHeight = ScreenHeight - 2 * rcTop;
            raRoundComplete = new Rectangle(rcLeft, rcTop, rcWidth, rcHeight);
            #endregion

            #region Game Complete
            // Game-complete banner: 10% side margins, 25% from the top, 40% of the screen tall.
            gcLeft = 10 * ScreenWidth / 100;
            gcTop = 25 * ScreenHeight / 100;
            gcWidth = ScreenWidth - 2 * gcLeft;
            gcHeight = 40 * ScreenHeight / 100;
            raGameComplete = new Rectangle(gcLeft, gcTop, gcWidth, gcHeight);
            #endregion

            #region Near Out Of Bounds
            // A band 20% tall starting 20% from the top, with 10% side margins.
            obLeft = 10 * ScreenWidth / 100;
            obTop = 20 * ScreenHeight / 100;
            obWidth = ScreenWidth - 2 * obLeft;
            obHeight = 20 * ScreenHeight / 100;
            raOutOfBounds = new Rectangle(obLeft, obTop, obWidth, obHeight);
            #endregion

            #region Protected Air Space Leave
            paLeft = 10 * ScreenWidth / 100;
            paTop = 20 * ScreenHeight / 100;
            paWidth = ScreenWidth - 2 * paLeft;
            paHeight = 20 * ScreenHeight / 100;
            raProtectedAirSpace = new Rectangle(paLeft, paTop, paWidth, paHeight);
            #endregion

            #region Combat Restricted
            // Combat status sits near the bottom: 28% from the left, half the screen wide.
            crLeft = 28 * ScreenWidth / 100;
            crTop = 78 * ScreenHeight / 100;
            crWidth = 50 * ScreenWidth / 100;
            crHeight = 20 * ScreenHeight / 100;
            raCombatRestricted = new Rectangle(crLeft, crTop, crWidth, crHeight);
            #endregion


            #region Fuel Guage
            // Dial in the lower right. The needle's top-left is placed at the dial's center, and
            // its length is taken from the screen width, not the height.
            fgLeft = 860 * ScreenWidth / 1000;
            fgTop = 580 * ScreenHeight / 1000;
            fgWidth = 100 * ScreenWidth / 1000;
            fgHeight = 160 * ScreenHeight / 1000;
            gnWidth = 5 * ScreenWidth / 1000;
            gnHeight = 45 * ScreenWidth / 1000;
            gnLeft = fgLeft + fgWidth / 2;
            gnTop = fgTop + fgHeight / 2;
            raFuelGauge = new Rectangle(fgLeft, fgTop, fgWidth, fgHeight);
            raGuageNeedle = new Rectangle(gnLeft, gnTop, gnWidth, gnHeight);
            #endregion

            #region Mission Failure
            // Failure image: 10% side margins, 35% from the top, and 30% of the screen tall after
            // subtracting two 35% margins.
            mfLeft = 10 * ScreenWidth / 100;
            mfWidth = ScreenWidth - 2 * mfLeft;
            mfTop = 35 * ScreenHeight / 100;
            mfHeight = ScreenHeight - 2 * mfTop;
            raMissionFailure = new Rectangle(mfLeft, mfTop, mfWidth, mfHeight);
            #endregion

            #region Tutorial Overlay
            // Tutorial overlay covers 96% of each dimension, leaving a 2% margin on every side.
            toLeft = 2 * ScreenWidth / 100;
            toWidth = 96 * ScreenWidth / 100;
            toTop = 2 * ScreenHeight / 100;
            toHeight = 96 * ScreenHeight / 100;
            raTutorialOverlay = new Rectangle(toLeft, toTop, toWidth, toHeight);
            #endregion

            #region Navigate Menu Site

            // Menu hint: 35% side margins leave it 30% wide, placed 72% of the way down.
            nmLeft = 35 * ScreenWidth / 100;
            nmWidth = ScreenWidth - 2 * nmLeft;
            nmTop = 72 * ScreenHeight / 100;
            nmHeight = 20 * ScreenHeight / 100;
            raNavigateMenu = new Rectangle(nmLeft, nmTop, nmWidth, nmHeight);
            #endregion

            #region Diagnostics
            // Update timing row starts at mid-height under the score column; the draw timing row
            // sits at 80% of the width on the same line.
            ltLeft = psLeft;
            ltTop = 50 * ScreenHeight / 100;
            raUpdateTime = new Rectangle[]
            {
                        new Rectangle(ltLeft,ltTop,digitWidth, digitHeight),
                        new Rectangle(ltLeft+(digitWidth+digitSpace),ltTop,digitWidth, digitHeight),
                        new Rectangle(ltLeft+(digitWidth+digitSpace)*2,ltTop,digitWidth, digitHeight),
                        new Rectangle(ltLeft+(digitWidth+digitSpace)*3,ltTop,digitWidth, digitHeight),
                        new Rectangle(ltLeft+(digitWidth+digitSpace)*4,ltTop,digitWidth, digitHeight),
                        new Rectangle(ltLeft+(digitWidth+digitSpace)*5,ltTop,digitWidth, digitHeight)
            };

            dtLeft = 80 * ScreenWidth / 100;
            dtTop = ltTop;
            raDrawTime = new Rectangle[]
            {
                        new Rectangle(dtLeft,dtTop,digitWidth, digitHeight),
                        new Rectangle(dtLeft+(digitWidth+digitSpace),dtTop,digitWidth, digitHeight),
                        new Rectangle(dtLeft+(digitWidth+digitSpace)*2,dtTop,digitWidth, digitHeight),
                        new Rectangle(dtLeft+(digitWidth+digitSpace)*3,dtTop,digitWidth, digitHeight),
                        new Rectangle(dtLeft+(digitWidth+digitSpace)*4,dtTop,digitWidth, digitHeight),
                        new Rectangle(dtLeft+(digitWidth+digitSpace)*5,dtTop,digitWidth, digitHeight)
            };
            #endregion

            // Height colors: red below 200, yellow below 600, light green otherwise.
            DangerouslyLow = Color.Red;
            CautiousHeight = Color.Yellow;
            SafeHeight = Color.LightGreen;

        }
    }
}
