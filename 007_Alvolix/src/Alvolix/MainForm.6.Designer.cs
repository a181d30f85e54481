namespace Alvolix
{
    partial class MainForm
    {
    }
}
