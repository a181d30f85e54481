namespace NduThirdPartyTuringTrader.UserForms
{
    /// <summary>
    /// Settings panel for TuringTrader (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyTuringTrader : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyTuringTrader()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.TuringTrader), "turningtrader", null, null, null, null)
        {
        }
    }
}
