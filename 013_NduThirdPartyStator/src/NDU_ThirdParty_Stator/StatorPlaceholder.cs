/*
 * Declares an empty class in the NDU_ThirdParty_Stator namespace, with no members.
 */
namespace NDU_ThirdParty_Stator
{
    public class StatorPlaceholder
    {
    }
}
