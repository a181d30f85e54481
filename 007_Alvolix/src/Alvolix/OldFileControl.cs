using System;
using System.Windows.Forms;

namespace Alvolix
{
    public class OldFileControl
    {
        public string FullFileName;
        public string FileName;
        public Version FileVersion;
        public bool DoDelete;

        public OldFileControl(string originalFilename)
        {
            // fills all the attributes based on the completed originalfilename
            // make sure originalFilename has all required pieces. We need at least a.b.c.d.notdownloaded
            var originalFilenameParts = originalFilename.Split('.');
            if (originalFilenameParts.Length < 5)
            {
                // cannot be our file
                FullFileName = "";
                FileName = "";
                FileVersion = new Version("0.0.0.0");
                return;
            }
            // so it is our file
            FullFileName = originalFilename;
            //build filename
            string wFilename = "";
            string add = "";
            int i;
            // Everything before the last five dot-separated parts is the name, rejoined with dots.
            // For "prices.eu.1.2.3.4.notdownloaded" that gives "prices.eu".
            for (i = 0; i < originalFilenameParts.Length - 5; i++)
            {
                wFilename = wFilename + add + originalFilenameParts[i];
                add = ".";
            }
            FileName = wFilename;
            int wLen = originalFilenameParts.Length;
            //build version
            try
            {
                // The four parts before the last one form the version, so "prices.1.2.3.4.x" gives
                // 1.2.3.4. If any part is not a number, FileVersion stays null here, unlike the
                // too-short case.
                FileVersion = new Version(originalFilenameParts[wLen - 5] + "." + originalFilenameParts[wLen - 4] + "." + originalFilenameParts[wLen - 3] + "." + originalFilenameParts[wLen - 2]);
            }
            catch
            {
                // leave version unset
            }
        }
    }
}
