/*
 * Drives the game's training tutorials through a shared GameFixture and checks the static scene
 * and overlay state that button taps leave behind. Each test runs its steps inside game.Do, loads
 * a starting scene, taps pad buttons, advances frames or ends the splash, then asserts on
 * Program.Scenes and Program.Textures. Tests in the same xUnit collection do not run in parallel.
 */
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
                // The Tank tutorial has 4 overlays, so three taps reach pages 1 to 3 and the
                // fourth loads the Hunter tutorial.
                for (int page = 0; page < 4; page++)
                    game.Tap(Buttons.Y);
                game.Frames(1);
                game.EndSplash();
                Assert.Equal(Program.Scenes.Id.Od10HunterTutorial, Program.Scenes.MyScene.MyName);
                Assert.Equal(0, Program.Textures.MyOverLayIndex);

                game.Tap(Buttons.X);
                game.Frames(1);

                // Going back from the Hunter tutorial's first page reloads the Tank tutorial,
                // which is position 2 in the paging order Intro 0, Destroyer 1, Tank 2, Hunter 3.
                Assert.Equal(Program.Scenes.Id.Od10TankTutorial, Program.Scenes.MyScene.MyName);
                Assert.Equal(2, Program.Scenes.MyIndex);
            });
        }

        [Fact]
        public void AOnStartTrainingLoadsTheIntroTutorialAndYPagesThroughEveryTutorialBackToTheMenu()
        {
            // Tutorial id, overlay count, in the order Y pages through them.
            var tutorials = new (string Id, int Pages)[]
            {
                (Program.Scenes.Id.Od10IntroTutorial, 24),
                (Program.Scenes.Id.Od10DestroyerTutorial, 3),
                (Program.Scenes.Id.Od10TankTutorial, 4),
                (Program.Scenes.Id.Od10HunterTutorial, 7),
            };
            game.Do(() =>
            {
                game.LoadScene(Program.Scenes.FileNames.MenuScene);
                game.Tap(Buttons.A);
                game.EndSplash();
                game.Tap(Buttons.Y);
                // Y moves to page 1 and X returns to page 0 of the same tutorial, so X goes back a
                // scene only from a first page.
                game.Tap(Buttons.X);
                Assert.Equal(0, Program.Textures.MyOverLayIndex);

                for (int index = 0; index < tutorials.Length; index++)
                {
                    Assert.Equal(tutorials[index].Id, Program.Scenes.MyScene.MyName);
                    Assert.Equal(index, Program.Scenes.MyIndex);
                    Assert.Equal(tutorials[index].Pages, Program.Textures.MyOverLays.Count);
                    // Page 0 is already shown on load, so a tutorial with 3 pages needs two taps,
                    // reaching pages 1 and 2.
                    for (int page = 1; page < tutorials[index].Pages; page++)
                    {
                        game.Tap(Buttons.Y);
                        Assert.Equal(page, Program.Textures.MyOverLayIndex);
                    }
                    // Past the last page, Y loads the next tutorial, or the menu after the last.
                    game.Tap(Buttons.Y);
                    game.EndSplash();
                }
                Assert.Equal(Program.Scenes.Id.Od10Menu, Program.Scenes.MyScene.MyName);
                // The menu sits outside the tutorial order, shown by an index of -1.
                Assert.Equal(-1, Program.Scenes.MyIndex);
            });
        }
    }
}
