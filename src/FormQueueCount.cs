using System.Windows.Forms;

namespace RENBEMEX.MIS.UI
{
    public partial class FormQueueCount : Form
    {
        /// <summary>
        /// Shows four counts passed in by the caller; nothing is refreshed after construction, so
        /// the figures are a snapshot taken when the form opens.
        /// </summary>
        public FormQueueCount(int TotalConncetion, int SSLConnection, int SSLPendingConnection, int NonSSLPendingCount)
        {
            InitializeComponent();
            lblUdpcount.Text = TotalConncetion.ToString();
            lblReservedCount.Text = SSLConnection.ToString();
            lblSSLPendingCnt.Text = SSLPendingConnection.ToString();
            lblNormalConnCnt.Text = NonSSLPendingCount.ToString();
        }
    }
}
