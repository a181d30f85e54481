using System;
using System.IO;

namespace Alvolix.General
{
    /// <summary>Decompression of the downloaded databases and upgrade files.</summary>
    public static class Compress
    {
        /// <summary>
        /// Decodes an LZMA-alone stream (5 property bytes, the 8-byte little-endian unpacked size,
        /// then the packed data) from the input's current position into the output. The callback,
        /// when given, gets the progress in percent.
        /// </summary>
        public static void LzmaDecode(Stream inStream, Stream outStream, SevenZipPbCallbackHandler progress)
        {
            byte[] properties = new byte[5];
            if (inStream.Read(properties, 0, 5) != 5)
                throw new EndOfStreamException("The LZMA header is incomplete.");
            long outSize = 0;
            for (int i = 0; i < 8; i++)
            {
                int b = inStream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException("The LZMA header is incomplete.");
                outSize |= (long)(byte)b << (8 * i);
            }
            var decoder = new SevenZip.Compression.LZMA.Decoder();
            decoder.SetDecoderProperties(properties);
            decoder.Code(inStream, outStream, inStream.Length - inStream.Position, outSize,
                progress == null ? null : new ProgressReporter(progress));
        }

        private class ProgressReporter : SevenZip.ICodeProgress
        {
            private readonly SevenZipPbCallbackHandler handler;

            public ProgressReporter(SevenZipPbCallbackHandler handler)
            {
                this.handler = handler;
            }

            public void SetProgress(long inPercent, long outPercent)
            {
                handler(inPercent, outPercent);
            }
        }
    }
}
