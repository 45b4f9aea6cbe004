/*
 * A form with a Connection ID text box and a Log Client button.
 */
using System.Windows.Forms;

namespace RENBEMEX.MIS.UI
{
    public partial class FormLogClientData : Form
    {
        public FormLogClientData()
        {
            InitializeComponent();
        }
    }
}
