/*
 * Empty placeholder class with only a parameterless constructor.
 */
using System.Windows.Forms;

namespace NDU_ThirdParty_R
{
	public class RPluginPlaceholder
	{
		public RPluginPlaceholder()
		{
		}
	}
}
