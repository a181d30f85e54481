namespace NduThirdPartyRealTest.UserForms
{
    /// <summary>
    /// Settings panel for RealTest (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyRealTest : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyRealTest()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.RealTest), "realtest", null, null, null, null)
        {
        }
    }
}
