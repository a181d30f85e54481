namespace NduThirdPartyZipline.UserForms
{
    /// <summary>
    /// Settings panel for Zipline (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyZipline : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyZipline()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.Zipline), "zipline", null, null, null, null)
        {
        }
    }
}
