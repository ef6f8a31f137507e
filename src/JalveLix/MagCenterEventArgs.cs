using System;
using UnityEngine;

namespace JalveLix
{
    /// <summary>
    /// Screen-interaction event data. Screen is always "MAG Center"; Element is the caller's
    /// element name. Both go through ApplyEventFormatting.
    /// </summary>
    public class MagCenterEventArgs : EventArgs
    {
        private const string OpenValue = "open";
        private const string CloseValue = "close";
        public MagCenterEventArgs(string element, MagCenterEventType type)
        {
            Screen = "MAG Center".ApplyEventFormatting();
            Element = element.ApplyEventFormatting();

            // Open, ToggleOn and Interaction all map to "open"; Close and ToggleOff map to
            // "close". Any other type leaves Value null.
            switch (type)
            {
                case MagCenterEventType.MagCenterOpen:
                    Value = OpenValue;
                    break;
                case MagCenterEventType.MagCenterClose:
                    Value = CloseValue;
                    break;
                case MagCenterEventType.ToggleOn:
                    Value = OpenValue;
                    break;
                case MagCenterEventType.ToggleOff:
                    Value = CloseValue;
                    break;
                case MagCenterEventType.Interaction:
                    Value = OpenValue;
                    break;
                default:
                    break;
            }

            Type = type;
        }

        public string Screen { get; set; }
        public string Element { get; set; }
        public string Value { get; set; }

        public MagCenterEventType Type { get; set; }

        public override string ToString()
        {
            return string.Format("Screen: {0} - Element: {1} - Value: {2} - Type: {3}", Screen, Element, Value, Type);
        }

    }
}
