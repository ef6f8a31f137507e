/*
 * Writes tagged messages to the Unity console as "SelnoDex [source] - message", where source is
 * the context object's type name or a given string.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace JalveLix
{
    /// <summary>
    /// Calls compile away unless SELNODEX_LOGS is defined where they are made, and their arguments
    /// are not evaluated then.
    /// </summary>
    public static class NorroVan
    {
        /// <summary>
        /// Reads the type name of context, so a null context throws; LogWarning and LogEvent work
        /// the same way, while LogError prints "-" instead.
        /// </summary>
        [Conditional("SELNODEX_LOGS")]
        public static void Log(string msg, Object context)
        {
            Debug.Log(string.Format("SelnoDex [{0}] - {1}", context.GetType().Name, msg));
        }

        [Conditional("SELNODEX_LOGS")]
        public static void Log(string msg, string context)
        {
            Debug.Log(string.Format("SelnoDex [{0}] - {1}", context, msg));
        }

        [Conditional("SELNODEX_LOGS")]
        public static void LogWarning(string msg, Object context)
        {
            Debug.LogWarning(string.Format("SelnoDex [{0}] - {1}", context.GetType().Name, msg));
        }

        [Conditional("SELNODEX_LOGS")]
        public static void LogError(string msg, Object context = null)
        {
            Debug.LogError(string.Format("SelnoDex [{0}] - {1}", context != null ? context.GetType().Name : "-", msg));
        }

        [Conditional("SELNODEX_LOGS")]
        public static void LogAssertion(string msg, Object context)
        {
        }

        [Conditional("SELNODEX_LOGS")]
        public static void LogEvent(string msg, Object context)
        {
            // The message is wrapped in a rich-text colour tag, which the console renders as
            // coloured text.
            Debug.Log(string.Format("<color='#AAAAFF'>SelnoDex Event: [{0}] - {1}</color>", context.GetType().Name, msg));
        }
    }
}
