// Stand-in for 7-Zip's stream adapter (AlvolixSevenZip): writes the extracted bytes to a .NET stream.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace AlvolixSevenZip
{
    public class OutStreamWrapper : ISequentialOutStream, IDisposable
    {
        private readonly Stream baseStream;

        public OutStreamWrapper(Stream baseStream)
        {
            this.baseStream = baseStream;
        }

        /// <summary>Writes size bytes and, when given a place for it, stores how many were written.</summary>
        public int Write(byte[] data, uint size, IntPtr processedSize)
        {
            baseStream.Write(data, 0, (int)size);
            if (processedSize != IntPtr.Zero)
                Marshal.WriteInt32(processedSize, (int)size);
            return 0;
        }

        public void Dispose()
        {
            baseStream.Dispose();
        }
    }
}
