/*
 * Tests the two logging paths: the static Logger writing through a LoggerTxt aimed at a temp file,
 * and FileLogigng, which is initialised with a path and writes by logging type.
 */
using System;
using System.IO;
using LanmeNo.LoggingUtility;
using LanmeNo.LoggingUtility.Enums;
using LanmeNo.LoggingUtility.Implementations;
using Xunit;

namespace LanmeNo.Tests.LoggingUtility
{
    public class LoggingTests
    {
        [Fact]
        public void Logger_writes_message_and_exception_to_its_file()
        {
            string path = Path.Combine(Path.GetTempPath(), $"lanmeno-log-{Guid.NewGuid()}.txt");
            try
            {
                // Logger holds a static logger, so the finally block swaps in an EmptyLogger
                // before deleting the file the LoggerTxt points at.
                Logger.SetLogger(new LoggerTxt().SetPath(path));
                // The type argument is written into the line, which the full-name assertion
                // checks.
                Logger.WriteLine<LoggingTests>("wall export failed", new InvalidOperationException("no layers"));
                string text = File.ReadAllText(path);
                Assert.Contains("wall export failed", text);
                Assert.Contains("no layers", text);
                Assert.Contains(typeof(LoggingTests).FullName, text);
            }
            finally
            {
                Logger.SetLogger(new EmptyLogger());
                File.Delete(path);
            }
        }

        [Fact]
        public void FileLogigng_writes_by_logging_type()
        {
            string path = Path.Combine(Path.GetTempPath(), $"lanmeno-filelog-{Guid.NewGuid()}.txt");
            try
            {
                FileLogigng.InitLogger(path);
                // Lines of type Empty are not written. Error lines get an ERROR: prefix along with
                // the exception message.
                FileLogigng.WriteLine(LoggingType.Empty, "dropped", null);
                FileLogigng.WriteLine(LoggingType.Error, "broken", new Exception("cause"));
                string text = File.ReadAllText(path);
                Assert.DoesNotContain("dropped", text);
                Assert.Contains("ERROR: ", text);
                Assert.Contains("cause", text);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
