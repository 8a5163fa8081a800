using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Outpost_Defender.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;
        public StartTests(GameFixture game) { this.game = game; }

        [Fact]
        public void TheGameOpensOnTheMenuSplashThenLoadsTheMenuWithItsItemsAndSong()
        {
            game.Do(() =>
            {
                Program.Sounds.PlaySong = true;
                game.Start();

                // The first frame loads the content and shows the menu's splash, with no scene yet.
                game.Frames(1);
                Assert.Null(Program.Scenes.MyScene);
                Assert.Same(Program.SplashScreens.ssMenu, Program.SplashScreens.ssCurrent);

                // The next loads the menu scene behind the splash, which stays up for its time.
                game.Frames(1);
                var scene = Program.Scenes.MyScene;
                Assert.Equal(Program.Scenes.Id.Od10Menu, scene.MyName);
                Assert.Same(Program.Sounds.Quantum, MediaPlayer.Queue.ActiveSong);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                game.Frames(3);
                Assert.True(Program.SplashScreens.DrawSplashScreen3);
                game.EndSplash();
                Assert.False(Program.SplashScreens.DrawSplashScreen3);

                // All six items are up, each with the models of its looks loaded.
                Assert.Equal(Program.NumberMenuItems, scene.MyMenuManager.MyMenuItems.Length);
                foreach (var item in scene.MyMenuManager.MyMenuItems)
                {
                    Assert.True(item.IsActivated);
                    var look = item.HighLightedStartGame ?? item.HighLightedSelectedItem;
                    Assert.NotEmpty(look.MyEModel.BaseModel.Meshes);
                }
                Assert.True(scene.MyMenuManager.MyMenuItems[Program.StartTutorialIndex].IsHighLighted);
                game.Frames(2);
            });
        }
    }
}
