namespace NduThirdPartyOpenQuant2014.UserForms
{
    /// <summary>
    /// Settings panel for OpenQuant2014 (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyOpenQuant2014 : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyOpenQuant2014()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.OpenQuant2014), "OpenQuant2014", null, null, () => Distribution.OpenQuant2014Tools.FindInstallations(), Distribution.OpenQuant2014Tools.DoPluginSetup)
        {
        }
    }
}
