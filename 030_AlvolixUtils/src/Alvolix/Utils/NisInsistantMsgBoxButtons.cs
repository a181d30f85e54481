namespace Alvolix.Utils
{
    public enum NisInsistantMsgBoxButtons
    {
        OkCancel,
    }
}
