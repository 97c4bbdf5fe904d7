using System;
using System.IO;
using System.Text;

namespace RALNOFEN.IO.Logging
{
    // A log file of text lines, created on the first line as
    // <directory>/<prefix>_<yy_MM_dd_HH_mm_ss><extension> with the header as its first line.
    // Each line is flushed at once; a line after Close reopens the same file.
    internal class LogFile
    {
        private readonly Func<string> directory;
        private readonly Func<string> filenamePrefix;
        private readonly string extension;
        private readonly Func<string> headerLine;

        private string path;
        private StreamWriter writer;

        public LogFile(Func<string> directory, Func<string> filenamePrefix, string extension, Func<string> headerLine)
        {
            this.directory = directory;
            this.filenamePrefix = filenamePrefix;
            this.extension = extension;
            this.headerLine = headerLine;
        }

        public void WriteLine(string line)
        {
            if (writer == null)
            {
                Open();
            }

            writer.WriteLine(line);
        }

        // Ends the file; a log that wrote nothing still leaves its header
        public void Close()
        {
            if (path == null)
            {
                Open();
            }

            writer?.Dispose();
            writer = null;
        }

        private void Open()
        {
            bool isNew = path == null;
            if (isNew)
            {
                string folder = directory();
                Directory.CreateDirectory(folder);
                path = FilePath.NextAvailableFilePath(Path.Combine(folder,
                    $"{FilePath.SanitizeForFilename(filenamePrefix(), "Log")}_{DateTime.Now:yy_MM_dd_HH_mm_ss}{extension}"));
            }

            var stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };

            if (isNew)
            {
                writer.WriteLine(headerLine());
            }
        }
    }
}
