/*
 * Drives a game-pad menu of fixed items: three entries that start a scene and three that toggle
 * music, sound effects and look inversion. The constructor reads one script directive that decides
 * whether the menu is active and builds the items at slots given by Program index constants. It
 * then highlights the tutorial entry and copies the current settings into the toggles. Update
 * polls the D-pad and A button against previous states kept in static Program fields, moving the
 * highlight to the next active item or acting on the highlighted one. Draw renders only active,
 * non-null items, and only while the menu is active.
 */
using System;
using Microsoft.Xna.Framework.Media;

namespace Outpost_Defender.Menus
{
    public class MenuManager
    {
        public int MenuItemIndex
        {
            get { return menuItemIndex; }
            set { menuItemIndex = value; }
        }

        public int SceneIndex
        {
            get { return sceneIndex; }
            set { sceneIndex = value; }
        }

        public Game.SceneV5 MySceneV5 { get; set; }

        public bool IsActivated
        {
            get { return isActivated; }
            set { isActivated = value; }
        }

        public MenuItem[] MyMenuItems { get; set; }

        #region Private Fields

        int menuItemIndex;
        private int sceneIndex = -1;
        private bool isActivated;

        #endregion

        #region Constructor

        public MenuManager( Game.SceneV5 scene )
        {
            // Convert.ToBoolean accepts True or False in any letter case and throws
            // FormatException on other text.
            isActivated = Convert.ToBoolean(  Program.Script.Directives[ Program.Script.Index++ ] );
            this.MySceneV5 = scene;

            // Slots not assigned below stay null, which is why NextHigherActivated and Draw skip
            // null entries.
            MyMenuItems = new MenuItem[ Program.NumberMenuItems ];

            MyMenuItems[ Program.StartTutorialIndex ] = new MenuItem( this, MenuItemType.StartTutorial, false );
            MyMenuItems[ Program.StartFreeFlightIndex ] = new MenuItem( this, MenuItemType.StartFreeFlight, false );
            MyMenuItems[ Program.StartGameIndex ] = new MenuItem( this, MenuItemType.StartGame, false );
            MyMenuItems[ Program.PlayMusicIndex ] = new MenuItem( this, MenuItemType.PlayMusic, true );
            MyMenuItems[ Program.PlaySoundIndex ] = new MenuItem( this, MenuItemType.SoundEffects, true );
            MyMenuItems[ Program.LookInversionIndex ] = new MenuItem( this, MenuItemType.LookInversion, true );

            menuItemIndex = Program.StartTutorialIndex;
            MyMenuItems[ menuItemIndex ].IsHighLighted = true;

            // When the directive is false the menu itself stays inactive, so Update and Draw do
            // nothing.
            if ( isActivated )
            {
                MyMenuItems[ Program.StartTutorialIndex ].IsActivated = true;
                MyMenuItems[ Program.StartFreeFlightIndex ].IsActivated = true;
                MyMenuItems[ Program.StartGameIndex ].IsActivated = true;
                MyMenuItems[ Program.PlayMusicIndex ].IsActivated = true;
                MyMenuItems[ Program.PlaySoundIndex ].IsActivated = true;
                MyMenuItems[ Program.LookInversionIndex ].IsActivated = true;
            }

            // Toggle items start selected to match the live settings, so the first A press flips
            // each one from its current state.
            MyMenuItems[ Program.PlayMusicIndex ].IsSelected = Program.Sounds.PlaySong;
            MyMenuItems[ Program.PlaySoundIndex ].IsSelected = Program.Sounds.PlaySoundEffects;
            MyMenuItems[ Program.LookInversionIndex ].IsSelected = Program.GamePlayer.LookInversion;
        }

        /// <summary>
        /// Searches downward from idx - 1 to 0 for the nearest active item and returns -1 if there
        /// is none. At idx 0 the loop never runs, so Up on the top item does nothing.
        /// </summary>
        int NextLowerActivated( int idx )
        {
            while ( idx > 0 )
            {
                idx--;
                if ( MyMenuItems[ idx ].IsActivated ) return idx;
            }
            return -1;
        }

        /// <summary>
        /// Searches upward to the last slot, skipping null slots, and returns -1 when nothing above
        /// is active. Down on the last active item therefore leaves the highlight where it is.
        /// </summary>
        int NextHigherActivated( int idx )
        {
            while ( idx < MyMenuItems.Length - 1)
            {
                idx++;
                if ( MyMenuItems[ idx ] != null )
                    if ( MyMenuItems[ idx ].IsActivated ) return idx;
            }
            return -1;
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Moves the index and the highlight back to item 0.
        /// </summary>
        public void Reset()
        {
            MyMenuItems[ menuItemIndex ].IsHighLighted = false;
            menuItemIndex = 0;
            MyMenuItems[ menuItemIndex ].IsHighLighted = true;
        }

        /// <summary>
        /// Each button acts only on a change to Pressed. The current state is compared with the
        /// stored previous one and then saved, so holding a button triggers once.
        /// </summary>
        public void Update()
        {
            int k;

            if ( IsActivated )
            {
                Program.dPadUp = Program.MyGamePadState.DPad.Up;
                if ( Program.dPadUp != Program.lastDpadUp )
                {
                    if ( Program.dPadUp == Microsoft.Xna.Framework.Input.ButtonState.Pressed )
                    {
                        k = NextLowerActivated( menuItemIndex );
                        if ( k >= 0 )
                        {
                            MyMenuItems[ menuItemIndex ].IsHighLighted = false;
                            menuItemIndex = k;
                            MyMenuItems[ menuItemIndex ].IsHighLighted = true;
                        }
                    }
                    // The stored state is updated on both press and release; otherwise the next
                    // press would not register as a change.
                    Program.lastDpadUp = Program.dPadUp;
                }

                Program.dPadDown = Program.MyGamePadState.DPad.Down;
                if ( Program.dPadDown != Program.lastDpadDown )
                {
                    if ( Program.dPadDown == Microsoft.Xna.Framework.Input.ButtonState.Pressed )
                    {
                        k = NextHigherActivated( menuItemIndex );
                        if ( k >= 0 )
                        {
                            MyMenuItems[ menuItemIndex ].IsHighLighted = false;
                            menuItemIndex = k;
                            MyMenuItems[ menuItemIndex ].IsHighLighted = true;
                        }
                    }
                    Program.lastDpadDown = Program.dPadDown;
                }

                Program.aButton = Program.MyGamePadState.Buttons.A;
                if ( Program.aButton != Program.lastAButton )
                {
                    if ( Program.aButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed )
                    {
                        // Each of the three start entries asks the game to load a scene file with
                        // its splash screen.
                        if ( menuItemIndex == Program.StartTutorialIndex )
                        {
                            Program.MyArialGuardian.NewSceneV5( 
                                Program.Scenes.FileNames.TutorialNoNpc,
                                Program.SplashScreens.ssTrainingBegin );
                        }

                        if ( menuItemIndex == Program.StartFreeFlightIndex )
                        {
                            Program.MyArialGuardian.NewSceneV5(
                                Program.Scenes.FileNames.FreeFlight,
                                Program.SplashScreens.ssJoyRide );
                        }

                        if ( menuItemIndex == Program.StartGameIndex )
                        {
                            Program.MyArialGuardian.NewSceneV5(
                                Program.Scenes.FileNames.GameScreen,
                                Program.SplashScreens.ssCombat );
                        }

                        // This toggle runs for whichever item is current, start entries included,
                        // after the checks above.
                        if ( MyMenuItems[ menuItemIndex ].IsHighLighted )
                        {
                            if ( !MyMenuItems[ menuItemIndex ].IsSelected )
                                MyMenuItems[ menuItemIndex ].IsSelected = true;
                            else
                                MyMenuItems[ menuItemIndex ].IsSelected = false;
                        }

                        // Stopping or playing the current scene's song keeps playback in step with
                        // the PlaySong flag written beside it.
                        if ( menuItemIndex == Program.PlayMusicIndex )
                        {
                            if ( ! MyMenuItems[ menuItemIndex ].IsSelected ) 
                            {
                                MediaPlayer.Stop();
                                Program.Sounds.PlaySong = false;
                            }
                            if ( MyMenuItems[ menuItemIndex ].IsSelected )
                            {
                                MediaPlayer.Play( Program.Scenes.MyScene.MySong );
                                Program.Sounds.PlaySong = true;
                            }
                        }
                        // Sound effects and look inversion copy the new selection straight into
                        // the live settings.
                        if ( menuItemIndex == Program.PlaySoundIndex )
                            Program.Sounds.PlaySoundEffects = MyMenuItems[ Program.PlaySoundIndex ].IsSelected;

                        if ( menuItemIndex == Program.LookInversionIndex )
                            Program.GamePlayer.LookInversion = MyMenuItems[ Program.LookInversionIndex ].IsSelected;
                    }
                    Program.lastAButton = Program.aButton;
                }
            }
        }

        /// <summary>
        /// Loops over NumberMenuItems slots, the same count used to size the array.
        /// </summary>
        public void Draw( Game.Camera camera )
        {
            if ( IsActivated )
            {
                for ( int i = 0; i < Program.NumberMenuItems; i++ )
                {
                    if ( MyMenuItems[ i ] != null )
                        if ( MyMenuItems[ i ].IsActivated )
                            MyMenuItems[ i ].Draw( camera );
                }
            }
        }
        #endregion
    }
}
