/*
 * Pairs a display name with a text effect choice so a list can show names while code reads the
 * Options value.
 */
using ImageMagick;

namespace iWatermarkProWinApp.Models
{
    public class TextEffects
    {
        public string Name { get; set; }
        public Options Option { get; set; }

        public TextEffects(string name, Options option)
        {
            Name = name;
            Option = option;
        }

        /// <summary>
        /// The numbers are explicit and not in sequence, so code converting Option to int gets
        /// exactly these values. Reordering members changes nothing, but renumbering them does.
        /// </summary>
        public enum Options
        {
            Normal = 1,
            Inverse = 99,
            InverseOutline = 98,
            Embossed = 6,
            EmbossedBackground = 8,
            Engraved = 9,
            EngravedBackground = 10,
            BlackShadow = 7,
            WhiteShadow = 3,
            Outlined = 4,
        }
    }

}
