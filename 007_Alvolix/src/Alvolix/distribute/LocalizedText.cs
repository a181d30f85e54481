namespace Alvolix.distribute
{
    /// <summary>Texts shown to the user that more than one part uses.</summary>
    public static class LocalizedText
    {
        public const string GeneralErrorLogHandling = "An error occurred while handling the error logs.";
        public const string PlzAdviseSupport = "Please advise support if this problem persists.";
    }
}
