/*
 * Static helpers that keep no state. They match an error against a server message, give
 * millisecond timestamps since 1970, return the local UTC offset, and turn a string dictionary
 * into the KeyValue list that ImageUploadUtils sends as form fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace TorroVel
{

    public class Utils
    {
        public static bool IsServerError(Error error, string errorMessage)
        {
            // True only when error is a ServerError whose ServerMessage Equals errorMessage; a
            // null error or any other error type gives false.
            if (error != null && error is ServerError && ((ServerError)error).ServerMessage.Equals(errorMessage))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /**
         * Get the number of millisecondsSinceEpoch, local timezone
         */
        public static long GetLocalEpochTimestamp()
        {
            // The start and DateTime.Now are both local, so the result counts wall-clock
            // milliseconds and runs ahead of GetEpochTimestamp by the UTC offset, e.g. 7,200,000
            // more at UTC+2.
            DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            long elapsedMs = (long)(DateTime.Now - unixStart).TotalMilliseconds;
            return elapsedMs;
        }

        public static long GetEpochTimestamp()
        {
            // UTC on both sides gives a count that does not depend on the local zone; the cast
            // drops fractional milliseconds.
            DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long millisecondsSinceEpoch = (long)(DateTime.UtcNow - unixStart).TotalMilliseconds;
            return millisecondsSinceEpoch;
        }



        /// <summary>
        /// In a zone with daylight saving, the result can differ between dates.
        /// </summary>
        public static TimeSpan GetUtcOffset(DateTime utcDateTime)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(utcDateTime);
        }

        /// <summary>
        /// Returns a List, not an array, in the dictionary's enumeration order; an empty dictionary
        /// gives an empty list.
        /// </summary>
        public static List<KeyValue> ToKeyValueArray(IDictionary<string, string> dict)
        {
            List<KeyValue> keyValues = new List<KeyValue>();
            foreach (KeyValuePair<string, string> pair in dict)
            {
                keyValues.Add(new KeyValue() { key = pair.Key, value = pair.Value });
            }
            return keyValues;
        }
    }
}
