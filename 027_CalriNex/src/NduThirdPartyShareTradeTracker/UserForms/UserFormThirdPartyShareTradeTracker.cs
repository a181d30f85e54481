namespace NduThirdPartyShareTradeTracker.UserForms
{
    /// <summary>
    /// Settings panel for ShareTradeTracker (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyShareTradeTracker : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyShareTradeTracker()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.ShareTradeTracker), "sharetradetracker", null, null, null, null)
        {
        }
    }
}
