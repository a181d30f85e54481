/*
 * Pairs a file name with a version string, kept in public fields the constructor assigns without
 * checks.
 */
using System;
using System.Security.Cryptography;

namespace Alvolix
{
    public class Pairs
    {
        public String Filename;
        public String VerNum;

        public Pairs(String fn, String ver)
        {
            Filename = fn;
            VerNum = ver;
        }        
    }
}
