using System;
using System.Collections.ObjectModel;

using SystemUtility;

namespace SystemUtility.Ini
  {
    /// <summary>
    /// A collection of ini lines that allows access to ini lines by line name (as well as a string item).
    /// </summary>
    [Serializable]
    public class IniLineCollection
      : KeyedCollection<int, IIniLine>
      , IIniFileCollection
      {
        /// <summary>
        /// Lazy construction.
        /// </summary>
        public IniLineCollection ()
          {

          }

        /// <summary>
        /// Returns an <see cref="IIniLine"/> instance that has the provided name.
        /// </summary>
        /// <param name="pName">The name that the IniLine has, to find.</param>
        /// <returns>An <see cref="IIniLine"/> instance that has a name matching the provided name.</returns>
        public IIniLine this[string pName]
          {
            get
              {
                foreach (IIniLine lLine in this)
                  {
                    // Names are matched with an ordinal, case-sensitive comparison, and the first
                    // match wins when two lines share a name; a line with a null Name throws here.
                    if (lLine.Name.CompareTo (pName) == 0)
                      {
                        return lLine;
                      }
                  }
                // Lookup by name is a linear scan, so each call costs time in proportion to the
                // line count.
                return null;
              }
          }

        /// <summary>
        /// Checks whether a line with the given name is in the collection.
        /// </summary>
        /// <param name="pName">The name of the line to look for.</param>
        /// <returns>True if a line with the given name exists.</returns>
        public bool Contains (string pName)
          {
            return (this [pName] != null);
          }

        /// <summary>
        /// Converts this <see cref="IIniFileCollection"/> to a <see cref="System.Collections.Hashtable"/>.
        /// </summary>
        /// <returns>The hastable representation of this instance.</returns>
        public System.Collections.Hashtable ToHashtable ()
          {
            System.Collections.Hashtable lHashTable = new System.Collections.Hashtable ();
            foreach (IIniLine lLine in this)
              {
                // Hashtable.Add throws ArgumentException on a repeated name, so a file with two
                // lines of the same name cannot be converted.
                lHashTable.Add (lLine.Name, lLine.Data);
              }
            return lHashTable;
          }

        /// <summary>
        /// Implementation <see cref="System.Collections.ObjectModel.KeyedCollection{T1,T2}.GetKeyForItem(T2)">KeyedCollection{T1,T2}.GetKeyForItem</see>.
        /// </summary>
        /// <param name="item">The item to get the key for.</param>
        /// <returns>The key of the item provided.</returns>
        protected override int GetKeyForItem (IIniLine item)
          {
            // Lines are keyed by ordinal, not name, so two lines with the same ordinal cannot both
            // be added; the base Add throws ArgumentException.
            return item.Ordinal;
          }

        /// <summary>
        /// Implementation <see cref="System.Object.ToString()">Object.ToString</see>.
        /// </summary>
        /// <returns>The name of the collection and its line count.</returns>
        public override string ToString ()
          {
            return string.Format (Misc.EnUk, "IniLineCollection :: {0}", this.Count.ToString (Misc.EnUk));
          }
      }
  }
