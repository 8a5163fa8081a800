/*
 * Display names for color component indices and content paths for the menu item models, looked up
 * through nested static classes.
 */
namespace Outpost_Defender
{
    public class str
    {
        public static string NotFound = "Not Found";

        #region Materials
        public class Materials
        {
            /// <summary>
            /// Compares against the current values of the MaterialIndex fields, not fixed numbers.
            /// It returns the same names as GetColorComponentName, each followed by a space, and
            /// NotFound for any other index, such as 4.
            /// </summary>
            public static string GetComponentName(int componentIndex)
            {
                if (componentIndex == Program.MaterialIndex.RedIndex)
                    return "Red ";

                if (componentIndex == Program.MaterialIndex.GreenIndex)
                    return "Green ";

                if (componentIndex == Program.MaterialIndex.BlueIndex)
                    return "Blue ";

                if (componentIndex == Program.MaterialIndex.AlphaIndex)
                    return "Alpha ";

                return NotFound;
            }

            /// <summary>
            /// Same tests without the trailing space; an unmatched index yields NotFound.
            /// </summary>
            public static string GetColorComponentName(int ccIndex)
            {
                if (ccIndex == Program.MaterialIndex.RedIndex)
                    return "Red";

                if (ccIndex == Program.MaterialIndex.GreenIndex)
                    return "Green";

                if (ccIndex == Program.MaterialIndex.BlueIndex)
                    return "Blue";

                if (ccIndex == Program.MaterialIndex.AlphaIndex)
                    return "Alpha";

                return NotFound;
            }
        }
        #endregion

        #region MenuItems
        /// <summary>
        /// Content paths for the menu item models. The music, sound and look inversion toggles each
        /// have an On path and an Off path.
        /// </summary>
        public class MenuItems
        {
            public static string StartTutorial = "Models/Menu Items/Start Training Instruction";
            public static string StartFreeFlight = "Models/Menu Items/Start Free Flight";
            public static string StartGame = "Models/Menu Items/Start Combat Simulation";
            public static string MusicOff = "Models/Menu Items/Music Off";
            public static string MusicOn = "Models/Menu Items/Music On";
            public static string SoundOff = "Models/Menu Items/Sound Off";
            public static string SoundOn = "Models/Menu Items/Sound On";
            public static string InversionLookOff = "Models/Menu Items/Look Inversion Off";
            public static string InversionLookOn = "Models/Menu Items/Look Inversion On";
        }
        #endregion
    }
}
