namespace NduThirdPartyMatlab.UserForms
{
    /// <summary>
    /// Settings panel for Matlab (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyMatlab : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyMatlab()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.Matlab), "Matlab", null, null, null, null)
        {
        }
    }
}
