/*
 * Null entries are dropped when the stream is built, and reads drain the rest in list order,
 * moving on only when the current stream returns zero bytes. It is forward-only: Position counts
 * the bytes handed out so far, while seeking, writing and setting the length throw.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zentafen.IntrasisApp.Engine3D
{
    /// <summary>
    /// Reads several streams one after the other as one stream (a mesh buffer followed by its
    /// vertex-position buffer). Closing it closes them all.
    /// </summary>
    public class MultiStream : Stream
    {
        private readonly List<Stream> _streams;
        private int _current;
        private long _position;

        public MultiStream(params Stream[] streams)
        {
            // A null argument is skipped instead of read; with no streams left, every Read returns
            // 0 at once.
            _streams = streams.Where(s => s != null).ToList();
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        /// <summary>
        /// Adds up each inner stream's Length, so it can throw if any inner stream cannot report
        /// its length.
        /// </summary>
        public override long Length => _streams.Sum(s => s.Length);

        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (_current < _streams.Count)
            {
                // One Read never spans two streams: with 3 bytes left in the first and count 10,
                // it returns 3, and the next call begins on the second stream.
                var read = _streams[_current].Read(buffer, offset, count);
                if (read > 0)
                {
                    _position += read;
                    return read;
                }
                // A zero read marks this stream as finished; _current never moves back, so later
                // calls skip it.
                _current++;
            }
            return 0;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _streams.ForEach(s => s.Dispose());
            }
            base.Dispose(disposing);
        }
    }
}
