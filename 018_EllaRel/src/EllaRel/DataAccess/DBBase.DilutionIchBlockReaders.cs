using System;
using System.IO;
using System.Linq;

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// Reads one dilution block and keeps its valid records (addDilutionValidRange).
        /// </summary>
        private void readDilutionBlockUnsafe(RecBlockIndex br, ref ListDilution baseDilutionList, ref FileStream cobraDilFs)
        {
            byte[] buffer = readBlock(cobraDilFs, br.BlockNr, globs.DilutionBlockSize, globs.DilutionRexPerBlock * globs.DilutionRecSize);
            addDilutionValidRange(ref baseDilutionList, GetMyDilutionStruct(ref buffer, globs.DilutionRexPerBlock, globs.DilutionRecSize).ToList<RecDilution>());
        }

        /// <summary>
        /// Reads one index-membership block and keeps its valid records (addICHValidRange).
        /// </summary>
        private void readICHBlockUnsafe(RecBlockIndex br, ref ListICH baseICHList, ref FileStream cobraICHFs)
        {
            byte[] buffer = readBlock(cobraICHFs, br.BlockNr, globs.ICHBlockSize, globs.ICHRexPerBlock * globs.ICHRecSize);
            addICHValidRange(ref baseICHList, GetMyICHStruct(ref buffer, globs.ICHRexPerBlock, globs.ICHRecSize).ToList<RecICH>());
        }

        /// <summary>
        /// True when the dilution block br holds dilutionid; offset then is its byte offset in the
        /// block and block is br.
        /// </summary>
        private bool FindOffsetForDilutionidInDilutionBlockUnsafe(RecBlockIndex br, ref int offset, int dilutionid, ref RecBlockIndex block)
        {
            byte[] buffer;
            using (FileStream fs = new FileStream(cobraDilutionsDBPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                buffer = readBlock(fs, br.BlockNr, globs.DilutionBlockSize, globs.DilutionRexPerBlock * globs.DilutionRecSize);
            if (!FindDilutionIdBlockOffset(ref buffer, globs.DilutionRexPerBlock, globs.DilutionRecSize, dilutionid, ref offset))
                return false;
            block = br;
            return true;
        }

        /// <summary>
        /// Same search as FindOffsetForDilutionidInDilutionBlockUnsafe, in an index-membership block.
        /// </summary>
        private bool FindOffsetForIchidInICHBlockUnsafe(RecBlockIndex br, ref int offset, int ichid, ref RecBlockIndex block)
        {
            byte[] buffer;
            using (FileStream fs = new FileStream(cobraICHDBPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                buffer = readBlock(fs, br.BlockNr, globs.ICHBlockSize, globs.ICHRexPerBlock * globs.ICHRecSize);
            if (!FindIchIdBlockOffset(ref buffer, globs.ICHRexPerBlock, globs.ICHRecSize, ichid, ref offset))
                return false;
            block = br;
            return true;
        }

        static byte[] readBlock(FileStream fs, int blockNr, int blockSize, int length)
        {
            byte[] buffer = new byte[length];
            fs.Seek((Int64)blockNr * (Int64)blockSize, SeekOrigin.Begin);
            fs.Read(buffer, 0, length);
            return buffer;
        }
    }
}
