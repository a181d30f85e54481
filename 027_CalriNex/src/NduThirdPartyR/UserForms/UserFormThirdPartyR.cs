namespace NduThirdPartyR.UserForms
{
    /// <summary>
    /// Settings panel for R (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyR : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyR()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.R), "R", new[] { "R.exe" }, "Plugins\\EllaRel-R.dll", () => Distribution.RTools.FindInstallations(), Distribution.RTools.DoPluginSetup)
        {
        }
    }
}
