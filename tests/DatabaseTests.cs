/*
 * Checks three separate parts of the tool against files it builds itself: the database loader that
 * reads a zip archive and hands back memory streams of its .bin entries, the encryption round
 * trip, and the log level set up by LogHelper. Each test makes its own input under a GUID-named
 * temp path, so runs do not collide. The logging test changes the root logger of the repository
 * that belongs to LogHelper's assembly, then restores its level and appender list in a finally
 * block so later tests see the old setup.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using TwoWireTools;
using Xunit;

namespace TwoWireTools.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void LoadDatabaseTakesTheBinEntriesOutOfAZipAndRefusesAZipWithNone()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "x.db");
            using (var zip = ZipFile.Open(db, ZipArchiveMode.Create))
            {
                // Two .bin entries in reverse name order plus a text entry, each holding its own
                // name as content, so the assertions can tell which entry a stream came from and
                // whether non-.bin entries are dropped.
                foreach (var name in new[] { "System.bin", "Enum.bin", "readme.txt" })
                    using (var w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(name);
            }
            using (var streams = Database.GetDmMetaModelStreams(db))
            {
                // Only the .bin entries come back, here in name order (Enum.bin before System.bin
                // although it was written second), and memoryStreams follows the same order as
                // fileNames.
                Assert.Equal(new[] { "Enum.bin", "System.bin" }, streams.fileNames);
                Assert.True(streams.isProtoFile);
                Assert.Equal("Enum.bin", Encoding.ASCII.GetString(streams.memoryStreams[0].ToArray()));
            }
            // The same archive lacks the entries the logger meta model needs, so that loader
            // throws a plain Exception rather than returning empty streams.
            var ex = Assert.Throws<Exception>(() => Database.GetLoggerMetaModelStreams(db));
            Assert.Contains("Failed to load", ex.Message);
        }

        [Fact]
        public void EncryptedTextDecryptsToTheInputUpToItsZeroPadding()
        {
            byte[] iv = new byte[16];
            byte[] text = Encoding.UTF8.GetBytes("public class Script { } // 0123456789");
            // The same IV array goes to both calls, since the round trip only works with a
            // matching key and IV.
            MemoryStream enc = Encryption.Encrypt(new MemoryStream(text), "key", iv);
            // The 37-byte text comes back as 48 bytes: the output is filled up to whole 16-byte
            // blocks, and 37 rounds up to 3 blocks.
            Assert.Equal(48, enc.Length);
            Assert.NotEqual(text, enc.ToArray().Take(text.Length));
            // Decrypt returns the padded length too, so only the first text.Length bytes are
            // compared and the 11 trailing bytes must be zero.
            byte[] dec = Encryption.Decrypt(enc, "key", iv).ToArray();
            Assert.Equal(text, dec.Take(text.Length));
            Assert.All(dec.Skip(text.Length), b => Assert.Equal(0, b));
        }

        [Fact]
        public void LogHelperWithoutDebugLogsWarningsAndAbove()
        {
            // The level and appenders are saved first because LogHelper.Init changes this root
            // logger, which other tests share.
            var root = ((Hierarchy)LogManager.GetRepository(typeof(LogHelper).Assembly)).Root;
            Level level = root.Level;
            var appenders = root.Appenders.ToArray();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                LogHelper.Init(false);
                Assert.Equal(Level.Warn, root.Level);
                // Forcing Debug before the file-writing Init means the missing info line proves
                // that Init itself set Warn again, not the earlier call.
                root.Level = Level.Debug;
                LogHelper.Init(false, file);
                LogHelper.log.Info("info line");
                LogHelper.log.Warn("warn line");
            }
            finally
            {
                // Only appenders added during the test are removed and closed; closing releases
                // the log file so it can be read after the finally block.
                foreach (IAppender appender in root.Appenders.ToArray().Except(appenders))
                    root.RemoveAppender(appender).Close();
                root.Level = level;
            }
            string log = File.ReadAllText(file);
            Assert.Contains("warn line", log);
            Assert.DoesNotContain("info line", log);
        }
    }
}
