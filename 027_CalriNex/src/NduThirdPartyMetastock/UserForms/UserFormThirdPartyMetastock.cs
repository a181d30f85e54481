namespace NduThirdPartyMetastock.UserForms
{
    /// <summary>
    /// Settings panel for Metastock (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyMetastock : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyMetastock()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.Metastock), "metastock", null, null, () => Distribution.MetastockTools.CheckRegistryForMetaStock(), null)
        {
        }
    }
}
