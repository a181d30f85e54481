/*
 * Exception whose Message always reports that an IniFileReader instance was not properly
 * initialized, whatever it was created with.
 */
using System;

namespace Alvolix.Utils
{
	public class IniFileReaderNotInitializedException : ApplicationException
	{
		public override string Message
		{
			get
			{
				return ("The IniFileReader instance has not been properly initialized.");
			}
		}
	}
}
