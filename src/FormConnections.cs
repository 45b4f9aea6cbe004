/*
 * Shows the subscribers held by a TCP feed handler in a table, one row per live subscriber with
 * its address, queue and traffic counters, and puts the totals in the window title. ListAll
 * rebuilds the whole table. ListFilter keeps only DealerIds that begin with the typed text, and
 * falls back to ListAll when the box is blank. Function keys on the list open detail forms for the
 * selected subscriber or for the handlers. Ctrl+C copies the table, and a header click sorts
 * through ListViewItemComparer. Closing only hides the form, so the same instance and its two
 * handlers are reused.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Text;

using RENBEMEX.Common;
using RENBEMEX.MIS.Distributor;

using RENBEMEX.MIS.Distributor.FeedHandler;

namespace RENBEMEX.MIS.UI
{
	public partial class FormConnections : System.Windows.Forms.Form
	{
		/// <summary>
		/// Either handler may be null. They are stored before ListAll runs because ListAll reads
		/// m_tcpFeedHandler. With a null TCP handler the list stays empty and the title keeps its
		/// designer text.
		/// </summary>
		public FormConnections(TCPFeedHandler tcpFeedHandler, UDPFeedHandler udpFeedHandler)
		{
			InitializeComponent();

			m_tcpFeedHandler = tcpFeedHandler;
            m_Broadcaster = udpFeedHandler;

			ListAll();
		}

        #region listall
        /// <summary>
        /// Clear removes the columns as well as the items, so all fifteen headers are added again
        /// before any row. The SubscriberId written as each row's first cell is what the F7 and F9
        /// handlers parse back into an id.
        /// </summary>
        void ListAll()
        {
            if (m_tcpFeedHandler == null)
                return;

            // The array is a snapshot, and its entries can be null or already disposed; the loop
            // below skips those.
            SubscriberQueue[] arrayLst = m_tcpFeedHandler.GetSubscriberList();

            int colCnt = 12;

            listViewSubscriber.Clear();

            ColumnHeader header;

            header = new ColumnHeader();
            header.Text = "SubscriberId";
            // Each width is the list's current width divided by colCnt with integer division; for
            // example, a 569-pixel list gives 569 / 12 = 47 pixels per column.
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "DealerId";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "IsSecure";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RemoteAddress";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RemotePort";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "UDPAlive";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "Scrips Subscribed";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RecordCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "QueueCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RequestCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "PacketsRecv";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "PacketsDequeuedtoSend";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "BytesRecv";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "BytesSent";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "BlockCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            // SubscriberCnt counts rows added to the list; UDPAliveCnt counts listed subscribers
            // whose UDPAlive flag is true.
            int SubscriberCnt = 0, UDPAliveCnt = 0;

            ListViewItem item;
            SubscriberQueue subInfo;

            // An exception from any subscriber's properties ends the loop and is published. Rows
            // added before it stay listed, and the title below still counts them.
            try
            {

                for (int i = 0; i < arrayLst.Length; i++)
                {
                    subInfo = arrayLst[i];

                    // A row is shown only for a non-null, not-disposed subscriber whose DealerId
                    // holds some non-whitespace text; other entries are neither shown nor counted.
                    if (subInfo != null && subInfo.isDisposed == false && subInfo.DealerId != null && subInfo.DealerId.Trim() != "")
                    {
                        item = new ListViewItem();

                        // The row text is SubItems[0], so the cells added below start at index 1
                        // and follow the header order one for one.
                        item.Text = subInfo.SubscriberId.ToString();

                        item.SubItems.Add(subInfo.DealerId);
                        item.SubItems.Add(subInfo.DeliveryClient.IsSecure.ToString());
                        item.SubItems.Add(subInfo.RemoteAddress.ToString());
                        item.SubItems.Add(subInfo.RemotePort.ToString());
                        item.SubItems.Add(subInfo.UDPAlive.ToString());
                        // This column holds only how many subscriptions the subscriber has; F7
                        // opens the list itself.
                        item.SubItems.Add(subInfo.SubscriptionList.Count.ToString());
                        if (subInfo.UDPAlive)
                            UDPAliveCnt++;

                        item.SubItems.Add(subInfo.RecordCount.ToString());
                        // Count() fills the QueueCount column, while RequestQueue.Count below
                        // fills RequestCount.
                        item.SubItems.Add(subInfo.Count().ToString());

                        item.SubItems.Add(subInfo.RequestQueue.Count.ToString());
                       
                        item.SubItems.Add(subInfo.PacketsRecv.ToString());
                        item.SubItems.Add(subInfo.PacketsDequeued.ToString());

                        // Without ClientStatistics the row stops at twelve cells and the last
                        // three columns stay blank. The sorter and the Ctrl+C copy both treat
                        // missing cells as empty text.
                        if (subInfo.ClientStatistics != null)
                        {
                            item.SubItems.Add(subInfo.ClientStatistics.TotalByteRecv.ToString());
                            item.SubItems.Add(subInfo.ClientStatistics.TotalByteSend.ToString());
                            item.SubItems.Add(subInfo.ClientStatistics.BlockCount.ToString());
                        }

                        listViewSubscriber.Items.Add(item);

                        SubscriberCnt++;


                    }
                } 
            }
            catch (Exception ex)
            {
                ExceptionMgr.Publish(ex);
            }
             
            // Every listed subscriber not flagged UDPAlive counts as TCP; for example, 10 rows
            // with 3 UDPAlive give 7 TCP subscribers.
            int TCPSubCnt = SubscriberCnt - UDPAliveCnt;
            this.Text = "Connections [Subscribers : " + SubscriberCnt.ToString() + "] [UDPAlive Subscriber : " +
                UDPAliveCnt.ToString() + "] [TCP Subscribers : " + TCPSubCnt.ToString() + "]";
        }
        #endregion listall

        #region Filter list 
        /// <summary>
        /// Its table has fourteen columns, without IsSecure. As a result, a sort column index
        /// points at a different column here than in ListAll.
        /// </summary>
        void ListFilter()
        {
            if (m_tcpFeedHandler == null)
                return;
            string DealerId = txtDealerID.Text.Trim();

            
            // A blank box means no filter, so the full list is shown instead.
            if (DealerId.Length == 0)
            {
                ListAll();
                return;
            }

            int colCnt = 12;
            // Clearing happens before the subscriber list is read. The early returns below
            // therefore leave the headers with no rows, and the title keeps the previous counts.
            listViewSubscriber.Clear();

            ColumnHeader header;

            header = new ColumnHeader();
            header.Text = "SubscriberId";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "DealerId";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RemoteAddress";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RemotePort";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "UDPAlive";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "Scrips Subscribed";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RecordCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "QueueCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "RequestCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "PacketsRecv";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "PacketsDequeuedtoSend";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "BytesRecv";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "BytesSent";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "BlockCount";
            header.Width = listViewSubscriber.Width / colCnt;
            listViewSubscriber.Columns.Add(header);

            int SubscriberCnt = 0, UDPAliveCnt = 0;

            ListViewItem item;
            SubscriberQueue subInfo;

            SubscriberQueue[] arrayLst = m_tcpFeedHandler.GetSubscriberList();
            if (arrayLst.Length == 0)
                return;
            try
            {
                // StartsWith with one string argument compares case-sensitively under the current
                // culture, so AB matches AB12 but not ab12 or XAB1. The query is lazy and runs
                // once for Count and again for the foreach.
                var filterDealerId = arrayLst.Where(t => t.DealerId != null && !string.IsNullOrEmpty(t.DealerId) && t.DealerId.StartsWith(DealerId));

                if (filterDealerId.Count() == 0)
                    return;
                foreach (var result in filterDealerId)
                {
                    subInfo = result;

                    // The same row rules as in ListAll apply, so a disposed subscriber is dropped
                    // even when its DealerId matches.
                    if (subInfo != null && subInfo.isDisposed == false && subInfo.DealerId != null && subInfo.DealerId.Trim() != "")
                    {
                        item = new ListViewItem();

                        item.Text = subInfo.SubscriberId.ToString();

                        item.SubItems.Add(subInfo.DealerId);
                        item.SubItems.Add(subInfo.RemoteAddress.ToString());
                        item.SubItems.Add(subInfo.RemotePort.ToString());
                        item.SubItems.Add(subInfo.UDPAlive.ToString());
                        item.SubItems.Add(subInfo.SubscriptionList.Count.ToString());
                        if (subInfo.UDPAlive)
                            UDPAliveCnt++;

                        item.SubItems.Add(subInfo.RecordCount.ToString());
                        item.SubItems.Add(subInfo.Count().ToString());

                        item.SubItems.Add(subInfo.RequestQueue.Count.ToString());
                        item.SubItems.Add(subInfo.PacketsRecv.ToString());
                        item.SubItems.Add(subInfo.PacketsDequeued.ToString());

                          if (subInfo.ClientStatistics != null)
                        {
                            item.SubItems.Add(subInfo.ClientStatistics.TotalByteRecv.ToString());
                            item.SubItems.Add(subInfo.ClientStatistics.TotalByteSend.ToString());
                            item.SubItems.Add(subInfo.ClientStatistics.BlockCount.ToString());
                        }

                        listViewSubscriber.Items.Add(item);

                        SubscriberCnt++;


                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionMgr.Publish(ex);
            }
            // The title counts the rows listed, the subscribers that matched.
            SubscriberCnt = listViewSubscriber.Items.Count;
            int TCPSubCnt = SubscriberCnt - UDPAliveCnt;
            this.Text = "Connections [Subscribers : " + SubscriberCnt.ToString() + "] [UDPAlive Subscriber : " +
                UDPAliveCnt.ToString() + "] [TCP Subscribers : " + TCPSubCnt.ToString() + "]";
        }
        #endregion


        /// <summary>
        /// Because KeyPreview is on, the form sees F6 even while the list has focus. F6 therefore
        /// always reloads the full, unfiltered list, whatever the DealerID box holds.
        /// </summary>
        private void FormConnections_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F6)
                ListAll();
        }

        /// <summary>
        /// Cancelling the close and hiding keeps this instance, its handlers and its table alive,
        /// so it can be shown again.
        /// </summary>
        private void FormConnections_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;

            this.Hide();
        }

        private void listViewSubscriber_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void listViewSubscriber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F7 and F9 need a selected row; F8, F10 and F11 pass with none. F10 needs the TCP
            // handler and F8 the UDP one, which the constructor allows to be null.
            if (listViewSubscriber.SelectedItems.Count <= 0 && e.KeyCode != Keys.F8 && e.KeyCode != Keys.F10 && e.KeyCode != Keys.F11)
                return;

            int subId;

            if (e.KeyCode == Keys.F7)
            {
                ArrayList scripList;

                bool connectToGateway = false;

                // The first selected row's first cell is the SubscriberId text written by ListAll
                // or ListFilter, parsed back into an int. Ids of zero or less open nothing.
                subId = int.Parse(listViewSubscriber.SelectedItems[0].Text);

                if (subId > 0)
                {
                    scripList = m_tcpFeedHandler.GetSubscriptionList(subId, ref connectToGateway);

                    if (scripList != null)
                    {
                        // Each new form gets this form's MdiParent so it opens in the same parent
                        // window. If this form has none, the new form opens as a top-level window.
                        FormSubscription formSubscription = new FormSubscription(subId, scripList);
                        formSubscription.MdiParent = this.MdiParent;
                        formSubscription.Show();
                    }
                }
            }
            else if (e.KeyCode == Keys.F9)
            {
                subId = int.Parse(listViewSubscriber.SelectedItems[0].Text);

                if (subId > 0)
                {
                    // The subscriber is fetched again by id because the row holds only text. It
                    // may have been removed or disposed since the table was built, and then
                    // nothing opens.
                    SubscriberQueue objSubscriber = m_tcpFeedHandler.GetSubscriber(subId);

                    if (objSubscriber != null && objSubscriber.isDisposed == false)
                    {
                        FormSubscriberSocketInfo formSubscriberSocketInfo = new FormSubscriberSocketInfo(objSubscriber);
                        formSubscriberSocketInfo.MdiParent = this.MdiParent;
                        formSubscriberSocketInfo.Show();
                    }
                }
            }
            else if (e.KeyCode == Keys.F10 && m_tcpFeedHandler != null)
            {
                // The four values are read once, so the form shows a snapshot. FormQueueCount puts
                // the third value, SSLTelnetConnections, in its SSL pending label and the fourth
                // in its NonSSL pending label.
                FormQueueCount formqueuecount = new FormQueueCount(m_tcpFeedHandler.DeliveryServer.CurrentConnections, m_tcpFeedHandler.DeliveryServer.SSLConnection, m_tcpFeedHandler.DeliveryServer.SSLTelnetConnections, m_tcpFeedHandler.NonSSLPendingCount);
                formqueuecount.MdiParent = this.MdiParent;
                formqueuecount.Show();
            }
            else if (e.KeyCode == Keys.F8 && m_Broadcaster != null)
            {
                FormThresholdConfig formThresholdConfig = new FormThresholdConfig(m_Broadcaster);
                formThresholdConfig.MdiParent = this.MdiParent;
                formThresholdConfig.Show();
            }
            else if (e.KeyCode == Keys.F11)
            {
                // F11 needs neither a selection nor a handler.
                FormLogClientData formLogClientData = new FormLogClientData();
                formLogClientData.MdiParent = this.MdiParent;
                formLogClientData.Show();
            }
        }

        /// <summary>
        /// Character 3 is what Ctrl+C produces in KeyPress. That shortcut copies the whole table,
        /// not just the selection, as one header line followed by one line per row.
        /// </summary>
        private void FormConnections_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)03)
            {
                StringBuilder sb = new StringBuilder();
                // Every cell, including the last on a line, is followed by a tab, and each line
                // ends with a bare newline character.
                for (int i = 0; i < listViewSubscriber.Columns.Count; i++)
                {
                    sb.Append(listViewSubscriber.Columns[i].Text);
                    sb.Append("\t");
                }
                sb.Append("\n");            
                for (int i = 0; i < listViewSubscriber.Items.Count; i++)
                {
                    for (int j = 0; j < listViewSubscriber.Columns.Count; j++)
                    {
                        // A row with fewer cells than columns still gets one tab per column, so
                        // later columns stay aligned when pasted.
                        if (j < listViewSubscriber.Items[i].SubItems.Count)
                            sb.Append(listViewSubscriber.Items[i].SubItems[j].Text);
                        sb.Append("\t");
                    }
                    sb.Append("\n");
                }
                // The text is never empty, since the header line always ends with a newline.
                Clipboard.Clear();
                Clipboard.SetText(sb.ToString());
                
            }
        }

        /// <summary>
        /// A click on a new column sorts it ascending; a second click on the same column flips the
        /// order. sortColumn starts at 0 and Sorting starts at None, so a first click on column 0
        /// takes the else branch and sorts ascending.
        /// </summary>
        private void listViewSubscriber_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column != sortColumn)
            {
                // Set the sort column to the new column.
                sortColumn = e.Column;
                // Set the sort order to ascending by default.
                listViewSubscriber.Sorting = SortOrder.Ascending;
            }
            else
            {
                // Determine what the last sort order was and change it.
                if (listViewSubscriber.Sorting == SortOrder.Ascending)
                    listViewSubscriber.Sorting = SortOrder.Descending;
                else
                    listViewSubscriber.Sorting = SortOrder.Ascending;
            }
            // Call the sort method to manually sort.
            listViewSubscriber.ListViewItemSorter = new ListViewItemComparer(e.Column, listViewSubscriber.Sorting);
            // A new comparer with the current column and order is installed, and Sort reorders all
            // rows. sortColumn is only an index and is kept across ListAll and ListFilter
            // rebuilds.
            listViewSubscriber.Sort();
        }

        private void btnGet_Click(object sender, EventArgs e)
        {
            ListFilter();
        }

        
	} 


    /// <summary>
    /// Orders rows by the text of one cell, so numeric columns sort as text: 10 comes before 9, and
    /// 100 before 20.
    /// </summary>
    internal class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder order;

        public ListViewItemComparer()
        {
            col = 0;
            order = SortOrder.Ascending;
        }

        public ListViewItemComparer(int column, SortOrder order)
        {
            col = column;
                this.order = order;
        }

        public int Compare(object x, object y)
        {
            int returnVal = -1;

            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            // A row lacking that cell compares as empty text, which comes before any non-empty
            // text in ascending order.
            string textX = col < itemX.SubItems.Count ? itemX.SubItems[col].Text : string.Empty;
            string textY = col < itemY.SubItems.Count ? itemY.SubItems[col].Text : string.Empty;

            // This overload of String.Compare is case-sensitive and uses the current culture.
            returnVal = String.Compare(textX, textY);
            // Determine whether the sort order is descending.
            if (order == SortOrder.Descending)
                // Invert the value returned by String.Compare.
                returnVal *= -1;
            return returnVal;
        }
    }
}
