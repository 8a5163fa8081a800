/*
 * Holds the game's shared configuration and state as static members, starts the game, and supplies
 * float math helpers. Main creates a stopwatch and the OutpostDefender game, stores the game in
 * Program.MyArialGuardian and runs it. Other code reads tuning values, asset names, index
 * constants, textures and sounds from the classes nested in Program. UpdateGamePad works out which
 * of four controllers changed since the last call, and RefreshGamePad resets that comparison.
 * ReflectionSource loads its assets through the content manager of the stored game, so it can only
 * be built once Main has set that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Outpost_Defender.Game;
using Outpost_Defender.Materials;

namespace Outpost_Defender
{
    #region Math
    /// <summary>
    /// Float versions of System.Math calls plus angle, comparison and parsing helpers. Inside this
    /// namespace the name Math refers to this class, which is why the wrappers call System.Math by
    /// its full name.
    /// </summary>
    public class Math
    {
        /// <summary>
        /// Tolerance used by isCloseTo. It is a public mutable field, so changing it affects every
        /// caller.
        /// </summary>
        public static float epsilon = 0.1f;


        public static float cos(float angle)
        {
            return (float)System.Math.Cos(angle);
        }

        public static float sin(float angle)
        {
            return (float)System.Math.Sin(angle);
        }

        public static float sqrt(float value)
        {
            return (float)System.Math.Sqrt(value);
        }

        /// <summary>
        /// Converts radians to degrees, then adds or removes whole turns until the result lies
        /// within -360 to 360, with both ends kept. For example, 7 radians is about 401.07 degrees
        /// and comes back as about 41.07, and -8 radians, about -458.37, becomes about -98.37.
        /// Negative angles stay negative.
        /// </summary>
        public static float degrees(float value)
        {
            float angle = MathHelper.ToDegrees(value);

            while (angle > 360f)
                angle -= 360f;

            while (angle < -360f)
                angle += 360f;

            return angle;
        }

        public static float degrees(double value)
        {
            return degrees((float)value);
        }

        /// <summary>
        /// Converts each component on its own, so a rotation vector in radians becomes one in
        /// degrees, with each axis wrapped as above.
        /// </summary>
        public static Vector3 degrees(Vector3 value)
        {
            return new Vector3(degrees(value.X), degrees(value.Y), degrees(value.Z));
        }

        public static float acos(float value)
        {
            return (float)System.Math.Acos(value);
        }

        public static float asin(float value)
        {
            return (float)System.Math.Asin(value);
        }

        public static float atan(float value)
        {
            return (float)System.Math.Atan(value);
        }

        public static float abs(float value)
        {
            return (float)System.Math.Abs(value);
        }

        /// <summary>
        /// True when c &lt;= b &lt;= a, so a is the upper bound and c the lower. For example,
        /// isBetween(10, 5, 0) is true, isBetween(10, 12, 0) fails the first test and isBetween(10,
        /// 5, 7) fails the second. If a is below c, nothing passes. A NaN argument makes both
        /// comparisons false, so the result is true.
        /// </summary>
        public static bool isBetween(float a, float b, float c)
        {
            if (a < b)
                return false;

            if (c > b)
                return false;

            return true;
        }

        /// <summary>
        /// Strict test against epsilon. With the default 0.1, isCloseTo(1, 1.05) is true and
        /// isCloseTo(1, 1.2) is false, and a difference of exactly epsilon does not count as close.
        /// </summary>
        public static bool isCloseTo(float a, float b)
        {
            if (abs(a - b) < epsilon)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the angle in degrees, from 0 to 180. A zero-length vector normalizes to NaN
        /// components, so the result is then NaN. Rounding can push the dot product of parallel
        /// vectors just past 1, so it is held to -1..1 before acos.
        /// </summary>
        public static float angleBetween(Vector3 v1, Vector3 v2)
        {
            // Vector3 is a struct, so normalizing these copies leaves the caller's vectors
            // unchanged.
            Vector3 a = v1;
            a.Normalize();
            Vector3 b = v2;
            b.Normalize();
            float mylength = MathHelper.Clamp(Vector3.Dot(a, b), -1f, 1f);
            float radAngle = acos(mylength);
            float retM = radAngle * 180f / MathHelper.Pi;
            return retM;
        }

        /// <summary>
        /// Euclidean length in float; for example, (3, 4, 0) gives 5.
        /// </summary>
        public static float Modulus(Vector3 vector3)
        {
            return sqrt((vector3.X * vector3.X) + (vector3.Y * vector3.Y) + (vector3.Z * vector3.Z));
        }

        public static float Max(float value1, float value2)
        {
            return System.Math.Max(value1, value2);
        }


        /// <summary>
        /// Maps '0' to '9' to their values and any other character, including '.' and '-', to 0.
        /// ToFloat therefore treats those characters as zero digits in addition to setting its own
        /// flags.
        /// </summary>
        static int digitVal(char ch)
        {
            if (ch == '0') return 0;
            if (ch == '1') return 1;
            if (ch == '2') return 2;
            if (ch == '3') return 3;
            if (ch == '4') return 4;
            if (ch == '5') return 5;
            if (ch == '6') return 6;
            if (ch == '7') return 7;
            if (ch == '8') return 8;
            if (ch == '9') return 9;

            return 0;
        }

        /// <summary>
        /// Parses a decimal string by hand. Before the point, each character multiplies the total
        /// by 10 and adds its digit value; after it, each digit is added at the next lower place.
        /// For 37.256 the total goes 3, 37, then gains 0.2, 0.05 and 0.006. Because non-digits
        /// count as 0, any other character before the point shifts the total one place ('1x2' gives
        /// 102), and a '-' anywhere negates the result. An empty string gives 0.
        /// </summary>
        public static float ToFloat(string s)
        {
            float result = 0;
            int i = 0;
            float factor = 1;
            bool isPastDecimalPoint = false;
            bool gotNeg = false;
            while (i < s.Length)
            {
                char cc = s[i++];
                if (cc == '.')
                    isPastDecimalPoint = true;
                if (cc == '-')
                    gotNeg = true;
                int val = digitVal(cc);
                if (!isPastDecimalPoint)
                    result = 10 * result + val;
                // The '.' itself takes this branch with value 0, which moves factor from 1 to 0.1
                // before the first fractional digit.
                if (isPastDecimalPoint)
                {
                    result += factor * val;
                    factor /= 10;
                }
            }
            if (gotNeg)
                return result * -1;
            else
                return result;
        }
    }
    #endregion

    /// <summary>
    /// Process-wide static state: the running game, controller polling, timing values and the
    /// configuration classes nested below.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Run does not return until the game exits, so the stopwatch and MyArialGuardian have to
        /// be assigned before it to be available while the game runs.
        /// </summary>
        static void Main(string[] args)
        {
            Math.ToFloat("37.256");
            MyStopWatch = new System.Diagnostics.Stopwatch();
            MyArialGuardian = new OutpostDefender();
            MyArialGuardian.Run();
        }

        #region Camera
        /// <summary>
        /// Chase-camera offsets relative to the player. The rotations are in degrees;
        /// ResetChaseCam converts them to radians.
        /// </summary>
        public class Camera
        {
            public static float xPositionOffset = 0;
            public static float yPositionOffset = 15;
            public static float zPositionOffset = 100;

            public static float xTargetOffset = 0;
            public static float yTargetOffset = 5;
            public static float zTargetOffset = 0;

            public static float xRelativeCameraRotation = 0;
            public static float yRelativeCameraRotation = 0;
            public static float zRelativeCameraRotation = 90;
        }
        #endregion

        #region EffectParameters
        /// <summary>
        /// Parameter names looked up in the effect files. Renaming a field changes nothing at run
        /// time, but editing a string changes which shader parameter is addressed; TintColor
        /// addresses the one named ReflectionColor.
        /// </summary>
        public class EffectParameters
        {
            public static string AmbientAlpha = "AmbientAlpha";
            public static string AmbientColor = "AmbientColor";
            public static string BasicTexture = "BasicTexture";
            public static string CameraPosition = "CameraPosition";
            public static string CubeMap = "CubeMap";
            public static string DiffuseColor = "DiffuseColor";
            public static string LightColors = "LightColors";
            public static string LightDirections = "LightDirections";
            public static string Projection = "Projection";
            public static string SpecularColor = "SpecularColor";
            public static string SpecularPower = "SpecularPower";
            public static string TextureEnabled = "TextureEnabled";
            public static string TintAlpha = "TintAlpha";
            public static string TintColor = "ReflectionColor";
            public static string View = "View";
            public static string World = "World";
        }
        #endregion

        #region FxFiles
        public class FxFiles
        {
            /// <summary>
            /// Static initializers run in declaration order, so Folder has to stay above the fields
            /// that use it. Placed below them, it would still be null when they are built, and
            /// since concatenating null adds nothing, the paths would lose the Effects/ prefix.
            /// </summary>
            private static string Folder = "Effects/";
            public static string Clouds = Folder + "clouds";
            public static string MultiLightReflect = Folder + "MultiLightReflect";
            public static string MultiLightNoReflect = Folder + "MultiLightingEffect";
        }
        #endregion


        public class GamePlayer
        {

            /// <summary>
            /// The side and left-right gains are negative, so they reverse the sign of whatever
            /// they scale, relative to the forward and up-down gains.
            /// </summary>
            public static float ForwardSpeedGain = 34;
            public static float SideSpeedGain = -16;
            public static float UpDownSpeedGain = .03f;
            public static float LeftRightSpeedGain = -.03f;
            public static float RollSpeedGain = .05f;

            public static float SpringyNuss = 1.5f;

            /// <summary>
            /// Starting with 20 and adding 10 per round reaches MaxMissilesAllowed of 40 after two
            /// added rounds.
            /// </summary>
            public static int NumberMissilesAtStart = 20;
            public static int NumberMissilesAddedEachRound = 10;
            public static int MaxMissilesAllowed = 40;

            /// <summary>
            /// Fuel values are negative. The span from InitialFuelLevel down to EmptyFuelLevel is
            /// 4.55, which is 22,750 times FuelLoss.
            /// </summary>
            public static float InitialFuelLevel = -.85f;
            public static float EmptyFuelLevel = -5.4f;
            public static float FuelLoss = .0002f;

            public static int StraightFireMissile = 0;
            public static int GuidedMissile = 1;

            /// <summary>
            /// The world box is 60,000 units wide in x and z. In height, the warning level of 6000
            /// lies below the protected-airspace ceiling of 8000, which lies below yMax of 20000.
            /// </summary>
            public static int xMax = 30000;
            public static int xMin = -30000;
            public static int zMax = 30000;
            public static int zMin = -30000;
            public static int yMax = 20000;
            public static int yMaxProtectedAirSpace = 8000;
            public static int yMaxProtectedAirSpaceWarning = 6000;

            public static Vector3 InitialPosition = Vector3.Zero;
            public static Vector3 InitialRotation = Vector3.Zero;
            public static Vector3 InitialScale = new Vector3(20, 20, 20);

            public static int GameWinningScore = 999999;

            public static bool LookInversion = true;
        }

        #region MaterialIndex
        /// <summary>
        /// Index constants shared by the material and model arrays. Most NumberX fields equal the
        /// count of indices declared just above them, so they can size an array or bound a loop.
        /// </summary>
        public class MaterialIndex
        {
            public static int RedIndex = 0;
            public static int GreenIndex = 1;
            public static int BlueIndex = 2;
            public static int AlphaIndex = 3;
            public static int NumberColorComponents = 4;
            /// <summary>
            /// Light colors use only red, green and blue, indices 0 to 2, so they take 3 components
            /// against 4 for material colors.
            /// </summary>
            public static int NumberLightColorComponents = 3;

            public static int AmbientIndex = 0;
            public static int DiffuseIndex = 1;
            public static int SpecularIndex = 2;
            public static int ReflectiveIndex = 3;
            public static int NumberColorModels = 4;

            public static int Light0Index = 0;
            public static int Light1Index = 1;
            public static int Light2Index = 2;

            public static int NumberDirectionLights = 3;

            public static int IncIndex = 0;
            public static int MaxIndex = 1;
            public static int MinIndex = 2;
            public static int ValIndex = 3;
            public static int NumberSliderProperties = 4;

            public static int xAxis = 0;
            public static int yAxis = 1;
            public static int zAxis = 2;
            public static int NumberPositionAxes = 3;

            public static int Position = 0;
            public static int Rotation = 1;
            public static int Scale = 2;
            public static int Velocity = 3;
            public static int Anglocity = 4;
            public static int Scalocity = 5;
            public static int NumberPositionModelProperties = 6;

            public static int FormTimerInterval = 100;
        }
        #endregion

        #region NPC
        public class Npc
        {
            private static bool leftProtectedAirSpace = false;

            private static bool leavingProtectedAirSpace = false;

            public static float MaxActivationDistance = 20000f;
            /// <summary>
            /// Missile speeds are negative and grow more negative. Starting from -6, steps of -0.2
            /// reach MaxMissileSpeed of -26 after 100 steps.
            /// </summary>
            public static float Round0MissileSpeed = -6f;
            public static int NumberMissilesAtRoundStart = 10;
            public static float RoundMissileSpeedIncrement = -.2f;
            public static float NextMissileSpeedIncrement = -.2f;
            public static float MaxMissileSpeed = -26f;
            public static float ExplosionDistance = 50f;

            public static bool LeftProtectedAirSpace
            {
                get { return leftProtectedAirSpace; }
                set { leftProtectedAirSpace = value; }
            }

            public static bool LeavingProtectedAirSpace
            {
                get
                {
                    return leavingProtectedAirSpace;
                }
                set
                {
                    leavingProtectedAirSpace = value;
                }
            }
        }
        #endregion

        #region Scenes
        public class Scenes
        {
            public class FileNames
            {
                public static string MenuScene = "Game/Od10 Menu.sceneXBox";

                public static string SharkTutorialScene = "Game/Od10 Shark Tutorial.sceneXBox";
                public static string TankTutorialScene = "Game/Od10 Tank Tutorial.sceneXBox";
                public static string TutorialNoNpc = "Game/Od10 Intro Tutorial.sceneXBox";
                public static string GameScreen = "Game/Od10 Game.sceneXBox";
                public static string FreeFlight = "Game/Od10 Free Flight.sceneXBox";
                public static string DestroyerTutorialScene = "Game/Od10 Destroyer Tutorial.sceneXBox";
                public static string HunterTutorialScene = "Game/Od10 Hunter Tutorial.sceneXBox";
            }
            #region Id
            /// <summary>
            /// Each Id equals the matching FileNames entry without the Game/ folder and the
            /// .sceneXBox extension.
            /// </summary>
            public class Id
            {
                public static string Od10Menu = "Od10 Menu";

                public static string Od10FreeFlight = "Od10 Free Flight";
                public static string Od10Game = "Od10 Game";
                public static string Od10IntroTutorial = "Od10 Intro Tutorial";
                public static string Od10DestroyerTutorial = "Od10 Destroyer Tutorial";
                public static string Od10TankTutorial = "Od10 Tank Tutorial";
                public static string Od10SharkTutorial = "Od10 Shark Tutorial";
                public static string Od10HunterTutorial = "Od10 Hunter Tutorial";
            }
            #endregion

            public static Game.SceneV5 MyScene { get; set; }

            /// <summary>
            /// MyIndex is the running tutorial's place in Tutorials, and -1 outside the tutorials.
            /// Tutorials holds four entries, so valid values are 0 through 3.
            /// </summary>
            public static int MyIndex { get; set; }

            /// <summary>
            /// Four entries, with the intro first; the shark tutorial scene is not among them.
            /// </summary>
            public static string[] Tutorials = { FileNames.TutorialNoNpc, FileNames.DestroyerTutorialScene, FileNames.TankTutorialScene, FileNames.HunterTutorialScene };
        }
        #endregion

        #region Script
        public class Script
        {
            /// <summary>
            /// Null until assigned; Index starts at 0.
            /// </summary>
            public static List<string> Directives { get; set; }
            public static int Index { get; set; }
        }
        #endregion

        #region Sounds
        public class Sounds
        {
            public static SoundEffect HumanMissileLaunch;
            public static SoundEffect HumanMissileExplosion;
            public static SoundEffect AlienMissileLaunch;
            public static SoundEffect AlienMissileExplosion;
            public static SoundEffect AlienMissileBeep;
            public static Song Quantum;
            public static Song Synthasia;
            public static Song Death;

            /// <summary>
            /// X, Y and Z are the volume, pitch and pan passed to SoundEffect.Play; only the volume
            /// is set.
            /// </summary>
            public static Vector3 DeathVolume = new Vector3(.5f, 0, 0);



            public static bool PlaySong = true;

            public static bool PlaySoundEffects = true;
        }
        #endregion

        #region SplashScreens
        public class SplashScreens
        {
            private static bool drawSplashScreen1 = false;
            private static bool drawSplashScreen2 = false;
            private static bool drawSplashScreen3 = false;
            private static bool okayToIndex = false;
            /// <summary>
            /// Holds an Environment.TickCount reading. If it is left at 0, SplashTimeElapsed gives
            /// the time since the system started.
            /// </summary>
            private static int splashTimeStart = 0;

            public static Texture2D ssJoyRide;
            public static Texture2D ssMenu;
            public static Texture2D ssCombat;
            public static Texture2D ssPaused;

            public static Texture2D ssTrainingBegin;
            public static Texture2D ssTrainingSpdr;
            public static Texture2D ssTrainingDestroyer;
            public static Texture2D ssTrainingAirShark;
            public static Texture2D ssTrainingAlienMissile;
            public static Texture2D ssNext;
            public static Texture2D ssCurrent;

            public static bool DrawSplashScreen1
            {
                get
                {
                    return drawSplashScreen1;
                }
                set
                {
                    drawSplashScreen1 = value;
                }
            }

            public static bool DrawSplashScreen2
            {
                get
                {
                    return drawSplashScreen2;
                }
                set
                {
                    drawSplashScreen2 = value;
                }
            }

            /// <summary>
            /// While this is true, UpdateGamePad skips all polling, so every stored pad state keeps
            /// its last value.
            /// </summary>
            public static bool DrawSplashScreen3
            {
                get
                {
                    return drawSplashScreen3;
                }
                set
                {
                    drawSplashScreen3 = value;
                }
            }

            public static bool OkayToIndex
            {
                get
                {
                    return okayToIndex;
                }
                set
                {
                    okayToIndex = value;
                }
            }

            public static int SplashTimeStart
            {
                get
                {
                    return splashTimeStart;
                }
                set
                {
                    splashTimeStart = value;
                }
            }

            /// <summary>
            /// Milliseconds since SplashTimeStart; for example, a start of 1,000 and a TickCount of
            /// 4,500 give 3,500. TickCount wraps after about 24.9 days. Integer subtraction in the
            /// default unchecked context still yields the right difference across a wrap, for spans
            /// shorter than that.
            /// </summary>
            public static int SplashTimeElapsed
            {
                get
                {
                    return Environment.TickCount - splashTimeStart;
                }
            }
        }
        #endregion

        #region Textures
        public class Textures
        {
            public static List<Texture2D> MyOverLays { get; set; }

            public static int MyOverLayIndex { get; set; }

            public static Texture2D Slash { get; set; }

            public static Texture2D FuelGuage { get; set; }

            public static Texture2D GuageNeedle { get; set; }

            public static Texture2D GuageCenter { get; set; }

            /// <summary>
            /// Starts as an empty list, unlike the texture properties above, which are null until
            /// assigned.
            /// </summary>
            public static List<Texture2D> Digits = new List<Texture2D>();

            public static Texture2D FuelDepleted { get; set; }

            public static Texture2D DeathByCollision { get; set; }

            public static Texture2D DefeatByEnemy { get; set; }

            public static Texture2D OutOfBounds { get; set; }

            public static Texture2D NavigateMenu { get; set; }

            public static Texture2D RoundCompleteMessage { get; set; }

            public static Texture2D GameCompleteMessage { get; set; }

            public static Texture2D NearOutOfBoundsMessage { get; set; }

            public static Texture2D LeavingProtectedAirSpace { get; set; }

            public static Texture2D CombatRestricted { get; set; }

            public static Texture2D CombatUnrestricted { get; set; }
        }
        #endregion

        /// <summary>
        /// Each is read once when Program's static fields are initialized, so old and current
        /// states start equal. The first UpdateGamePad therefore picks up only pads whose input has
        /// changed since then.
        /// </summary>
        public static GamePadState OldGamePadState1 = GamePad.GetState(PlayerIndex.One);
        public static GamePadState OldGamePadState2 = GamePad.GetState(PlayerIndex.Two);
        public static GamePadState OldGamePadState3 = GamePad.GetState(PlayerIndex.Three);
        public static GamePadState OldGamePadState4 = GamePad.GetState(PlayerIndex.Four);
        public static GamePadState GamePadState1 = GamePad.GetState(PlayerIndex.One);
        public static GamePadState GamePadState2 = GamePad.GetState(PlayerIndex.Two);
        public static GamePadState GamePadState3 = GamePad.GetState(PlayerIndex.Three);
        public static GamePadState GamePadState4 = GamePad.GetState(PlayerIndex.Four);
        public static GamePadState MyGamePadState = GamePad.GetState(PlayerIndex.One);
        public static GamePadState ActiveGamePadState = GamePad.GetState(PlayerIndex.One);
        public static GamePadState NewActiveGamePadState = GamePad.GetState(PlayerIndex.One);
        public static GamePadState OldActiveGamePadState = GamePad.GetState(PlayerIndex.One);
        public static PlayerIndex CallingPlayerIndex = PlayerIndex.One;
        public static PlayerIndex ActivePlayerIndex = PlayerIndex.One;

        /// <summary>
        /// Each control has a current field and a field prefixed with last, all starting as
        /// Released.
        /// </summary>
        public static ButtonState dPadUp = ButtonState.Released;
        public static ButtonState lastDpadUp = ButtonState.Released;
        public static ButtonState dPadDown = ButtonState.Released;
        public static ButtonState lastDpadDown = ButtonState.Released;
        public static ButtonState StartButton = ButtonState.Released;
        public static ButtonState lastStartButton = ButtonState.Released;
        public static ButtonState aButton = ButtonState.Released;
        public static ButtonState lastAButton = ButtonState.Released;
        public static ButtonState bButton = ButtonState.Released;
        public static ButtonState lastBButton = ButtonState.Released;
        public static ButtonState xButton = ButtonState.Released;
        public static ButtonState lastXButton = ButtonState.Released;
        public static ButtonState yButton = ButtonState.Released;
        public static ButtonState lastYButton = ButtonState.Released;
        public static ButtonState BackButton = ButtonState.Released;
        public static ButtonState lastBackButton = ButtonState.Released;
        public static ButtonState LeftJoy = ButtonState.Released;
        public static ButtonState LastLeftJoy = ButtonState.Released;
        public static ButtonState RightJoy = ButtonState.Released;
        public static ButtonState LastRightJoy = ButtonState.Released;

        /// <summary>
        /// Positions 0 to 5 follow the order of MenuItemType, from StartTutorial through
        /// LookInversion, with PlaySoundIndex matching SoundEffects. NumberMenuItems is that count.
        /// </summary>
        public static int StartTutorialIndex = 0;
        public static int StartFreeFlightIndex = 1;
        public static int StartGameIndex = 2;
        public static int PlayMusicIndex = 3;
        public static int PlaySoundIndex = 4;
        public static int LookInversionIndex = 5;
        public static int NumberMenuItems = 6;

        public static int GroundCollisionHeight = -600;

        /// <summary>
        /// Null until Main assigns it. The ReflectionSource constructor reads its Content, so
        /// building one earlier throws NullReferenceException.
        /// </summary>
        public static OutpostDefender MyArialGuardian { get; set; }

        /// <summary>
        /// Rereads all four pads and stores each reading as both current and old. The next
        /// UpdateGamePad then sees every pad as unchanged until its input changes again.
        /// MyGamePadState, CallingPlayerIndex and the active-player states are left alone.
        /// </summary>
        public static void RefreshGamePad()
        {
            OldGamePadState1 = GamePadState1 = GamePad.GetState(PlayerIndex.One);
            OldGamePadState2 = GamePadState2 = GamePad.GetState(PlayerIndex.Two);
            OldGamePadState3 = GamePadState3 = GamePad.GetState(PlayerIndex.Three);
            OldGamePadState4 = GamePadState4 = GamePad.GetState(PlayerIndex.Four);
        }

        /// <summary>
        /// Polls pads in order one to four and stops at the first whose state differs from its
        /// stored old state; that pad becomes MyGamePadState and CallingPlayerIndex. Later pads are
        /// not read on that call. So if pads 1 and 2 both change, pad 1 wins now, and pad 2, whose
        /// old state was not updated, is reported on the next call in which pad 1 is unchanged. If
        /// no pad changed, MyGamePadState and CallingPlayerIndex keep their previous values.
        /// </summary>
        public static void UpdateGamePad()
        {
            if (!SplashScreens.DrawSplashScreen3)
            {
                GamePadState1 = GamePad.GetState(PlayerIndex.One);

                if (GamePadState1 != OldGamePadState1)
                {
                    MyGamePadState = GamePadState1;
                    OldGamePadState1 = GamePadState1;

                    CallingPlayerIndex = PlayerIndex.One;
                }
                else
                {
                    GamePadState2 = GamePad.GetState(PlayerIndex.Two);

                    if (GamePadState2 != OldGamePadState2)
                    {
                        MyGamePadState = GamePadState2;
                        OldGamePadState2 = GamePadState2;

                        CallingPlayerIndex = PlayerIndex.Two;
                    }
                    else
                    {
                        GamePadState3 = GamePad.GetState(PlayerIndex.Three);

                        if (GamePadState3 != OldGamePadState3)
                        {
                            MyGamePadState = GamePadState3;
                            OldGamePadState3 = GamePadState3;

                            CallingPlayerIndex = PlayerIndex.Three;
                        }
                        else
                        {
                            GamePadState4 = GamePad.GetState(PlayerIndex.Four);

                            if (GamePadState4 != OldGamePadState4)
                            {
                                MyGamePadState = GamePadState4;
                                OldGamePadState4 = GamePadState4;

                                CallingPlayerIndex = PlayerIndex.Four;
                            }
                        }
                    }
                }

                // The active player's pad is read on every call, whichever pad changed above.
                // ActiveGamePadState and OldActiveGamePadState are always assigned together, so
                // after this step ActiveGamePadState holds that pad's latest state.
                NewActiveGamePadState = GamePad.GetState(ActivePlayerIndex);
                if (NewActiveGamePadState != OldActiveGamePadState)
                {
                    ActiveGamePadState = NewActiveGamePadState;
                    OldActiveGamePadState = NewActiveGamePadState;
                }
            }
        }

        private static bool paused = false;
        public static bool Paused
        {
            get
            {
                return paused;
            }
            set
            {
                paused = value;
            }
        }

        private static bool stopWatchEnabled = false;
        public static bool StopWatchEnabled
        {
            get
            {
                return stopWatchEnabled;
            }
            set
            {
                stopWatchEnabled = value;
            }
        }

        private static long diagnosticsTimeAsTicks = 0;
        /// <summary>
        /// The setter stores its argument as raw stopwatch ticks, dropping any fraction, while the
        /// getter converts ticks to milliseconds, so values do not round-trip. For example, with a
        /// Frequency of 10,000,000, setting 25,000 reads back as 2.5.
        /// </summary>
        public static float DiagnosticsTimeAsFloat
        {
            get
            {
                return diagnosticsTimeAsTicks * 1000f / System.Diagnostics.Stopwatch.Frequency;
            }
            set
            {
                diagnosticsTimeAsTicks = (long)value;
            }
        }

        private static long drawTimeAsMilliSeconds = 0;
        /// <summary>
        /// Same conversion as DiagnosticsTimeAsFloat: the setter takes ticks and the getter returns
        /// milliseconds.
        /// </summary>
        public static float DrawTimeAsMilliSeconds
        {
            get
            {
                return (drawTimeAsMilliSeconds * 1000f) / System.Diagnostics.Stopwatch.Frequency;
            }
            set
            {
                drawTimeAsMilliSeconds = (long)value;
            }
        }
        /// <summary>
        /// The same stored ticks expressed in microseconds, computed in long before the int cast.
        /// For example, 25,000 ticks at a Frequency of 10,000,000 give 2,500.
        /// </summary>
        public static int DiagnosticsTicks
        {
            get
            {
                return (int)(diagnosticsTimeAsTicks * 1000000L / System.Diagnostics.Stopwatch.Frequency);
            }
        }

        public static System.Diagnostics.Stopwatch MyStopWatch { get; set; }

        public static int CompileError = 0;
    }
}

namespace Outpost_Defender.Materials
{
    public class ReflectionSource
    {
        public Model MyReflectiveModel { get; set; }
        public Effect MyReflectiveEffect { get; set; }
        public TextureCube MyCubeMap { get; set; }
        public string MyCubeMapAsset { get; set; }

        /// <summary>
        /// Loads the shared cube model and skybox effect, plus the named cube map, through the
        /// game's ContentManager. ContentManager returns the cached instance for an asset name it
        /// has already loaded. Every ReflectionSource therefore holds the same Model and Effect
        /// objects and sees any parameter another one sets on that effect.
        /// </summary>
        public ReflectionSource(string cubeMapAsset)
        {
            MyCubeMapAsset = cubeMapAsset;
            MyReflectiveModel = Program.MyArialGuardian.Content.Load<Model>("Reflection Sources/Cube");
            MyReflectiveEffect = Program.MyArialGuardian.Content.Load<Effect>("Reflection Sources/SkyBoxEffect");
            MyCubeMap = Program.MyArialGuardian.Content.Load<TextureCube>(cubeMapAsset);
        }
    }
}
