namespace Alvolix
{
    /// <summary>
    /// How the program names itself and whom it sends users to (G.Cfg.Agent).
    /// </summary>
    public class AgentInfo
    {
        public string nduProductName = "Alvolix Data Updater";
        public string SupportContact = "support@ellarel.example";

        /// <summary>
        /// The product name for a label, where a single '&amp;' would mark a mnemonic.
        /// </summary>
        public string NDUEscapedProductName
        {
            get { return nduProductName.Replace("&", "&&"); }
        }
    }
}
