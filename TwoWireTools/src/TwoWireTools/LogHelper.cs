/*
 * Sets up log4net output, either on the console with a colour per level or appended to a file, and
 * exposes one shared logger that other classes such as ConfigHelper write through. Both Init
 * overloads attach one appender to the root with BasicConfigurator and set the root level to Debug
 * or Warn. The appenders accept every level, so the root level alone decides what is shown; with
 * Warn, Info and Debug messages are dropped. Each Init call attaches another appender, so calling
 * it twice writes each message twice.
 */
using System;

using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace TwoWireTools
{
    public class LogHelper
    {
        // Used so log4net knows which belongs to this class
        public static readonly ILog log = LogManager.GetLogger(typeof(LogHelper));
        /// <summary>
        /// Holds the flag passed to Init for other code to read.
        /// </summary>
        public static bool stackTrace { get; set; }

        public static void Init(bool debug = false, bool stackTrace = false)
        {
            LogHelper.stackTrace = stackTrace;
            ManagedColoredConsoleAppender log4NetAppender = new ManagedColoredConsoleAppender
            {
                Threshold = Level.All,
                Layout = new PatternLayout("%level - %message%newline"),
            };
            log4NetAppender.AddMapping(new ManagedColoredConsoleAppender.LevelColors()
            {
                Level = Level.Debug,
                ForeColor = ConsoleColor.Cyan
            });
            log4NetAppender.AddMapping(new ManagedColoredConsoleAppender.LevelColors()
            {
                Level = Level.Info,
                ForeColor = ConsoleColor.Green
            });
            log4NetAppender.AddMapping(new ManagedColoredConsoleAppender.LevelColors()
            {
                Level = Level.Warn,
                ForeColor = ConsoleColor.Magenta
            });
            log4NetAppender.AddMapping(new ManagedColoredConsoleAppender.LevelColors()
            {
                Level = Level.Error,
                ForeColor = ConsoleColor.Red
            });
            log4NetAppender.AddMapping(new ManagedColoredConsoleAppender.LevelColors()
            {
                Level = Level.Fatal,
                ForeColor = ConsoleColor.White,
                BackColor = ConsoleColor.DarkRed
            });

            // ActivateOptions applies the layout and colour mappings, so it must run before the
            // appender is registered.
            log4NetAppender.ActivateOptions();
            // Registers the appender on the root logger, so every logger, including log, writes to
            // it.
            BasicConfigurator.Configure(log4NetAppender);
            ((Hierarchy)LogManager.GetRepository()).Root.Level = debug ? Level.Debug : Level.Warn;
            ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
        }

        public static void Init(bool boDebug, string sFileName)
        {
            // Appends to an existing file instead of replacing it, and prefixes each line with the
            // time of day.
            FileAppender log4NetAppender = new FileAppender
            {
                Threshold = Level.All,
                Layout = new PatternLayout("%d{HH:mm:ss} %level - %message%newline"),
                Name = "FileAppender",
                File = sFileName,
                AppendToFile = true
            };

            log4NetAppender.ActivateOptions();
            BasicConfigurator.Configure(log4NetAppender);
            ((Hierarchy)LogManager.GetRepository()).Root.Level = boDebug ? Level.Debug : Level.Warn;
            ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
        }
    }
}
