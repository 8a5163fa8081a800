using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Outpost_Defender.Tests
{
    [Collection("Game")]
    public class TrainingTests
    {
        readonly GameFixture game;
        public TrainingTests(GameFixture game) { this.game = game; }

        [Fact]
        public void XOnTheHunterTutorialsFirstPageGoesBackToTheTankTutorial()
        {
            game.Do(() =>
            {
                // Into the Hunter tutorial the way the game gets there, paging on from the Tank's.
                game.LoadScene(Program.Scenes.FileNames.TankTutorialScene);
                for (int page = 0; page < 4; page++)
                    game.Tap(Buttons.Y);
                game.Frames(1);
                game.EndSplash();
                Assert.Equal(Program.Scenes.Id.Od10HunterTutorial, Program.Scenes.MyScene.MyName);
                Assert.Equal(0, Program.Textures.MyOverLayIndex);

                game.Tap(Buttons.X);
                game.Frames(1);

                Assert.Equal(Program.Scenes.Id.Od10TankTutorial, Program.Scenes.MyScene.MyName);
                Assert.Equal(2, Program.Scenes.MyIndex);
            });
        }
    }
}
