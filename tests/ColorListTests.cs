/*
 * Checks that NamedColors and ColorGroups act as ordered lists: Add, Insert, Remove, IndexOf,
 * Contains, the copying constructor and CopyTo. It also checks that both refuse null items, and
 * that a ColorGroups holding named colours comes back whole from a BinaryFormatter round trip. The
 * two ordering tests run the same steps with the same numbers, one on each list type.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DralaLin.ColorLibrarian;
using Xunit;

namespace ColorLibrarian.Tests
{
    public class ColorListTests
    {
        [Fact]
        public void NamedColorsKeepTheirItemsInOrder()
        {
            NamedColor red = new NamedColor(), green = new NamedColor(), blue = new NamedColor();
            NamedColor black = new NamedColor(), white = new NamedColor();
            NamedColors colors = new NamedColors(new NamedColor[] { red, green });

            // The list starts as red, green, so blue is added at index 2.
            Assert.Equal(2, colors.Add(blue));
            // Inserting black at 1 gives red, black, green, blue, and inserting white at Count
            // appends it. That leaves green at 2, blue at 3 and white at 4.
            colors.Insert(1, black);
            colors.Insert(colors.Count, white);
            Assert.Same(green, colors[2]);
            Assert.Same(white, colors[4]);
            Assert.Equal(3, colors.IndexOf(blue));
            // Removing black shifts the later items down one, so the list is red, green, blue,
            // white and blue moves to index 2.
            colors.Remove(black);
            Assert.False(colors.Contains(black));
            Assert.True(colors.Contains(green));
            Assert.Equal(2, colors.IndexOf(blue));

            // Adding to the copy must leave the source at four items, so the constructor fills a
            // list of its own.
            NamedColors copy = new NamedColors(colors);
            copy.Add(new NamedColor());
            Assert.Equal(4, colors.Count);
            // CopyTo at index 1 fills slots 1 to 4 of the five-slot array and leaves slot 0 null.
            NamedColor[] array = new NamedColor[5];
            colors.CopyTo(array, 1);
            Assert.Same(red, array[1]);
            Assert.Same(white, array[4]);
        }

        [Fact]
        public void ColorGroupsKeepTheirItemsInOrder()
        {
            ColorGroup warm = new ColorGroup(), cold = new ColorGroup(), grey = new ColorGroup();
            ColorGroup dark = new ColorGroup(), light = new ColorGroup();
            ColorGroups groups = new ColorGroups(new ColorGroup[] { warm, cold });

            // Same trace as the named-colour test: grey lands at 2, and after dark and light are
            // inserted the order is warm, dark, cold, grey, light.
            Assert.Equal(2, groups.Add(grey));
            groups.Insert(1, dark);
            groups.Insert(groups.Count, light);
            Assert.Same(cold, groups[2]);
            Assert.Same(light, groups[4]);
            Assert.Equal(3, groups.IndexOf(grey));
            groups.Remove(dark);
            Assert.False(groups.Contains(dark));
            Assert.True(groups.Contains(cold));
            Assert.Equal(2, groups.IndexOf(grey));

            ColorGroups copy = new ColorGroups(groups);
            copy.Add(new ColorGroup());
            Assert.Equal(4, groups.Count);
            ColorGroup[] array = new ColorGroup[5];
            groups.CopyTo(array, 1);
            Assert.Same(warm, array[1]);
            Assert.Same(light, array[4]);
        }

        [Fact]
        public void NullItemsAreRefused()
        {
            // Both Add and Insert are expected to throw ArgumentNullException on a null item.
            Assert.Throws<ArgumentNullException>(() => new NamedColors().Add(null));
            Assert.Throws<ArgumentNullException>(() => new ColorGroups().Insert(0, null));
        }

        [Fact]
        public void GroupsOfNamedColorsSurviveABinaryRoundTrip()
        {
            ColorGroup group = new ColorGroup();
            group.Name = "Sea";
            group.Colors.Add(new NamedColor { Name = "Foam", Color = Color.FromArgb(200, 230, 225) });
            group.Colors.Add(new NamedColor { Name = "Deep", Color = Color.Navy });
            ColorGroups groups = new ColorGroups();
            groups.Add(group);

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, groups);
            // The stream must be rewound after writing, or Deserialize would start reading at its
            // end.
            stream.Position = 0;
            ColorGroups read = (ColorGroups)formatter.Deserialize(stream);

            // Names, item count and both colours must survive inside the nested NamedColors, both
            // the FromArgb colour and the named Navy.
            Assert.Equal("Sea", read[0].Name);
            Assert.Equal(2, read[0].Colors.Count);
            Assert.Equal("Foam", read[0].Colors[0].Name);
            Assert.Equal(Color.FromArgb(200, 230, 225), read[0].Colors[0].Color);
            Assert.Equal("Deep", read[0].Colors[1].Name);
            Assert.Equal(Color.Navy, read[0].Colors[1].Color);
        }
    }
}
