/*
 * Holds one material's color models, either built from MaterialIndex's model count or handed in
 * ready-made.
 */
using System.Collections.Generic;

namespace Outpost_Defender.Materials
{
    public class ColorModelManager
    {
        public string MyName
        {
            get;
            set;
        }

        public List<XnaColorModel> MyColorModels
        {
            get;
            set;
        }

        #region Construction

        public ColorModelManager()
        {
			// Moves the script cursor past two directives without reading them, which keeps later
			// script readers aligned.
			Program.Script.Index++;
			Program.Script.Index++;

            MyColorModels = new List<XnaColorModel>();
            for (int x = 0; x < Program.MaterialIndex.NumberColorModels; x++)
            {
                MyColorModels.Add(new XnaColorModel(x));
            }


        }
        public ColorModelManager(List<XnaColorModel> colorModels)
        {
            MyColorModels = colorModels;
        }
        #endregion
    }
}
