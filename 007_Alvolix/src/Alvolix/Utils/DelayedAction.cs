/*
 * Both methods have empty bodies, so calling them does nothing and returns at once.
 */
using Alvolix.Properties;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace Alvolix.Utils
{
    public static class DelayedAction
    {
        public static void AddAction(string value, NDUActionType actiontype)
        {
        }

        public static void ListOfActions()
        {
        }
    }
}
