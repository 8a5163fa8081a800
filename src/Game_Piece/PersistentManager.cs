/*
 * Owns the persistent game pieces of one scene and passes Reset, Update and Draw on to each of
 * them in list order. The scene constructor reads a name and a piece count from the script cursor
 * and creates that many pieces, passing each its index. The parameterless constructor starts with
 * an empty list and sets no name or scene.
 */
using System;
using System.Collections.Generic;
using Outpost_Defender.Game;

namespace Outpost_Defender.Game_Piece
{
    public class PersistentManager
    {
        #region Properties
        public List<PersistentGamePieceSingularity> MyGamePieces
        {
            get;
            set;
        }
        public string MyName
        {
            get;
            set;
        }

        public SceneV5 MySceneV5Parent
        {
            get;
            set;
        }
        #endregion

        #region Methods
        public void Reset()
        {
            for (int x = 0; x < MyGamePieces.Count; x++)
            {
                MyGamePieces[x].Reset();
            }
        }
        public PersistentManager()
        {
            MyGamePieces = new List<PersistentGamePieceSingularity>();
        }

        public PersistentManager(SceneV5 scene)
        {
            MyGamePieces = new List<PersistentGamePieceSingularity>();

            MySceneV5Parent = scene;
            MyName = Program.Script.Directives[Program.Script.Index++];
            int numGamePieces = Convert.ToInt32(Program.Script.Directives[Program.Script.Index++]);
            for (int i = 0; i < numGamePieces; i++)
            {
                MyGamePieces.Add(new PersistentGamePieceSingularity(this, i));
            }
        }
        #endregion

        #region Update 

        public void Update()
        {
            // The count is read once before the loop, so pieces added to the list during this pass
            // are not updated until the next call.
            int numGamePieces = MyGamePieces.Count;
            for (int i = 0; i < numGamePieces; i++)
            {
                MyGamePieces[i].UpdateGamePiece();
            }
        }
        #endregion

        #region Draw

        public void Draw(Camera camera)
        {
            // foreach throws InvalidOperationException if the list is changed while drawing, so
            // pieces must not be added or removed here.
            foreach (PersistentGamePieceSingularity gp in MyGamePieces)
            {
                gp.Draw(camera);
            }
        }
        #endregion
    }
}
