// Replacement for the author's logger MyLog: writes the level and the message as one line to standard error.
using System;
using ZennoLab.InterfacesLibrary.ProjectModel;

namespace MyLog
{
    public enum LogLevel
    {
        Warning
    }

    public static class MyLog
    {
        public static void Send(IZennoPosterProjectModel project, LogLevel level, string source, string message, bool toProjectLog, bool toFile)
        {
            Console.Error.WriteLine($"{level}: {message.Replace("\r\n", " ")}");
        }
    }
}
