/*
 * Collects text as one byte per character in a growable byte array and returns the used part as a
 * byte copy or a string. Length counts the bytes in use. Append grows the buffer before writing,
 * and growth copies only those Length bytes across.
 */
using System.Linq;

namespace EllaRel.DataAccess.WebAPI
{
    public sealed class FastASCIIStringBuilder
    {
        private byte[] chars;
        public int Length { get; private set; }

        public FastASCIIStringBuilder(int capacity)
        {
            chars = new byte[capacity];
        }

        public FastASCIIStringBuilder()
        {
            chars = new byte[16];
        }

        void GrowBy(int length)
        {
            var n = chars;
            chars = new byte[length];
            System.Array.Copy(n, 0, chars, 0, Length);
        }

        public void RemoveFinalChar()
        {
            --Length;
        }

        public void Append(string str)
        {
            // Growth happens once the total reaches capacity. For example, 16 bytes with Length 10
            // and 8 new characters gives 18 >= 16, so the buffer becomes 72 bytes.
            if (str.Length + Length >= chars.Length)
            {
                GrowBy((str.Length + Length) * 4);
            }
            else if (Length == chars.Length)
            {
                GrowBy(chars.Length * 2);
            }

            for (int i = 0; i < str.Length; ++i)
            {
                chars[Length++] = (byte)str[i];
            }
        }

        public byte[] ToByteArray()
        {
            System.ArraySegment<byte> a = new System.ArraySegment<byte>(chars, 0, Length);
            return a.ToArray();
        }

        public override unsafe string ToString()
        {
            fixed (byte * repr = chars)
            {
                return new string((sbyte*)repr, 0, Length);
            }
        }
    }
}
