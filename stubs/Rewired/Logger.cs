// Replacement of the input system's core runtime (not the real library): the logger, writing to the Unity console.
using System;
using UnityEngine;

namespace Rewired {

    public static class Logger {

        public static void Log(object message) {
            Debug.Log(ToText(message));
        }

        public static void LogWarning(object message) {
            Debug.LogWarning(ToText(message));
        }

        /// <summary>Writes the error; with requiredThrowException it also throws it.</summary>
        public static void LogError(object message, bool requiredThrowException) {
            string text = ToText(message);
            Debug.LogError(text);
            if(requiredThrowException) {
                Exception exception = message as Exception;
                throw exception ?? new Exception(text);
            }
        }

        private static string ToText(object message) {
            return message == null ? "Null" : message.ToString();
        }
    }
}
