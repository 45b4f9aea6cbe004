/*
 * Presents a two-column Name/Value DataTable through a WinForms DataGrid and keeps a Hashtable
 * from each name to its DataRow, so a value can be updated by name. The constructor binds the
 * table to the grid and attaches a table style whose MappingName equals the table name, so the
 * widths and headers apply. It also subscribes to RowChanged. Add, Set and edits made in the grid
 * each raise RowChanged, which forwards the row's name and value to HashGridChangeEvent
 * subscribers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace RENBEMEX.MIS.UI
{
    public class HashDataGrid
    {
        DataGrid    m_DataGrid;
        DataTable   m_DataTable;

        DataGridTextBoxColumn   lNameColumn;
        DataGridTextBoxColumn   lValueColumn;

        /// <summary>
        /// DataTable refuses a DataType change once a column holds data, so this has to run before
        /// the first Add.
        /// </summary>
        public void SetDataTypes( System.Type nameDataType,System.Type valueDataType )
        {
            m_DataTable.Columns[0].DataType = nameDataType;
            m_DataTable.Columns[1].DataType = valueDataType;
        }

        public Hashtable m_HashTable = new Hashtable();

        public HashDataGrid( DataGrid dataGrid )
        {
            m_DataGrid = dataGrid;
            m_DataGrid.RowHeadersVisible = false;

            m_DataTable = new DataTable( "HashDataGrid" );
            m_DataTable.Columns.Add( "Name",typeof(string) );
            m_DataTable.Columns.Add( "Value",typeof(string) );

            m_DataGrid.DataSource = m_DataTable;

            DataGridTableStyle tableStyle = new DataGridTableStyle();
            tableStyle.AllowSorting = false;
            tableStyle.MappingName = "HashDataGrid";
            tableStyle.RowHeadersVisible = false;
            tableStyle.AllowSorting = false;
            
            m_DataTable.DefaultView.AllowNew = false;
            m_DataTable.DefaultView.ApplyDefaultSort = false;

            lNameColumn = new DataGridTextBoxColumn();
            lNameColumn.MappingName = "Name";
            lNameColumn.HeaderText = "Name";
            lNameColumn.Width = 450;

            lValueColumn = new DataGridTextBoxColumn();
            lValueColumn.MappingName = "Value";
            lValueColumn.HeaderText = "Value";
            lValueColumn.Width = 216;

            tableStyle.GridColumnStyles.Add( lNameColumn );
            tableStyle.GridColumnStyles.Add( lValueColumn );

            m_DataGrid.TableStyles.Add( tableStyle );

            // RowChanged also fires for Rows.Add, so Add raises HashGridChangeEvent before the
            // name is stored in the Hashtable.
            m_DataTable.RowChanged += new DataRowChangeEventHandler( DataRowChanged );
        }

        public bool ReadOnly
        {
            get
            {
                return m_DataGrid.ReadOnly;
            }
            set
            {
                m_DataGrid.ReadOnly = value;
            }
        }

        public DataGridTextBoxColumn NameColumn
        {
            get
            {
                return lNameColumn;
            }
        }

        public DataGridTextBoxColumn ValueColumn
        {
            get
            {
                return lValueColumn;
            }
        }

        private void DataRowChanging( object sender,DataRowChangeEventArgs e )
        {
            if( e.Action == DataRowAction.Change )
            {
                DataRow changedRow = (DataRow)e.Row[0];
                changedRow.CancelEdit();
            }
        }

        private void DataRowChanged( object sender,DataRowChangeEventArgs e )
        {
            if( HashGridChangeEvent != null )
            {
                // Both cells are passed through ToString, whatever DataType the columns were
                // given.
                HashGridChangeEvent( e.Row[0].ToString(),e.Row[1].ToString() );
            }
        }

        public delegate void HashDBGridChangeDelegate( string name,string value );

        public event HashDBGridChangeDelegate HashGridChangeEvent;

        public void Add( string name,string value )
        {
            // Rows.Add returns the new DataRow, which is stored under the name. A repeated name
            // makes Hashtable.Add throw after the row is already in the table.
            m_HashTable.Add( name,m_DataTable.Rows.Add( new object[] { name,value } ) );
        }

        public void Set( string name,string value )
        {
            ( (DataRow)m_HashTable[name] )[1] = value;
        }

        public int Get( string name )
        {
            return (int)( (DataRow)m_HashTable[name] )[1];
        }
    }
}
