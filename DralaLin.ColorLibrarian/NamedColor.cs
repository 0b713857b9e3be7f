using System;
using System.Drawing;

namespace DralaLin.ColorLibrarian
{
    /// <summary>
    /// A colour with a name, the item of NamedColors.
    /// </summary>
    [Serializable]
    public class NamedColor
    {
        public string Name { get; set; }
        public Color Color { get; set; }
    }
}
