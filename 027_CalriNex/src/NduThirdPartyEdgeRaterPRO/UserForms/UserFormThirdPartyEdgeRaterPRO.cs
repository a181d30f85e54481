namespace NduThirdPartyEdgeRaterPRO.UserForms
{
    /// <summary>
    /// Settings panel for EdgeRaterPRO (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyEdgeRaterPRO : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyEdgeRaterPRO()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.EdgeRaterPRO), "edgeraterpro", null, null, null, null)
        {
        }
    }
}
