namespace NduThirdPartyAmibroker.UserForms
{
    /// <summary>
    /// Settings panel for AmiBroker (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyAmiBroker : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyAmiBroker()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.AmiBroker), "amibroker", null, null, null, null)
        {
        }
    }
}
