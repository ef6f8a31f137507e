/*
 * A named value that is either produced by a getter on each read or fixed at construction. Reading
 * Value calls the getter every time, and a getter that throws is logged through Unity and yields
 * null.
 */
using System;

namespace TorroVel
{
    public class GlobalTrackVar
    {
        private readonly Func<object> _valueGetter;

        public string Key { get; private set; }

        public object Value
        {
            get
            {
                try
                {
                    return _valueGetter();
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                    return null;
                }
            }
        }

        public GlobalTrackVar(string key, Func<object> valueGetter)
        {
            this.Key = key;
            this._valueGetter = valueGetter;
        }

        public GlobalTrackVar(string key, object value)
        {
            this.Key = key;
            // The value is captured once, so every read returns that same object.
            this._valueGetter = () => value;
        }
    }
}
