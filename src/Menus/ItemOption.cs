/*
 * Pairs a menu item with a 3D model. The model is built with a reference to this option, and the
 * position, rotation and scale properties pass straight through, read-only, to the owning
 * MenuItem, so the model is placed wherever the menu item is.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Materials;
using Outpost_Defender.Game;

namespace Outpost_Defender.Menus
{
    public class ItemOption
    {
        public eModel MyEModel { get; set; }
        public string MyModelAssetName { get; set; }


        public string MyName { get; set; }


        public MenuItem MyMenuItem { get; set; }

        public ItemOption(MenuItem menuItem, string assetname)
        {
            // Assigned before the model is created, so the pass-through properties already resolve
            // if the model reads them while it is being constructed.
            MyMenuItem = menuItem;
            MyEModel = new eModel(this, assetname);
        }


        public void Draw(Camera camera)
        {
            MyEModel.Draw(camera);
        }



        /// <summary>
        /// Read fresh from MyMenuItem on every get; nothing is cached here.
        /// </summary>
        public Vector3 Position
        {
            get 
            {
                return MyMenuItem.MyPosition;
            }
        }

        public float xRotation
        {
            get
            {
                return MyMenuItem.xRotation;
            }
        }
        public float yRotation
        {
            get
            {
                return MyMenuItem.yRotation;
            }
        }
        public float zRotation
        {
            get
            {
                return MyMenuItem.zRotation;
            }
        }


        public Vector3 MyScale
        {
            get
            {
                return MyMenuItem.MyScale;
            }
        }



    }
}
