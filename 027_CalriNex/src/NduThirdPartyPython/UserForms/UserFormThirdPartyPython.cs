namespace NduThirdPartyPython.UserForms
{
    /// <summary>
    /// Settings panel for Python (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyPython : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyPython()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.Python), "python", new[] { "Python.exe" }, "Plugins\\EllaRel-Python.dll", () => Distribution.PythonTools.FindInstallations(), Distribution.PythonTools.DoPluginSetup)
        {
        }
    }
}
