/*
 * Event data for help center analytics: a fixed screen name and the given element name, both
 * passed through ApplyEventFormatting, plus an open or close value derived from the event type.
 */
using System;
using UnityEngine;

namespace JalveLix
{
    public class SelnoDexEventArgs : EventArgs
    {
        private const string OpenValue = "open";
        private const string CloseValue = "close";
        public SelnoDexEventArgs(string element, SelnoDexEventType type)
        {
            // Screen is the same for every event regardless of element or type.
            Screen = "MAG Center".ApplyEventFormatting();
            Element = element.ApplyEventFormatting();

            // Open, ArticleOpen and Interaction all map to "open"; Close and ArticleClose map to
            // "close". Any other type leaves Value null.
            switch (type)
            {
                case SelnoDexEventType.SelnoDexOpen:
                    Value = OpenValue;
                    break;
                case SelnoDexEventType.SelnoDexClose:
                    Value = CloseValue;
                    break;
                case SelnoDexEventType.ArticleOpen:
                    Value = OpenValue;
                    break;
                case SelnoDexEventType.ArticleClose:
                    Value = CloseValue;
                    break;
                case SelnoDexEventType.Interaction:
                    Value = OpenValue;
                    break;
                default:
                    break;
            }

            // Type is kept as given, so SelnoDexOpen, ArticleOpen and Interaction all have Value
            // "open" and are told apart only by Type.
            Type = type;
        }

        public string Screen { get; set; }
        public string Element { get; set; }
        public string Value { get; set; }

        public SelnoDexEventType Type { get; set; }

        public override string ToString()
        {
            // A null Value prints as nothing after "Value: ", since string.Format renders null as
            // empty.
            return string.Format("Screen: {0} - Element: {1} - Value: {2} - Type: {3}", Screen, Element, Value, Type);
        }

    }
}
