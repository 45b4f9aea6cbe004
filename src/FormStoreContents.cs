/*
 * Provides a browser over an InternalStore. The left list shows each store; clicking or activating
 * one lists that store's item keys on the right, and double-clicking an item shows its raw bytes
 * as hex. Each list entry keeps its Store or StoreItem in Tag, which the handlers cast back. A
 * second path fills a DataTable, bound to a hidden DataGrid, with typed columns chosen by store
 * kind. Closing only hides the form, so the same instance and its store list can be shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RENBEMEX.ODIN.MISServer.Left.Storage;
using System.Data;

namespace RENBEMEX.MIS.UI
{
    /// <summary>
    /// Summary description for FormStoreContents.
    /// </summary>
    public class FormStoreContents : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ColumnHeader colHeader;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ListView listViewStores;
        private System.Windows.Forms.DataGrid dataGridStoreItems;
        private System.Windows.Forms.ListView listViewStoreContents;
        private System.Windows.Forms.ColumnHeader colHead;
        /// <summary>
        /// Bound to dataGridStoreItems in the constructor; ListStoreContents(Store, DataGrid)
        /// rebuilds its schema and rows in place, so the binding stays valid.
        /// </summary>
        private DataTable m_DataStoreItemContents = new DataTable();
        private InternalStore m_Store;

        public FormStoreContents(InternalStore store)
        {
            InitializeComponent();
            // The table is bound before any store is listed, so later fills appear in the grid
            // without rebinding.
            dataGridStoreItems.DataSource = m_DataStoreItemContents;
            this.m_Store = store;
            ListStores(m_Store);
        }

        public void ListStores(InternalStore internalStore)
        {
            ListView view = this.listViewStores;

            // Appends without clearing, so calling this again lists each store a second time.
            Store[] stores = internalStore.GetStores();
            foreach (Store st in stores)
            {
                string storeName = st.Name;
                ListViewItem item = view.Items.Add(new ListViewItem(storeName));
                item.Tag = st;
            }
        }
        public void ListStoreContents(Store store)
        {
            ListView view = this.listViewStoreContents;
            // Cleared first so that switching stores shows only the selected store's items; a null
            // array or null entries from GetAllData are skipped.
            view.Items.Clear();
            StoreItem[] storeItems = store.GetAllData();
            if (storeItems != null)
            {
                foreach (StoreItem si in storeItems)
                {
                    if (si != null)
                    {
                        ListViewItem item = view.Items.Add(
                        new ListViewItem(
                        si.Key.ToString()));

                        item.Tag = si;
                    }
                }
            }
        }

        public void ListStoreContents(Store store, DataGrid grid)
        {
            // Rows and columns are both removed because each store kind uses a different schema;
            // for example, a ScripStore after a NewsStore replaces TimeStamp with Token.
            m_DataStoreItemContents.Clear();
            m_DataStoreItemContents.Columns.Clear();
            m_DataStoreItemContents.Rows.Clear();
                            
            if (store is ScripStore)
            {
                m_DataStoreItemContents.Columns.Add("Token", typeof(int));
                m_DataStoreItemContents.Columns.Add("SegmentId", typeof(int));
                // Expects a non-null array whose entries are all ScripStoreItem; an entry of any
                // other type makes the cast throw InvalidCastException.
                StoreItem[] storeItems = store.GetAllData();
                foreach (StoreItem si in storeItems)
                {
                    ScripStoreItem scripItem = (ScripStoreItem)si;
                    m_DataStoreItemContents.Rows.Add(
                        new object[] {
                            scripItem.Token,
                            scripItem.MarketSegmentID
                        }
                        );
                }
            }
            else if (store is NewsStore)
            {
                m_DataStoreItemContents.Columns.Add("TimeStamp", typeof(int));
                m_DataStoreItemContents.Columns.Add("SegmentId", typeof(int));
                StoreItem[] storeItems = store.GetAllData();
                foreach (StoreItem si in storeItems)
                {
                    NewsStoreItem newsItem = (NewsStoreItem)si;
                    m_DataStoreItemContents.Rows.Add(
                        new object[] {
                            newsItem.TimeStamp,
                            newsItem.MarketSegmentID
                        }
                        );
                }
            }

            else if (store is BCastIndicesStore)
            {
                m_DataStoreItemContents.Columns.Add("TimeStamp", typeof(int));
                m_DataStoreItemContents.Columns.Add("SegmentId", typeof(int));
                StoreItem[] storeItems = store.GetAllData();
                foreach (StoreItem si in storeItems)
                {
                    BCastIndicesStoreItem bCastItem = (BCastIndicesStoreItem)si;
                    m_DataStoreItemContents.Rows.Add(
                        new object[] {
                            bCastItem.TimeStamp,
                            bCastItem.MarketSegmentID
                        }
                        );
                }
            }
            else
            {
                // Stores of any other kind fall back to one string column holding each item's
                // ToString text.
                m_DataStoreItemContents.Columns.Add("Items", typeof(string));
                StoreItem[] storeItems = store.GetAllData();
                foreach (StoreItem si in storeItems)
                {
                    m_DataStoreItemContents.Rows.Add(new object[] { si.ToString() });
                }
            }                         
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormStoreContents));
            this.listViewStores = new System.Windows.Forms.ListView();
            this.colHeader = new System.Windows.Forms.ColumnHeader();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.dataGridStoreItems = new System.Windows.Forms.DataGrid();
            this.listViewStoreContents = new System.Windows.Forms.ListView();
            this.colHead = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridStoreItems)).BeginInit();
            this.SuspendLayout();
            // 
            // listViewStores
            // 
            this.listViewStores.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                              this.colHeader});
            this.listViewStores.Dock = System.Windows.Forms.DockStyle.Left;
            this.listViewStores.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.listViewStores.FullRowSelect = true;
            this.listViewStores.Name = "listViewStores";
            this.listViewStores.Size = new System.Drawing.Size(121, 397);
            this.listViewStores.TabIndex = 0;
            this.listViewStores.View = System.Windows.Forms.View.Details;
            this.listViewStores.Click += new System.EventHandler(this.listViewStores_SelectedIndexChanged);
            this.listViewStores.ItemActivate += new System.EventHandler(this.listViewStores_SelectedIndexChanged);
            // 
            // colHeader
            // 
            this.colHeader.Text = "Stores";
            this.colHeader.Width = 107;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(121, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 397);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // dataGridStoreItems
            // 
            this.dataGridStoreItems.BackgroundColor = System.Drawing.Color.White;
            this.dataGridStoreItems.CaptionVisible = false;
            this.dataGridStoreItems.DataMember = "";
            this.dataGridStoreItems.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.dataGridStoreItems.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridStoreItems.Location = new System.Drawing.Point(168, 184);
            this.dataGridStoreItems.Name = "dataGridStoreItems";
            this.dataGridStoreItems.ReadOnly = true;
            this.dataGridStoreItems.RowHeadersVisible = false;
            this.dataGridStoreItems.Size = new System.Drawing.Size(56, 40);
            this.dataGridStoreItems.TabIndex = 3;
            this.dataGridStoreItems.Visible = false;
            this.dataGridStoreItems.DoubleClick += new System.EventHandler(this.dataGridStoreItems_DoubleClick);
            this.dataGridStoreItems.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridStoreItems_Navigate);
            // 
            // listViewStoreContents
            // 
            this.listViewStoreContents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                    this.colHead});
            this.listViewStoreContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewStoreContents.Location = new System.Drawing.Point(124, 0);
            this.listViewStoreContents.Name = "listViewStoreContents";
            this.listViewStoreContents.Size = new System.Drawing.Size(380, 397);
            this.listViewStoreContents.TabIndex = 4;
            this.listViewStoreContents.View = System.Windows.Forms.View.Details;
            this.listViewStoreContents.DoubleClick += new System.EventHandler(this.listViewStoreContents_DoubleClick);
            // 
            // colHead
            // 
            this.colHead.Text = "Store Items";
            this.colHead.Width = 301;
            // 
            // FormStoreContents
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(504, 397);
            this.Controls.Add(this.listViewStoreContents);
            this.Controls.Add(this.dataGridStoreItems);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.listViewStores);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormStoreContents";
            this.Text = "Store Contents";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormStoreContents_Closing);
            this.Load += new System.EventHandler(this.FormStoreContents_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridStoreItems)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void listViewStoreContents_DoubleClick(object sender, System.EventArgs e)
        {
            ListView view = (ListView)sender;
            if (view.SelectedItems.Count > 0)
            {
                ListViewItem item = view.SelectedItems[0];
                if (item != null)
                {
                    // Tag holds the StoreItem set in ListStoreContents(Store).
                    StoreItem st = (StoreItem)item.Tag;
                    ShowStoreItemContents(st);
                }
            }
        }

        private void ShowStoreItemContents(StoreItem storeItem)
        {
            
            Byte[] bMsg = storeItem.GetData();
            if (bMsg != null)
            {
                // BitConverter.ToString writes the bytes as dash-separated hex pairs, so bytes
                // 0x01 and 0xAB appear as 01-AB; a null array shows nothing.
                MessageBox.Show(BitConverter.ToString(bMsg), "StoreItem Contents[Hex]");
            }
        }

        /// <summary>
        /// Wired to both Click and ItemActivate on the store list, not to a selection-change event.
        /// </summary>
        private void listViewStores_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The sender is always the store list view, the only control wired to this handler.
            ListView view = (ListView)sender;
            if (view.SelectedItems.Count > 0)
            {
                ListViewItem item = view.SelectedItems[0];
                if (item != null)
                {
                    Store st = (Store)item.Tag;
                    // Rebuilt from Name each time, so repeated clicks do not stack suffixes; a
                    // store named News holding 12 items reads News[12], and the count refreshes on
                    // every click.
                    String name = st.Name +"[" + st.Count.ToString() + "]";
                    item.Text = name;
                    
                    //listViewStoreContents Window USAGE
                    ListStoreContents(st);
                }
            }
        }

        private void FormStoreContents_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding the form instead keeps this instance and its listed
            // stores alive, so it can be shown again.
            e.Cancel = true;
            this.Hide();
        }

        private void FormStoreContents_Load(object sender, System.EventArgs e)
        {
            
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            
        }

        private void dataGridStoreItems_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
        {
        }

        private void dataGridStoreItems_DoubleClick(object sender, System.EventArgs e)
        {
        }
    }
}
