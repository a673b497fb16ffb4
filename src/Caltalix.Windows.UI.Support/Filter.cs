/*
 * A serializable, cloneable record for a named mask filter. Besides the enabled flag, it says
 * whether the mask applies per unit, lists the units compiled so far, and holds a filterOut flag.
 * That flag is an optional field, so serialized data that lacks it still deserializes and leaves
 * it false. Clone copies every field and gives the copy its own units list, so editing the list on
 * one filter never changes the other.
 */
using System;
using System.Collections.Generic;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// Stores a filter
    /// </summary>
    [Serializable()]
    public class Filter : System.ICloneable
    {
        string  name;
        string  mask;
        bool    enabled;
        bool    atUnitLevel;                                            // Mask applied at the unit level?
        List<string> compiledUnits;                                       // List of units that have been compiled (if 'atUnitLevel' is true)
        /// <summary>
        /// OptionalField lets a stream without this field deserialize; the flag then keeps its
        /// default of false.
        /// </summary>
        [System.Runtime.Serialization.OptionalField()]
        bool    filterOut;

        #region Public interface
        /// <summary>
        /// A new filter starts with empty name and mask, disabled, not at unit level, and with an
        /// empty list. filterOut keeps its default of false.
        /// </summary>
        public Filter()
        {
            name = string.Empty;
            mask = string.Empty;
            enabled = false;
            AtUnitLevel = false;

            compiledUnits = new List<string>();
        }
        #region Public Properties
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public string Mask
        {
            get
            {
                return mask;
            }
            set
            {
                mask = value;
            }
        }
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
        public bool AtUnitLevel
        {
            get
            {
                return atUnitLevel;
            }
            set
            {
                atUnitLevel = value;
            }
        }
        /// <summary>
        /// The getter returns the stored list itself, so callers that add or remove entries change
        /// this filter. The setter replaces the reference without copying.
        /// </summary>
        public List<string> CompiledUnits
        {
            get
            {
                return compiledUnits;
            }
            set
            {
                compiledUnits = value;
            }
        }
        public bool FilterOut
        {
            get
            {
                return filterOut;
            }
            set
            {
                filterOut = value;
            }
        }
        #endregion
        #region ICloneable Members
        /// <summary>
        /// MemberwiseClone copies all fields, including filterOut, but the copy would still share
        /// the units list. The list is therefore rebuilt from each entry and assigned to the copy.
        /// </summary>
        public object Clone()
        {
            Filter f = new Filter();
            List<string> la = new List<string>();

            // Get the shallow copy
            f = (Filter)MemberwiseClone();

            // Save filter state
            f.FilterOut = this.FilterOut;
            foreach (string s in this.compiledUnits)
            {
                la.Add((string)s.Clone());
            }
            f.CompiledUnits = la;
            return f;
        }

        #endregion
        #endregion
    }
}
