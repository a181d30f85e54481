/*
 * Declares an empty public class with no members or behavior.
 */
using System.Security.AccessControl;
using Microsoft.Win32;

namespace NDU_ThirdParty_CandleScanner
{
    public class CandleScannerPluginPlaceholder
    {
    }
}
