// Stand-in for Elskom.Generic.Libs' ZOutputStream: zlib data written to it is inflated into the target stream.
// Built on System.IO.Compression.ZLibStream; the compressed bytes are collected and inflated on Finish.
using System.IO.Compression;

namespace Elskom.Generic.Libs
{
    public class ZOutputStream : Stream
    {
        private readonly Stream _output;
        private readonly MemoryStream _compressed = new MemoryStream();
        private bool _finished;

        public ZOutputStream(Stream output)
        {
            _output = output ?? throw new ArgumentNullException(nameof(output));
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => !_finished;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_finished)
                throw new InvalidOperationException("The stream is finished.");
            _compressed.Write(buffer, offset, count);
        }

        public void Finish()
        {
            if (_finished)
                return;
            _finished = true;
            _compressed.Position = 0;
            using (var inflater = new ZLibStream(_compressed, CompressionMode.Decompress, leaveOpen: true))
                inflater.CopyTo(_output);
            _output.Flush();
        }

        /// <summary>
        /// The target stream receives nothing before Finish or Dispose, and Flush passes nothing
        /// on; the library's stream processes data as it is written.
        /// </summary>
        public override void Flush()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Finish();
            base.Dispose(disposing);
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
