// Replacement of the input system's core runtime (not the real library): the logger, writing to the console.
using System;

namespace Rewired {

    public static class Logger {

        public static void Log(object message) {
            Console.Out.WriteLine(ToText(message));
        }

        public static void LogWarning(object message) {
            Console.Out.WriteLine("Warning: " + ToText(message));
        }

        /// <summary>Writes the error; with requiredThrowException it also throws it.</summary>
        public static void LogError(object message, bool requiredThrowException) {
            string text = ToText(message);
            Console.Error.WriteLine("Error: " + text);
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
