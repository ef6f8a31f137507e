/*
 * Collects string key/value pairs in a dictionary through chained Add calls, starting from
 * Create(). Bool, decimal and double values are turned into strings with the invariant culture, so
 * the text is the same on every machine. BackingMap exposes the live dictionary, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TorroVel
{
    public class TrackVars
    {
        private readonly Dictionary<string, string> _backingMap = new Dictionary<string, string>();

        public Dictionary<string, string> BackingMap
        {
            get { return _backingMap; }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key and ArgumentNullException on a
        /// null key; returning this allows chaining.
        /// </summary>
        public TrackVars Add(string key, string value)
        {
            _backingMap.Add(key, value);
            return this;
        }

        /// <summary>
        /// The invariant culture fixes the format, e.g. 1.5 gives "1.5" and never "1,5", and true
        /// gives "True".
        /// </summary>
        private TrackVars TrackVarIConvertible(string key, IConvertible value)
        {
            return Add(key, value?.ToString(CultureInfo.InvariantCulture));
        }

        public TrackVars Add(string key, bool value) { return TrackVarIConvertible(key, value); }
        public TrackVars Add(string key, decimal value) { return TrackVarIConvertible(key, value); }
        public TrackVars Add(string key, double value) { return TrackVarIConvertible(key, value); }

        /// <summary>
        /// Equivalent to new TrackVars(), used as the start of a chain.
        /// </summary>
        public static TrackVars Create()
        {
            return new TrackVars();
        }

    }
}
