/*
 * Tests for the log4net loggers built by CDALoggerCreator and for FileReportAppendixWriter, which
 * copies an appendix image to a target path. Normal and error loggers are created per search
 * folder and write a file named after the logger into it. The operation logger is placed by the
 * application's log configuration. Each test class gets a fresh temp folder per test.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using CDALogger;
using log4net;
using ReportAppendixAccess;
using ReportSystemDomain;
using Xunit;

namespace CDAXmlImport.Tests
{
    public class LoggerTests : TempFolderTest
    {
        [Fact]
        public void NormalAndErrorLoggers_WriteIntoTheirSearchRoot_AndClose()
        {
            // Folders are passed as full paths ending in a separator; the second has a dot in its
            // name and must still get a log of its own.
            string first = Directory.CreateDirectory(Path.Combine(root, "a")).FullName + Path.DirectorySeparatorChar;
            string second = Directory.CreateDirectory(Path.Combine(root, "b.c")).FullName + Path.DirectorySeparatorChar;
            CDALoggerCreator creator = new CDALoggerCreator();
            ILog normal1 = creator.CreateNormalLogger(first, "CDAImport");
            ILog error1 = creator.CreateErrorLogger(first, "CDAImportError");
            ILog normal2 = creator.CreateNormalLogger(second, "CDAImport");

            normal1.Info("normal in a");
            error1.Error("error in a");
            normal2.Info("normal in b");
            // Closing is expected to stop a logger's writes, which the line after the closes
            // checks.
            creator.CloseNormalLogger(first, normal1);
            creator.CloseErrorLogger(first, error1);
            creator.CloseNormalLogger(second, normal2);
            normal1.Info("after close");

            // Each log file is named after the logger name given at creation plus .log.
            string normalA = File.ReadAllText(Path.Combine(first, "CDAImport.log"));
            Assert.Contains("normal in a", normalA);
            Assert.DoesNotContain("in b", normalA);
            Assert.DoesNotContain("after close", normalA);
            Assert.Contains("error in a", File.ReadAllText(Path.Combine(first, "CDAImportError.log")));
            Assert.Contains("normal in b", File.ReadAllText(Path.Combine(second, "CDAImport.log")));
        }

        [Fact]
        public void OperationLogger_WritesWhereTheConfigSays()
        {
            string marker = "operation " + Guid.NewGuid();
            new CDALoggerCreator().CreateOperationLogger().Info(marker);

            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "operation.log");
            // The operation logger is not closed here, so the file is opened with ReadWrite
            // sharing to read it while it may still be held open.
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains(marker, reader.ReadToEnd());
            }
        }
    }

    public class FileReportAppendixWriterTests : TempFolderTest
    {
        private FileReportAppendixWriter Writer(string imageRootPath)
        {
            FileReportAppendixWriter writer = new FileReportAppendixWriter();
            // The image root comes in through Init under the key imageRootPath; a null value is
            // allowed and is tested below.
            writer.Init(new NameValueCollection { { "imageRootPath", imageRootPath } });
            return writer;
        }

        [Fact]
        public void WriterAppendixFile_CopiesAFileUnderTheImageRoot()
        {
            Directory.CreateDirectory(Path.Combine(root, "images", "E1"));
            File.WriteAllBytes(Path.Combine(root, "images", "E1", "a_001.jpg"), new byte[] { 7, 8 });
            string target = Path.Combine(root, "copy.jpg");

            // A relative FileName is joined to the image root, here images plus E1 and a_001.jpg.
            Assert.True(Writer(Path.Combine(root, "images")).WriterAppendixFile(new ReportAppendix { FileName = Path.Combine("E1", "a_001.jpg") }, target));
            Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(target));
        }

        [Fact]
        public void WriterAppendixFile_WithoutImageRoot_TakesTheNameAsAbsolute_AndFalseForMissingOrEmpty()
        {
            string source = Path.Combine(root, "b_001.jpg");
            File.WriteAllBytes(source, new byte[] { 9 });
            string target = Path.Combine(root, "copy.jpg");
            FileReportAppendixWriter writer = Writer(null);

            Assert.True(writer.WriterAppendixFile(new ReportAppendix { FileName = source }, target));
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(target));
            // A missing file and an empty file name both return false instead of throwing.
            Assert.False(writer.WriterAppendixFile(new ReportAppendix { FileName = Path.Combine(root, "none.jpg") }, target));
            Assert.False(writer.WriterAppendixFile(new ReportAppendix { FileName = "" }, target));
        }
    }
}
