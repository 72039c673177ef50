using System;
using System.IO;
using System.Text;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// Writes timed lines to a log file (made with its folder, appended to) and keeps the text
    /// for <see cref="GetText"/>.
    /// </summary>
    public class FileLogger
    {
        private readonly string _fileName;
        private readonly StringBuilder _text = new StringBuilder();
        private StreamWriter _writer;

        public FileLogger(string fileName)
        {
            _fileName = fileName;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            _writer = new StreamWriter(fileName, true, Encoding.UTF8);
        }

        public void Log(string format, params object[] args)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} " + (args == null || args.Length == 0 ? format : string.Format(format, args));
            lock (_text)
            {
                _text.AppendLine(line);
                _writer?.WriteLine(line);
            }
            Kernel32.DebugLog(line);
        }

        public void Flush()
        {
            lock (_text) _writer?.Flush();
        }

        /// <summary>Closes the file (again is harmless); <paramref name="deleteFile"/> removes it.</summary>
        public void Close(bool deleteFile)
        {
            lock (_text)
            {
                _writer?.Dispose();
                _writer = null;
            }
            if (deleteFile && File.Exists(_fileName)) File.Delete(_fileName);
        }

        public string GetText()
        {
            lock (_text) return _text.ToString();
        }
    }
}
