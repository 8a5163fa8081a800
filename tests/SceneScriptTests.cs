/*
 * Loads each scene script in turn through the shared game fixture and runs two frames of it. It
 * then checks that the reader consumed every directive and that the scene has one player and the
 * expected counts of pieces and NPCs. Only the menu scene may activate its menu manager.
 */
using Xunit;

namespace Outpost_Defender.Tests
{
    /// <summary>
    /// The shared "Game" collection gives these classes one GameFixture, so their tests run one at
    /// a time against the same game.
    /// </summary>
    [Collection("Game")]
    public class SceneScriptTests
    {
        readonly GameFixture game;
        public SceneScriptTests(GameFixture game) { this.game = game; }

        [Fact]
        public void EverySceneScriptLoadsWholeAndItsFramesRun()
        {
            // File, persistent pieces, NPCs.
            var scenes = new (string File, int Pieces, int Npcs)[]
            {
                (Program.Scenes.FileNames.MenuScene, 0, 0),
                (Program.Scenes.FileNames.TutorialNoNpc, 0, 0),
                (Program.Scenes.FileNames.FreeFlight, 0, 0),
                (Program.Scenes.FileNames.GameScreen, 1, 3),
                (Program.Scenes.FileNames.DestroyerTutorialScene, 0, 1),
                (Program.Scenes.FileNames.TankTutorialScene, 0, 1),
                (Program.Scenes.FileNames.HunterTutorialScene, 0, 1),
            };
            // Every scene loads inside one Do call, so the first failed assertion ends the loop
            // there.
            game.Do(() =>
            {
                foreach (var expected in scenes)
                {
                    game.LoadScene(expected.File);
                    // These frames let the loaded scene update and draw before its state is
                    // checked.
                    game.Frames(2);

                    var scene = Program.Scenes.MyScene;
                    // Line 1 is the scene's id, the file name without folder and extension.
                    Assert.Equal(expected.File, "Game/" + scene.MyName + ".sceneXBox");
                    // Every line was read, so no block is shorter or longer than its reader.
                    Assert.Equal(Program.Script.Directives.Count, Program.Script.Index);
                    Assert.Single(scene.MyGamePlayerManager.MyGamePlayers);
                    Assert.Equal(expected.Pieces, scene.MyPersistentGamePieceManager.MyGamePieces.Count);
                    Assert.Equal(expected.Npcs, scene.MyNpcManager.MyNpcs.Count);
                    Assert.Equal(scene.MyName == Program.Scenes.Id.Od10Menu, scene.MyMenuManager.IsActivated);
                }
            });
        }
    }
}
