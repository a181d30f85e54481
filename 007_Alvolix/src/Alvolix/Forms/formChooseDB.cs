using System.Windows.Forms;

namespace Alvolix.Forms
{
    /// <summary>
    /// The database-choice window that MainForm's ShowDBFormHandler delegate takes. Nothing in the
    /// program opens it.
    /// </summary>
    public class formChooseDB : Form
    {
    }
}
