/*
 * Lets the user view and edit a step count per market segment, held in the shared
 * InfoDistributor.StepBroadcastIndexSettings dictionary keyed by segment id. On load the grid gets
 * one row per entry, labelled by MarketSegmentIdToString. Segments that IsNewMarketSegmentId marks
 * as new are left out unless ConstantsObj.Enable_New_Segments is set. The CellValueChanged handler
 * checks each edit to a step-count cell and writes it straight into the dictionary, and Apply
 * writes every row's current count again. Labels are turned back into keys by
 * StringToMarketSegmentId, so the two conversions must stay inverses of each other. Every write to
 * the dictionary here happens under InfoDistributor._MutexStepBroadcast.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RENBEMEX.MIS.Distributor;
using static RENBEMEX.Common.Constants;

namespace RENBEMEX.MIS.UI
{
    public class FormStepBroadcastSettings : Form
    {
        #region Constant Declaration...

        /// <summary>
        /// Column indexes; they must match the order the designer adds MarketSegmentId and
        /// StepCount to the grid.
        /// </summary>
        const int ColumnIndexMarketSegmentId   = 0;
        const int ColumnIndexStepCount         = 1;

        #endregion

        #region Controls...

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpBStepBroadcastSettings;
        private System.Windows.Forms.DataGridView dgvwStepBroadcast;
        private System.Windows.Forms.Button btnApply;
        /// <summary>
        /// The segment column is read-only, so the label each handler parses back into a dictionary
        /// key cannot be edited.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn MarketSegmentId;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepCount;

        #endregion

        #region Constructor...

        public FormStepBroadcastSettings()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// AllowUserToAddRows and AllowUserToDeleteRows are off, so the rows are exactly those
        /// InitializeDataGridView adds. EditOnEnter starts editing as soon as a cell gets focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBStepBroadcastSettings = new System.Windows.Forms.GroupBox();
            this.dgvwStepBroadcast = new System.Windows.Forms.DataGridView();
            this.MarketSegmentId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StepCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnApply = new System.Windows.Forms.Button();
            this.grpBStepBroadcastSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvwStepBroadcast)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBStepBroadcastSettings
            // 
            this.grpBStepBroadcastSettings.Controls.Add(this.dgvwStepBroadcast);
            this.grpBStepBroadcastSettings.Location = new System.Drawing.Point(12, 12);
            this.grpBStepBroadcastSettings.Name = "grpBStepBroadcastSettings";
            this.grpBStepBroadcastSettings.Size = new System.Drawing.Size(337, 202);
            this.grpBStepBroadcastSettings.TabIndex = 0;
            this.grpBStepBroadcastSettings.TabStop = false;
            this.grpBStepBroadcastSettings.Text = "Step Broadcast Settings";
            // 
            // dgvwStepBroadcast
            // 
            this.dgvwStepBroadcast.AllowUserToAddRows = false;
            this.dgvwStepBroadcast.AllowUserToDeleteRows = false;
            this.dgvwStepBroadcast.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvwStepBroadcast.ColumnHeadersHeight = 25;
            this.dgvwStepBroadcast.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.MarketSegmentId,
                this.StepCount});
            this.dgvwStepBroadcast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvwStepBroadcast.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvwStepBroadcast.Location = new System.Drawing.Point(3, 16);
            this.dgvwStepBroadcast.Name = "dgvwStepBroadcast";
            this.dgvwStepBroadcast.RowHeadersVisible = false;
            this.dgvwStepBroadcast.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvwStepBroadcast.Size = new System.Drawing.Size(331, 183);
            this.dgvwStepBroadcast.TabIndex = 0;
            this.dgvwStepBroadcast.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvwStepBroadcast_CellValueChanged);
            // 
            // MarketSegmentId
            // 
            this.MarketSegmentId.HeaderText = "Market SegmentId";
            this.MarketSegmentId.MaxInputLength = 15;
            this.MarketSegmentId.Name = "MarketSegmentId";
            this.MarketSegmentId.ReadOnly = true;
            // 
            // StepCount
            // 
            this.StepCount.HeaderText = "Step Count";
            this.StepCount.MaxInputLength = 15;
            this.StepCount.Name = "StepCount";
            // 
            // btnApply
            // 
            this.btnApply.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.Location = new System.Drawing.Point(130, 222);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(98, 31);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "A&pply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // FormStepBroadcastSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 260);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.grpBStepBroadcastSettings);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStepBroadcastSettings";
            this.Text = "Step Broadcast Settings";
            this.Load += new System.EventHandler(this.FormStepBroadcastSettings_Load);
            this.grpBStepBroadcastSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvwStepBroadcast)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handler...

        /// <summary>
        /// Copies every grid row back into the settings. Each row's label is mapped to its id, and
        /// its cell is converted with Convert.ToInt16, overwriting the dictionary's current value
        /// for that id. For example, the row "NSE EQUITY", "5" sets the NSE_EQ entry to 5.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (InfoDistributor.StepBroadcastIndexSettings.Count > 0)
            {
                lock (InfoDistributor._MutexStepBroadcast)
                {
                    foreach (DataGridViewRow dr in dgvwStepBroadcast.Rows)
                    {
                        // A label with no case in StringToMarketSegmentId, such as the empty label
                        // given to an unlisted id, maps to 0, so that row writes under key 0.
                        InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dr.Cells[ColumnIndexMarketSegmentId].Value.ToString())] = Convert.ToInt16(dr.Cells[ColumnIndexStepCount].Value);
                    }
                }
            }
        }

        private void FormStepBroadcastSettings_Load(object sender, EventArgs e)
        {
            // Load runs once per form instance, so the grid holds the settings as they were when
            // the form was first shown.
            InitializeDataGridView();
        }

        private void dgvwStepBroadcast_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row. Only step-count cells in data rows are handled, and
            // the segment column is read-only anyway.
            if (e.RowIndex > -1 && e.ColumnIndex == ColumnIndexStepCount)
            {
                // C# lock is re-entrant for the same thread, so the nested calls raised by this
                // handler's own cell writes do not block.
                lock (InfoDistributor._MutexStepBroadcast)
                {
                    ushort selectedValue = 0;
                    // ushort.TryParse rejects negatives, fractions and text; values above
                    // short.MaxValue are refused too, so the cast to short below stays positive.
                    if (ushort.TryParse(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexStepCount].Value.ToString(), out selectedValue) && selectedValue <= short.MaxValue)
                    {
                        // A segment whose stored count is above zero can be changed but never
                        // switched off: an entered 0 is raised to 1. One stored at zero stays
                        // there; a 0 already in the cell is not written again, since under Mono
                        // that write raises this handler once more.
                        if ((InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexMarketSegmentId].Value.ToString())]) > 0)
                        {
                            // Example: stored 5, entered 0. The entry becomes 1 and the cell is
                            // set to "1". That write raises this handler again, which finds stored
                            // 1 and entered 1 and stores 1 once more.
                            if (selectedValue == 0)
                            {
                                short i = 1;
                                InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexMarketSegmentId].Value.ToString())] = i;
                                dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexStepCount].Value = i.ToString();
                            }
                            else
                            {
                                // Example: stored 5, entered 8. The entry becomes 8, and the cell
                                // already shows 8, so nothing is rewritten.
                                InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexMarketSegmentId].Value.ToString())] = (short)selectedValue;
                            }
                        }
                        else if ((InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexMarketSegmentId].Value.ToString())]) == 0 && selectedValue != 0)
                        {
                            // Example: stored 0, entered 3. The entry is set to 0 again and the
                            // cell is reset to "0". The nested call sees stored 0 and entered 0
                            // and matches neither branch.
                            short i = 0;
                            InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexMarketSegmentId].Value.ToString())] = i;
                            dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexStepCount].Value = i.ToString();
                        }
                    }
                    else
                    {
                        // Rejected input is replaced by the stored value, so entering "-2" over a
                        // stored 5 shows 5 again. That write re-raises this handler with a valid
                        // value before the message box appears.
                        short i = InfoDistributor.StepBroadcastIndexSettings[(int)StringToMarketSegmentId(dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexMarketSegmentId].Value.ToString())];
                        dgvwStepBroadcast.Rows[e.RowIndex].Cells[ColumnIndexStepCount].Value = i.ToString();
                        MessageBox.Show("Please enter positive integer values!!!", this.MdiParent.Text);
                    }
                }
            }
        }

        #endregion
        
        #region Methods...

        /// <summary>
        /// Fills the grid once per load, one row per settings entry in dictionary order, holding
        /// the lock and enumerating a copy: under Mono each added row raises CellValueChanged,
        /// whose handler writes to the settings.
        /// </summary>
        private void InitializeDataGridView()
        {
            if (InfoDistributor.StepBroadcastIndexSettings.Count > 0)
            {
                lock (InfoDistributor._MutexStepBroadcast)
                {
                    foreach (KeyValuePair<int, short> kvp in new Dictionary<int, short>(InfoDistributor.StepBroadcastIndexSettings))
                    {
                        // A segment reported as new gets no row unless Enable_New_Segments is
                        // true. Its entry stays in the dictionary either way, and Apply leaves it
                        // untouched because it has no row.
                        if ((ConstantsObj.Enable_New_Segments == true) || (!IsNewMarketSegmentId(kvp.Key)))
                        {
                            // Cell order follows the column-index constants, label first and count
                            // second, both as text. For example, NSE_FO with value 2 becomes {"NSE
                            // DERIVATIVES", "2"}.
                            string[] szRow = 
                            {
                                MarketSegmentIdToString(kvp.Key),
                                kvp.Value.ToString()
                            };

                            // When adding a row raises CellValueChanged, the nested call parses
                            // the count just added. A stored count above zero is written back
                            // unchanged, and a 0 stays 0, so loading alters neither.
                            dgvwStepBroadcast.Rows.Add(szRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Casts the id to MarketSegmentIds and returns the grid label. Each label here has an
        /// exactly matching case in StringToMarketSegmentId, spelling and spacing included, for
        /// example ADX_BA and "BA".
        /// </summary>
        public String MarketSegmentIdToString(int nMarketSegmentId)
        {
            RENBEMEX.Common.MarketSegmentIds eMarketSegmentIds = (RENBEMEX.Common.MarketSegmentIds)nMarketSegmentId;

            switch (eMarketSegmentIds)
            {
                case RENBEMEX.Common.MarketSegmentIds.NSE_EQ: return "NSE EQUITY";
                case RENBEMEX.Common.MarketSegmentIds.NSE_FO: return "NSE DERIVATIVES";

                case RENBEMEX.Common.MarketSegmentIds.BSE_FO: return "BSE DERIVATIVES";
                case RENBEMEX.Common.MarketSegmentIds.BSE_EQ: return "BSE EQUITY";

                case RENBEMEX.Common.MarketSegmentIds.MCX_FUT: return "MCX FUTURES";
                case RENBEMEX.Common.MarketSegmentIds.MCX_SPOT: return "MCX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.NCDEX_FUT: return "NCDEX FUTURES";
                case RENBEMEX.Common.MarketSegmentIds.NCDEX_SPOT: return "NCDEX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.NSEL_SPOT: return "NSEL SPOT";
                case RENBEMEX.Common.MarketSegmentIds.NSEL_FO: return "NSEL FUTURES";

                case RENBEMEX.Common.MarketSegmentIds.MCX_SX_FUT: return "MCXSX FUTURES";
                case RENBEMEX.Common.MarketSegmentIds.MCX_SX_SPOT: return "MCXSX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.MSEI_SPOT: return "MSE SPOT";
                case RENBEMEX.Common.MarketSegmentIds.MCX_SX_EQ: return "MCXSX EQUITY";

                case RENBEMEX.Common.MarketSegmentIds.MCX_SX_FO: return "MCXSX DERIVATIVES";

                case RENBEMEX.Common.MarketSegmentIds.DSE_SPOT: return "DSE SPOT";
                case RENBEMEX.Common.MarketSegmentIds.DSE_EQ: return "DSE EQUITY";
                case RENBEMEX.Common.MarketSegmentIds.DSE_FO: return "DSE DERIVATIVES";

                case RENBEMEX.Common.MarketSegmentIds.NMCE_FUT: return "NMCE FUTURES";
                case RENBEMEX.Common.MarketSegmentIds.NMCE_SPOT: return "NMCE SPOT";

                case RENBEMEX.Common.MarketSegmentIds.NSECDS_FO: return "NSECDS DERIVATIVES";
                case RENBEMEX.Common.MarketSegmentIds.NSECDS_SPOT: return "NSECDS SPOT";

                case RENBEMEX.Common.MarketSegmentIds.UCX_FO: return "UCX DERIVATIVES";
                case RENBEMEX.Common.MarketSegmentIds.UCX_SPOT: return "UCX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.DGCX_FO: return "DGCX DERIVATIVES";
                case RENBEMEX.Common.MarketSegmentIds.DGCX_SPOT: return "DGCX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.SMX_FO: return "SMX DERIVATIVES";
                case RENBEMEX.Common.MarketSegmentIds.SMX_SPOT: return "SMX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.BFX_FO: return "BFX DERIVATIVES";
                case RENBEMEX.Common.MarketSegmentIds.BFX_SPOT: return "BFX SPOT";

                case RENBEMEX.Common.MarketSegmentIds.ADX_BA: return "BA";
                case RENBEMEX.Common.MarketSegmentIds.DFM_EQ: return "DFM EQUITY";
                case RENBEMEX.Common.MarketSegmentIds.ADX_EQ: return "ADX EQUITY";

                case RENBEMEX.Common.MarketSegmentIds.ACE_FUT: return "ACE FUTURES";
                case RENBEMEX.Common.MarketSegmentIds.ACE_SPOT: return "ACE SPOT";

                case RENBEMEX.Common.MarketSegmentIds.OFS: return "OFS PRIMARY";
                case RENBEMEX.Common.MarketSegmentIds.NSE_EQ_FIM: return "NSE EQ FIM";
                case RENBEMEX.Common.MarketSegmentIds.MCX_SX_EQ_FIM: return "MCXSX EQ FIM";

                case RENBEMEX.Common.MarketSegmentIds.BSE_MF_CURRENCY: return "BSE CURRENCY";
                case RENBEMEX.Common.MarketSegmentIds.BSE_MF_UNDERLYING: return "BSE UNDERLYING";
            }
            // An id with no case, including a value outside the enum, gets an empty label, and
            // StringToMarketSegmentId turns that into 0 rather than the original id.
            return "";
        }

        /// <summary>
        /// Returns true for exactly nine segments: the ADX, DFM, DGCX, SMX and BFX ids. Every other
        /// value, including ids outside the enum, gives false.
        /// </summary>
        public bool IsNewMarketSegmentId(int nMarketSegmentId)
        {
            RENBEMEX.Common.MarketSegmentIds eMarketSegmentIds = (RENBEMEX.Common.MarketSegmentIds)nMarketSegmentId;

            switch (eMarketSegmentIds)
            {
                case RENBEMEX.Common.MarketSegmentIds.ADX_EQ:
                case RENBEMEX.Common.MarketSegmentIds.DFM_EQ:
                case RENBEMEX.Common.MarketSegmentIds.ADX_BA:
                case RENBEMEX.Common.MarketSegmentIds.DGCX_FO:
                case RENBEMEX.Common.MarketSegmentIds.DGCX_SPOT:
                case RENBEMEX.Common.MarketSegmentIds.SMX_FO:
                case RENBEMEX.Common.MarketSegmentIds.SMX_SPOT:
                case RENBEMEX.Common.MarketSegmentIds.BFX_FO:
                case RENBEMEX.Common.MarketSegmentIds.BFX_SPOT:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reverse of MarketSegmentIdToString.
        /// </summary>
        public RENBEMEX.Common.MarketSegmentIds StringToMarketSegmentId(string szMarketSegmentId)
        {
            // Matching is exact and case-sensitive, as a C# string switch is.
            switch (szMarketSegmentId)
            {
                case "NSE EQUITY": return RENBEMEX.Common.MarketSegmentIds.NSE_EQ;
                case "NSE DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.NSE_FO;

                case "BSE DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.BSE_FO;
                case "BSE EQUITY": return RENBEMEX.Common.MarketSegmentIds.BSE_EQ;
                
                case "MCX FUTURES": return RENBEMEX.Common.MarketSegmentIds.MCX_FUT;
                case "MCX SPOT": return RENBEMEX.Common.MarketSegmentIds.MCX_SPOT;
                
                case "NCDEX FUTURES": return RENBEMEX.Common.MarketSegmentIds.NCDEX_FUT;
                case "NCDEX SPOT": return RENBEMEX.Common.MarketSegmentIds.NCDEX_SPOT;

                case "NSEL FUTURES": return RENBEMEX.Common.MarketSegmentIds.NSEL_FO;
                case "NSEL SPOT": return RENBEMEX.Common.MarketSegmentIds.NSEL_SPOT;

                case "MCXSX FUTURES": return RENBEMEX.Common.MarketSegmentIds.MCX_SX_FUT;
                case "MCXSX SPOT": return RENBEMEX.Common.MarketSegmentIds.MCX_SX_SPOT;

                case "MSE SPOT": return RENBEMEX.Common.MarketSegmentIds.MSEI_SPOT;
                case "MCXSX EQUITY": return RENBEMEX.Common.MarketSegmentIds.MCX_SX_EQ;
                
                case "MCXSX DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.MCX_SX_FO;

                case "DSE SPOT": return RENBEMEX.Common.MarketSegmentIds.DSE_SPOT;
                case "DSE EQUITY": return RENBEMEX.Common.MarketSegmentIds.DSE_EQ;
                case "DSE DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.DSE_FO;

                case "NMCE FUTURES": return RENBEMEX.Common.MarketSegmentIds.NMCE_FUT;
                case "NMCE SPOT": return RENBEMEX.Common.MarketSegmentIds.NMCE_SPOT;

                case "NSECDS DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.NSECDS_FO;
                case "NSECDS SPOT": return RENBEMEX.Common.MarketSegmentIds.NSECDS_SPOT;

                case "UCX DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.UCX_FO;
                case "UCX SPOT": return RENBEMEX.Common.MarketSegmentIds.UCX_SPOT;

                case "DGCX DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.DGCX_FO;
                case "DGCX SPOT": return RENBEMEX.Common.MarketSegmentIds.DGCX_SPOT;

                case "SMX DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.SMX_FO;
                case "SMX SPOT": return RENBEMEX.Common.MarketSegmentIds.SMX_SPOT;

                case "BFX DERIVATIVES": return RENBEMEX.Common.MarketSegmentIds.BFX_FO;
                case "BFX SPOT": return RENBEMEX.Common.MarketSegmentIds.BFX_SPOT;

                case "BA": return RENBEMEX.Common.MarketSegmentIds.ADX_BA;
                case "DFM EQUITY": return RENBEMEX.Common.MarketSegmentIds.DFM_EQ;
                case "ADX EQUITY": return RENBEMEX.Common.MarketSegmentIds.ADX_EQ;

                case "ACE FUTURES": return RENBEMEX.Common.MarketSegmentIds.ACE_FUT;
                case "ACE SPOT": return RENBEMEX.Common.MarketSegmentIds.ACE_SPOT;

                case "OFS PRIMARY": return RENBEMEX.Common.MarketSegmentIds.OFS;
                case "NSE EQ FIM": return RENBEMEX.Common.MarketSegmentIds.NSE_EQ_FIM;
                case "MCXSX EQ FIM": return RENBEMEX.Common.MarketSegmentIds.MCX_SX_EQ_FIM;

                case "BSE CURRENCY": return RENBEMEX.Common.MarketSegmentIds.BSE_MF_CURRENCY;
                case "BSE UNDERLYING": return RENBEMEX.Common.MarketSegmentIds.BSE_MF_UNDERLYING;

                // Any other text, the empty label included, gives 0 cast to MarketSegmentIds,
                // which both callers then use as dictionary key 0.
                default: return 0;
            }
        }

        #endregion
    }
}
