using System;

namespace DralaLin.ColorLibrarian
{
    /// <summary>
    /// A named group of colours, the item of ColorGroups.
    /// </summary>
    [Serializable]
    public class ColorGroup
    {
        public string Name { get; set; }
        public NamedColors Colors { get; set; } = new NamedColors();
    }
}
