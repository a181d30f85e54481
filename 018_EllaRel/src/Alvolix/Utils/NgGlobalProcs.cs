/*
 * Defines an exception whose Message is always a fixed text saying that an IniFileReader instance
 * was not initialized.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace Alvolix.Utils
{
    #region Ini Exception
    internal class IniFileReaderNotInitializedException : ApplicationException
    {
        public override string Message
        {
            get { return "The IniFileReader instance has not been properly initialized."; }
        }
    }
    #endregion
}
