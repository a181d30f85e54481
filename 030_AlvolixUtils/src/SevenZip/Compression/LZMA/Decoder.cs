using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    /// <summary>
    /// LZMA decoder with the interface the updater's start-up code calls; the decoding itself is
    /// SharpCompress's LzmaStream.
    /// </summary>
    public class Decoder
    {
        private byte[] properties;

        /// <summary>The 5 property bytes from the head of an LZMA-alone stream.</summary>
        public void SetDecoderProperties(byte[] properties)
        {
            if (properties == null || properties.Length < 5)
                throw new ArgumentException("LZMA properties must be 5 bytes.", nameof(properties));
            this.properties = properties;
        }

        /// <summary>
        /// Decodes inSize packed bytes from the input into outSize bytes of output (outSize -1:
        /// up to the end marker), telling the progress in percent after each block.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            if (properties == null)
                throw new InvalidOperationException("SetDecoderProperties must be called first.");
            long inStart = inStream.Position;
            var lzma = new LzmaStream(properties, inStream, inSize, outSize);
            byte[] buffer = new byte[65536];
            long written = 0;
            int read;
            while ((read = lzma.Read(buffer, 0, buffer.Length)) > 0)
            {
                outStream.Write(buffer, 0, read);
                written += read;
                if (progress != null)
                {
                    long inPercent = inSize > 0 ? (inStream.Position - inStart) * 100 / inSize : 0;
                    long outPercent = outSize > 0 ? written * 100 / outSize : 0;
                    progress.SetProgress(Math.Min(inPercent, 100), Math.Min(outPercent, 100));
                }
            }
            if (outSize >= 0 && written != outSize)
                throw new EndOfStreamException("The LZMA data ended after " + written + " of " + outSize + " bytes.");
            outStream.Flush();
        }
    }
}
