namespace Alvolix.Utils
{
    public enum NisInsistantMsgBoxStyle
    {
        NoIcon,
    }
}
