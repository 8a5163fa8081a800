using System.Collections;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Outpost_Defender.Menus;
using Xunit;

namespace Outpost_Defender.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;
        public MenuTests(GameFixture game) { this.game = game; }

        MenuItem[] Items { get { return Program.Scenes.MyScene.MyMenuManager.MyMenuItems; } }

        // The menu opens on the first item; D-pad down moves the highlight to the index.
        MenuItem Highlight(int index)
        {
            for (int i = 0; i < index; i++)
                game.Tap(Buttons.DPadDown);
            return Items[index];
        }

        static EffectParameter Matrices(ItemOption look)
        {
            return look.MyEModel.BaseModel.Meshes[0].MeshParts[0].Effect.Parameters["WorldViewProjection"];
        }

        // Runs a frame and gives the asset of the toggle item's model it drew: drawing a model sets
        // its effect's matrices, cleared first. The two On looks share one loaded model, the Off ones another.
        string DrawnModel(MenuItem item)
        {
            var looks = new[] { item.HighLightedSelectedItem, item.HighLightedUnSelectedItem };
            foreach (var look in looks)
                Matrices(look).SetValue(new Matrix[3]);
            game.Frames(1);
            return Assert.Single(looks, look => Matrices(look).GetValueMatrixArray(3)[0] != default).MyEModel.MyAssetName;
        }

        [Fact]
        public void DPadMovesTheHighlightOneItemAPressAndStopsAtTheFirstAndLastItem()
        {
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                var menu = Program.Scenes.MyScene.MyMenuManager;
                int last = Program.NumberMenuItems - 1;

                foreach (var (button, step) in new[] { (Buttons.DPadDown, 1), (Buttons.DPadUp, -1) })
                    for (int press = 0; press <= last; press++)
                    {
                        int expected = System.Math.Clamp(menu.MenuItemIndex + step, 0, last);
                        // Held for two frames, a press still moves one item.
                        GameFixture.Pad(GameFixture.Buttons(button));
                        game.Frames(1);
                        game.Tap(button);
                        Assert.Equal(expected, menu.MenuItemIndex);
                        for (int i = 0; i <= last; i++)
                            Assert.Equal(i == expected, Items[i].IsHighLighted);
                    }
            });
        }

        [Fact]
        public void AOnTheMusicItemStopsTheSongAndShowsMusicOffThenPlaysItAgain()
        {
            game.Do(() =>
            {
                // The placeholder song lasts a second, so it repeats here as a real one plays on.
                MediaPlayer.IsRepeating = true;
                Program.Sounds.PlaySong = true;
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                var item = Highlight(Program.PlayMusicIndex);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                game.Tap(Buttons.A);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                Assert.False(Program.Sounds.PlaySong);
                Assert.Equal(str.MenuItems.MusicOff, DrawnModel(item));

                game.Tap(Buttons.A);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(Program.Sounds.Quantum, MediaPlayer.Queue.ActiveSong);
                Assert.True(Program.Sounds.PlaySong);
                Assert.Equal(str.MenuItems.MusicOn, DrawnModel(item));
                MediaPlayer.IsRepeating = false;
            });
        }

        // Sounds playing now: SoundEffect.Play takes its instance from MonoGame's pool, which
        // lists it as playing until an update finds it stopped.
        static int PlayingSounds()
        {
            var pool = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            return ((IList)pool.GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count;
        }

        // Fires a missile from the menu's craft and gives the number of sounds that started with it.
        int LaunchSounds()
        {
            int before = PlayingSounds();
            GameFixture.Pad(GameFixture.Buttons(Buttons.RightShoulder));
            game.Frames(1);
            int started = PlayingSounds() - before;
            GameFixture.Pad(new GamePadState());
            return started;
        }

        [Fact]
        public void AOnTheSoundItemTurnsSoundEffectsOffSoMissileLaunchesPlayNoSound()
        {
            game.Do(() =>
            {
                Program.Sounds.PlaySoundEffects = true;
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                var item = Highlight(Program.PlaySoundIndex);
                Assert.Equal(1, LaunchSounds());

                game.Tap(Buttons.A);
                Assert.False(Program.Sounds.PlaySoundEffects);
                Assert.Equal(str.MenuItems.SoundOff, DrawnModel(item));
                // Both bumpers released for about 42 updates arm the next missile.
                game.Frames(42);
                Assert.Equal(0, LaunchSounds());
                Assert.Equal(2, Program.Scenes.MyScene.ActiveGamePlayer.MyHumanMissileManager.IdxHumanMissile);
                Program.Sounds.PlaySoundEffects = true;
            });
        }

        [Fact]
        public void AOnTheLookInversionItemTurnsTheRightStickPitchTheOtherWay()
        {
            game.Do(() =>
            {
                Program.GamePlayer.LookInversion = true;
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                Highlight(Program.LookInversionIndex);

                float inverted = game.TurnWithRightStick(Vector2.UnitY).X;
                game.Tap(Buttons.A);
                float plain = game.TurnWithRightStick(Vector2.UnitY).X;

                Assert.False(Program.GamePlayer.LookInversion);
                Assert.NotEqual(0, inverted);
                Assert.Equal(-inverted, plain, 0.0001f);
                Program.GamePlayer.LookInversion = true;
            });
        }
    }
}
