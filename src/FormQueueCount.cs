/*
 * Shows four connection counts given to its constructor as label text. The values are fixed when
 * the form is built and are not refreshed afterwards.
 */
using System.Windows.Forms;

namespace RENBEMEX.MIS.UI
{
    public partial class FormQueueCount : Form
    {
        public FormQueueCount(int TotalConnection, int SSLConnection, int SSLPendingConnection, int NonSSLPendingCount)
        {
            InitializeComponent();
            lblTotalConnCnt.Text = TotalConnection.ToString();
            lblSSLConnCnt.Text = SSLConnection.ToString();
            lblSSLPendingCnt.Text = SSLPendingConnection.ToString();
            lblNonSSLPendingCnt.Text = NonSSLPendingCount.ToString();
        }
    }
}
