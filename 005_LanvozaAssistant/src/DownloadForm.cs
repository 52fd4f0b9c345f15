// PLACEHOLDER: constructor only, so that MainForm compiles; the dialog is being written.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanvoza.Assistant
{
    public class DownloadForm : Form
    {
        public DownloadForm(string shopName)
        {
        }
    }
}
