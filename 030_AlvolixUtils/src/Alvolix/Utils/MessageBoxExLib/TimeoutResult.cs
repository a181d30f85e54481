namespace Alvolix.Utils.MessageBoxExLib
{
    /// <summary>What a NorMsgBoxEx answers when its timeout runs out.</summary>
    public enum TimeoutResult
    {
        /// <summary>The result of the default (first) button.</summary>
        Default = 0,
        /// <summary>DialogResult.OK.</summary>
        OK = 1,
    }
}
