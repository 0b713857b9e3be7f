/*
 * Keeps ColorGroup items in an ordered, index-addressed list built on CollectionBase, whose inner
 * list holds them as object and whose List wrapper each member casts back. Every change goes
 * through List rather than InnerList, so CollectionBase's validation and change hooks run for each
 * one, and its default validation rejects null items. Both range constructors add items one at a
 * time through Add.
 */
using System;
using System.Collections;

namespace DralaLin.ColorLibrarian
{
    [Serializable]
    public class ColorGroups : CollectionBase
    {
        public ColorGroups()
        {

        }
        public ColorGroups(ColorGroups value)
        {
            this.AddRange(value);
        }
        public ColorGroups(ColorGroup[] value)
        {
            this.AddRange(value);
        }

        /// <summary>
        /// An index outside 0 to Count minus 1 throws ArgumentOutOfRangeException from the inner
        /// list.
        /// </summary>
        public ColorGroup this[int index]
        {
            get
            {
                return ((ColorGroup)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the zero-based position of the new item, which is Count minus 1 after the add.
        /// </summary>
        public int Add(ColorGroup value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Adds items in array order, so a three-item array lands at positions Count, Count+1 and
        /// Count+2.
        /// </summary>
        public void AddRange(ColorGroup[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                this.Add(value[i]);
            }
        }
        public void AddRange(ColorGroups value)
        {
            for (int i = 0; i < value.Count; i++)
            {
                this.Add(value[i]);
            }
        }

        /// <summary>
        /// Matches items with Equals on the stored objects.
        /// </summary>
        public bool Contains(ColorGroup value)
        {
            return List.Contains(value);
        }

        public void CopyTo(ColorGroup[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(ColorGroup value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, ColorGroup value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Through CollectionBase this throws ArgumentException when the item is absent, so call
        /// Contains first if it may be missing.
        /// </summary>
        public void Remove(ColorGroup value)
        {
            List.Remove(value);
        }
    }
}
