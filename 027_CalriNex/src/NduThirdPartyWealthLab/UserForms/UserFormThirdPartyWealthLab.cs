namespace NduThirdPartyWealthLab.UserForms
{
    /// <summary>
    /// Settings panel for WealthLab (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyWealthLab : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyWealthLab()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.WealthLab), "Wealth-Lab", new[] { "WealthLabDev.exe", "WealthLabPro.exe", "WealthLab7.exe", "WealthLab8.exe" }, null, () => Distribution.WealthLabTools.FindInstallations(), Distribution.WealthLabTools.DoPluginSetup)
        {
        }
    }
}
