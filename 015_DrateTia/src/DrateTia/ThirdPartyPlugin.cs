/*
 * Declares an empty plugin class with only a parameterless constructor.
 */
namespace DrateTia
{
    public class ThirdPartyPlugin
    {
        public ThirdPartyPlugin()
        {
        }
    }
}
