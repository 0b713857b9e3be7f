/*
 * Holds NamedColor items in an ordered list on CollectionBase and mirrors ColorGroups member for
 * member with the item type changed. Each member reaches the items through CollectionBase's List
 * wrapper, so validation and change hooks run and null items are refused.
 */
using System;
using System.Collections;

namespace DralaLin.ColorLibrarian
{
    [Serializable]
    public class NamedColors : CollectionBase
    {
        public NamedColors()  {

        }
        /// <summary>
        /// Copies the items one by one in source order through AddRange.
        /// </summary>
        public NamedColors(NamedColors value)
        {
            this.AddRange(value);
        }
        public NamedColors(NamedColor[] value)
        {
            this.AddRange(value);
        }

        public NamedColor this[int index]  {
            get{
                return((NamedColor)(List[index]));
            }
            set{
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the index the item was stored at.
        /// </summary>
        public int Add(NamedColor value)  {
            return List.Add(value);
        }

        public void AddRange(NamedColor[] value)  {
            for (int i = 0; i < value.Length; i++) {
                this.Add(value[i]);
            }
        }
        public void AddRange(NamedColors value)  {
            for (int i = 0; i < value.Count; i++) {
                this.Add(value[i]);
            }
        }

        /// <summary>
        /// Equality comes from NamedColor's Equals, so two equal but separate objects both match.
        /// </summary>
        public bool Contains(NamedColor value)  {
            return List.Contains(value);
        }

        public void CopyTo(NamedColor[] array, int index)  {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Gives minus 1 when no item matches.
        /// </summary>
        public int IndexOf(NamedColor value)  {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Shifts the item at index and every later item up by one, and an index of Count appends.
        /// </summary>
        public void Insert(int index, NamedColor value)  {
            List.Insert(index, value);
        }

        public void Remove(NamedColor value)  {
            List.Remove(value);
        }
    }
}
