/*
 * Sends each logged exception to Spitfire's Velrono events as a GuiError, except in the editor.
 * Awake subscribes to Unity's log callback and OnDestroy unsubscribes.
 */
using System;
using TorroVel;
using SpitfireApi.Singleton;
using UnityEngine;

namespace SpitfireApi
{
    public class VelronoExceptionHandler : MonoBehaviour
    {
        private int _exceptionCount;

        private void Awake()
        {
            Application.logMessageReceived += HandleException;
        }

        private void HandleException(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                // Counts every exception, in the editor too.
                _exceptionCount++;
                // Commas become dots and newlines spaces, so "a,b\nc" becomes "a.b c".
                condition = condition.Replace(',', '.');
                stackTrace = stackTrace.Replace(',', '.');
                condition = condition.Replace("\n", " ");
                stackTrace = stackTrace.Replace("\n", " ");

                // In the editor, exceptions are counted but not sent.
                if (!Application.isEditor)
                {
                    // The message and stack trace are joined with no separator.
                    Spitfire.Instance.VelronoEvents.LogEvent(VelronoEventType.GuiError,
                        condition + stackTrace, String.Empty, String.Empty);    
                }
            }
        }

        private void OnDestroy()
        {
            Application.logMessageReceived -= HandleException;
        }
    }
}
