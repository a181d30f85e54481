namespace NduThirdPartyQuantumX.UserForms
{
    /// <summary>
    /// Settings panel for QuantumX (the shared panel of CalriNex.UserForms).
    /// </summary>
    public class UserFormThirdPartyQuantumX : CalriNex.UserForms.UserFormThirdPartyGeneric
    {
        public UserFormThirdPartyQuantumX()
            : base(CalriNex.NDUThirdPartyControl.ThirdPartyNameByType(CalriNex.ThirdPartySources.QuantumX), "quantumx", null, null, null, null)
        {
        }
    }
}
