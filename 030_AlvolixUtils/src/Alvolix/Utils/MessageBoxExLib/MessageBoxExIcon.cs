namespace Alvolix.Utils.MessageBoxExLib
{
    /// <summary>The icon of a NorMsgBoxEx; the values are those of MessageBoxIcon.</summary>
    public enum MessageBoxExIcon
    {
        Critical = 16,
        Error = 16,
        Stop = 16,
        Question = 32,
        Exclamation = 48,
        Warning = 48,
        Asterisk = 64,
        Info = 64,
        Information = 64,
    }
}
