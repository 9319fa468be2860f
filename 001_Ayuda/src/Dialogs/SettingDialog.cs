/*
 * Lets the user pick which spreadsheet columns to use, the first data row and a key column,
 * editing the shared format held in Cache.ExcelFormat. On Load a one-table DataSet is built, bound
 * to the grid and filled from the cache by readExcelFormat. Reading a sheet replaces the rows with
 * its column captions or with the cells of the row chosen in nupNowRow, all unchecked. OK and
 * Apply copy the checked rows back to the cache through saveExcelFormat, while 開く and 保存 load the
 * cache from an XML file or write it to one. Control changes only enable Apply.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ayuda.Common;
using MyLibrary.DBTools;
using MyLibrary.XmlTools;

namespace Ayuda.Dialogs
{
	/// <summary>
	/// Excelフォーマットの設定を行うダイアログ
	/// 主に使用する列をExcelフォーマットから選択する場合に使用する
	/// </summary>
	public class SettingDialog : AyudaDialog
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lbl_startRow;
		private System.Windows.Forms.Label lbl_PrimaryKey;
		private MyCtlLibrary.StatusBarEx statusBarEx1;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.ComboBox cbo_PrimaryKey;
		private System.Windows.Forms.Button cmd_ok;
		private System.Windows.Forms.Button cmd_cancel;
		private System.Windows.Forms.NumericUpDown nupStartRow;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// キャッシュしてあるExcelフォーマットの表示用データセット
		/// </summary>
		private System.Data.DataSet setting = null;			
		/// <summary>
		/// Excelファイルの読込用データテーブル
		/// </summary>
		private System.Data.DataTable excelDt = null;		
	
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.DataGrid dgd_setting;
		private System.Windows.Forms.Button cmd_read;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nupNowRow;
		private System.Windows.Forms.Button cmd_save;
		private System.Windows.Forms.Button cmd_open;
		private System.Windows.Forms.ToolTip tip;
		private System.Windows.Forms.Button cmd_apply;
		private System.Windows.Forms.SaveFileDialog sfd;
		/// <summary>
		/// Path of the last file picked with Excel読込; it is set before reading, so it holds the
		/// path even when reading fails or is cancelled.
		/// </summary>
		private string excelPath = null;

		public SettingDialog(string path)
		{
			InitializeComponent();
			// These handlers are wired after InitializeComponent, so the designer's initial values
			// do not enable Apply; later changes to these controls, including ones made from code,
			// do.
			cmd_read.Click			+= new EventHandler(changeEvent);
			cmd_open.Click			+= new EventHandler(changeEvent);
			nupNowRow.ValueChanged	+= new EventHandler(changeEvent);
			nupStartRow.ValueChanged+= new EventHandler(changeEvent);
			cbo_PrimaryKey.SelectedIndexChanged	+= new EventHandler(changeEvent);
			cbo_PrimaryKey.SelectedValueChanged	+= new EventHandler(changeEvent);
		}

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
	
		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.nupStartRow = new System.Windows.Forms.NumericUpDown();
			this.cbo_PrimaryKey = new System.Windows.Forms.ComboBox();
			this.lbl_PrimaryKey = new System.Windows.Forms.Label();
			this.lbl_startRow = new System.Windows.Forms.Label();
			this.statusBarEx1 = new MyCtlLibrary.StatusBarEx();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.cmd_ok = new System.Windows.Forms.Button();
			this.cmd_cancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmd_read = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.nupNowRow = new System.Windows.Forms.NumericUpDown();
			this.dgd_setting = new System.Windows.Forms.DataGrid();
			this.cmd_save = new System.Windows.Forms.Button();
			this.cmd_open = new System.Windows.Forms.Button();
			this.tip = new System.Windows.Forms.ToolTip(this.components);
			this.cmd_apply = new System.Windows.Forms.Button();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nupStartRow)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nupNowRow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgd_setting)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.nupStartRow);
			this.panel1.Controls.Add(this.cbo_PrimaryKey);
			this.panel1.Controls.Add(this.lbl_PrimaryKey);
			this.panel1.Controls.Add(this.lbl_startRow);
			this.panel1.Location = new System.Drawing.Point(248, 21);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(211, 126);
			this.panel1.TabIndex = 3;
			// 
			// nupStartRow
			// 
			this.nupStartRow.Location = new System.Drawing.Point(121, 32);
			this.nupStartRow.Minimum = new decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
			this.nupStartRow.Name = "nupStartRow";
			this.nupStartRow.Size = new System.Drawing.Size(75, 19);
			this.nupStartRow.TabIndex = 5;
			this.nupStartRow.Value = new decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
			// 
			// cbo_PrimaryKey
			// 
			this.cbo_PrimaryKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbo_PrimaryKey.Location = new System.Drawing.Point(101, 64);
			this.cbo_PrimaryKey.MaxDropDownItems = 10;
			this.cbo_PrimaryKey.Name = "cbo_PrimaryKey";
			this.cbo_PrimaryKey.Size = new System.Drawing.Size(95, 20);
			this.cbo_PrimaryKey.TabIndex = 4;
			// 
			// lbl_PrimaryKey
			// 
			this.lbl_PrimaryKey.Location = new System.Drawing.Point(8, 64);
			this.lbl_PrimaryKey.Name = "lbl_PrimaryKey";
			this.lbl_PrimaryKey.Size = new System.Drawing.Size(80, 19);
			this.lbl_PrimaryKey.TabIndex = 3;
			this.lbl_PrimaryKey.Text = "PrimaryKey";
			this.lbl_PrimaryKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbl_startRow
			// 
			this.lbl_startRow.Location = new System.Drawing.Point(13, 31);
			this.lbl_startRow.Name = "lbl_startRow";
			this.lbl_startRow.Size = new System.Drawing.Size(80, 19);
			this.lbl_startRow.TabIndex = 2;
			this.lbl_startRow.Text = "開始行";
			this.lbl_startRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusBarEx1
			// 
			this.statusBarEx1.Location = new System.Drawing.Point(0, 298);
			this.statusBarEx1.Name = "statusBarEx1";
			this.statusBarEx1.ShowPanels = true;
			this.statusBarEx1.Size = new System.Drawing.Size(471, 16);
			this.statusBarEx1.TabIndex = 4;
			this.statusBarEx1.Text = "statusBarEx1";
			// 
			// cmd_ok
			// 
			this.cmd_ok.Location = new System.Drawing.Point(248, 250);
			this.cmd_ok.Name = "cmd_ok";
			this.cmd_ok.Size = new System.Drawing.Size(65, 24);
			this.cmd_ok.TabIndex = 6;
			this.cmd_ok.Text = "OK";
			this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
			// 
			// cmd_cancel
			// 
			this.cmd_cancel.Location = new System.Drawing.Point(394, 250);
			this.cmd_cancel.Name = "cmd_cancel";
			this.cmd_cancel.Size = new System.Drawing.Size(65, 24);
			this.cmd_cancel.TabIndex = 7;
			this.cmd_cancel.Text = "キャンセル";
			this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmd_read);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.nupNowRow);
			this.groupBox1.Controls.Add(this.dgd_setting);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(212, 273);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Excel";
			// 
			// cmd_read
			// 
			this.cmd_read.Location = new System.Drawing.Point(102, 238);
			this.cmd_read.Name = "cmd_read";
			this.cmd_read.Size = new System.Drawing.Size(91, 24);
			this.cmd_read.TabIndex = 12;
			this.cmd_read.Text = "Excel読込";
			this.cmd_read.Click += new System.EventHandler(this.cmd_read_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(158, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 19);
			this.label1.TabIndex = 10;
			this.label1.Text = "行目";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// nupNowRow
			// 
			this.nupNowRow.Location = new System.Drawing.Point(102, 19);
			this.nupNowRow.Name = "nupNowRow";
			this.nupNowRow.Size = new System.Drawing.Size(50, 19);
			this.nupNowRow.TabIndex = 9;
			this.nupNowRow.ValueChanged += new System.EventHandler(this.nupNowRow_ValueChanged);
			// 
			// dgd_setting
			// 
			this.dgd_setting.CaptionVisible = false;
			this.dgd_setting.DataMember = "";
			this.dgd_setting.FlatMode = true;
			this.dgd_setting.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgd_setting.Location = new System.Drawing.Point(15, 37);
			this.dgd_setting.Name = "dgd_setting";
			this.dgd_setting.RowHeadersVisible = false;
			this.dgd_setting.Size = new System.Drawing.Size(178, 195);
			this.dgd_setting.TabIndex = 1;
			// 
			// cmd_save
			// 
			this.cmd_save.Location = new System.Drawing.Point(366, 220);
			this.cmd_save.Name = "cmd_save";
			this.cmd_save.Size = new System.Drawing.Size(93, 24);
			this.cmd_save.TabIndex = 13;
			this.cmd_save.Text = "保存";
			this.cmd_save.UseVisualStyleBackColor = true;
			this.cmd_save.Click += new System.EventHandler(this.cmd_save_Click);
			// 
			// cmd_open
			// 
			this.cmd_open.Location = new System.Drawing.Point(248, 220);
			this.cmd_open.Name = "cmd_open";
			this.cmd_open.Size = new System.Drawing.Size(93, 24);
			this.cmd_open.TabIndex = 14;
			this.cmd_open.Text = "開く";
			this.cmd_open.UseVisualStyleBackColor = true;
			this.cmd_open.Click += new System.EventHandler(this.cmd_open_Click);
			// 
			// cmd_apply
			// 
			this.cmd_apply.Enabled = false;
			this.cmd_apply.Location = new System.Drawing.Point(321, 250);
			this.cmd_apply.Name = "cmd_apply";
			this.cmd_apply.Size = new System.Drawing.Size(65, 24);
			this.cmd_apply.TabIndex = 15;
			this.cmd_apply.Text = "適用";
			this.cmd_apply.UseVisualStyleBackColor = true;
			this.cmd_apply.Click += new System.EventHandler(this.cmd_apply_Click);
			// 
			// SettingDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(471, 314);
			this.Controls.Add(this.cmd_apply);
			this.Controls.Add(this.cmd_open);
			this.Controls.Add(this.cmd_save);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cmd_cancel);
			this.Controls.Add(this.cmd_ok);
			this.Controls.Add(this.statusBarEx1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "SettingDialog";
			this.Text = "フォーマット";
			this.Load += new System.EventHandler(this.SettingDialog_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nupStartRow)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nupNowRow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgd_setting)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 設定ダイアログがロードされた時点で設定用データセットを初期化
		///<br></br>
		/// 既にキャッシュしてあるフォーマットの情報を表示
		/// </summary>
		private void SettingDialog_Load(object sender, System.EventArgs e)
		{

			// The table exists only from Load on, so every method that touches setting must run
			// after it. № holds the zero-based column position, カラム名 the shown name and 使用する
			// whether the column is used.
			setting = new DataSet();
			setting.Tables.Add("setting");
			setting.Tables[0].Columns.Add("№", typeof(int));
			setting.Tables[0].Columns.Add("カラム名", typeof(string));
			setting.Tables[0].Columns.Add("使用する", typeof(bool));

			DataGridTableStyle myGridStyle = new DataGridTableStyle();
			myGridStyle.MappingName = "setting";

			DataGridTextBoxColumn colCol = new DataGridTextBoxColumn();
			colCol.MappingName = "カラム名";
			colCol.HeaderText = "カラム名";
			colCol.ReadOnly = true;

			DataGridTextBoxColumn indexCol=new DataGridTextBoxColumn();
			indexCol.MappingName = "№";
			indexCol.HeaderText = "№";
			indexCol.ReadOnly = true;
			// Width 0 hides the position column while keeping it in the table, where
			// saveExcelFormat reads it.
			indexCol.Width = 0;

			DataGridBoolColumn checkCol=new DataGridBoolColumn();
			checkCol.MappingName = "使用する";
			checkCol.HeaderText = "使用する";
			checkCol.AllowNull = false;

			myGridStyle.GridColumnStyles.Add(indexCol);
			myGridStyle.GridColumnStyles.Add(colCol);
            myGridStyle.GridColumnStyles.Add(checkCol);
			myGridStyle.RowHeadersVisible = false;	// 行ヘッダの非表示
			dgd_setting.TableStyles.Add(myGridStyle);

			// キャッシュしてあるフォーマットを取得
			readExcelFormat();
			
			dgd_setting.DataSource = setting;
			dgd_setting.DataMember = setting.Tables[0].TableName;

			// The form's BindingContext returns the same CurrencyManager the grid uses for this
			// source and member, so its DataView is the grid's view.
			CurrencyManager cm = (CurrencyManager)BindingContext
				[dgd_setting.DataSource, dgd_setting.DataMember];
			DataView tableView = (DataView)cm.List;

			// 追加・削除を不可にする
			tableView.AllowNew    = false;
			tableView.AllowDelete = false;
			// Filling the rows and rebinding the combo fire the change handlers, so Apply is
			// switched off again once the cached format is shown.
			cmd_apply.Enabled = false;
		}

		/// <summary>
		/// 「Excel読込」ボタンのイベント<br></br>
		/// Excelファイルを選択して、そのファイルを読み込む
		/// </summary>
		private void cmd_read_Click(object sender, System.EventArgs e)
		{
			// The same file dialog serves 開く, so the filter is set on every click.
			ofd.Filter = "Excelファイル|*.xls";
			if(ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				// 読込ファイルのパスを格納
				this.excelPath = ofd.FileName;
				try
				{
					readExcelFile(this.excelPath);
				}
				catch(Exception ex)
				{
					// 読み込めないファイルはエラーを表示する
					MessageBox.Show(this, ex.Message, MessageConst.TITLE_SYSTEM_ERR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// 「OK」ボタンのイベント
		/// </summary>
		private void cmd_ok_Click(object sender, System.EventArgs e)
		{
			// 変更点をキャッシュに保存
			saveExcelFormat();
			Close();
		}

		/// <summary>
		/// 「適用」ボタンのイベント
		/// </summary>
		private void cmd_apply_Click(object sender, System.EventArgs e)
		{
			saveExcelFormat();
			cmd_apply.Enabled = false;
		}

		/// <summary>
		/// 「キャンセル」ボタンのイベント
		/// </summary>
		private void cmd_cancel_Click(object sender, System.EventArgs e)
		{
			// Closes without saving; anything already saved with Apply stays in the cache.
			Close();
		}


		/// <summary>
		/// 「開く」ボタンのクリックイベン
		/// </summary>
		private void cmd_open_Click(object sender, System.EventArgs e)
		{
			ofd.Filter = "Xmlファイル|*.xml";
			if(ofd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					Cache.ExcelFormat.load(ofd.FileName);
				}
				catch(Exception ex)
				{
					// 読み込めないファイルはエラーを表示する
					MessageBox.Show(this, ex.Message, MessageConst.TITLE_SYSTEM_ERR, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// 先頭のセルに移ってから行を入れ替える(Mono のグリッドは入れ替えた後も選択中のセルに前の値を表示するため)
				dgd_setting.CurrentCell = new DataGridCell(0, 0);
				// Rebuilds the rows, start row and key from the newly loaded cache.
				readExcelFormat();
			}
		}
		/// <summary>
		/// 「保存」ボタンのクリックイベント
		/// </summary>
		private void cmd_save_Click(object sender, System.EventArgs e)
		{
			sfd.Filter = "Xmlファイル|*.xml";
			if(sfd.ShowDialog(this) == DialogResult.OK)
			{
				// Writes the cache as it stands, so grid edits not yet saved with OK or Apply are
				// not in the file.
				Cache.ExcelFormat.save(sfd.FileName);
			}
		}

		/// <summary>
		/// 変更イベント
		/// </summary>
		private void changeEvent(Object sender, System.EventArgs e)
		{
			cmd_apply.Enabled = true;
		}
		

		/// <summary>
		/// カラム名を表示するためのコンボ値変更イベント<br></br>
		/// 
		/// </summary>
		private void nupNowRow_ValueChanged(object sender, System.EventArgs e)
		{
			// テーブルから行だけクリア
			setAllowNew(true);
			setting.Tables[0].Rows.Clear();
			int rgcnt = 0;
			// Value 0 shows the sheet's column captions; a value n shows the cells of data row n,
			// e.g. 3 reads excelDt.Rows[2]. Either way every row starts unchecked and № counts 0,
			// 1, 2 in column order.
			if(nupNowRow.Value == 0)
			{
				// カラム名を現在行に設定
				foreach(DataColumn dc in excelDt.Columns)
				{
					DataRow dr = setting.Tables[0].NewRow();
					dr[0] = rgcnt++;
					dr[1] = dc.Caption;
					dr[2] = false;
					setting.Tables[0].Rows.Add(dr);
				}				
			}
			else
			{
				// カラム名を現在行に設定
				foreach(DataColumn dc in excelDt.Columns)
				{
					DataRow dr = setting.Tables[0].NewRow();
					dr[0] = rgcnt++;
					dr[1] = excelDt.Rows[(int)nupNowRow.Value - 1][dc];
					dr[2] = false;
					setting.Tables[0].Rows.Add(dr);
				}

			}
			setAllowNew(false);

			// The combo is bound to the same table, so the key choices are exactly the names now
			// listed, shown by カラム名 with № as value.
			cbo_PrimaryKey.DataSource		= setting.Tables[0];
			cbo_PrimaryKey.DisplayMember	= setting.Tables[0].Columns[1].Caption;
			cbo_PrimaryKey.ValueMember		= setting.Tables[0].Columns[0].Caption;


		}

		/// <summary>
		/// グリッドのビューの行追加の可否を設定する<br></br>
		/// 行を入れ替える間は追加可にする(不可のまま入れ替えると Mono のグリッドがクリックを受け付けなくなるため)
		/// </summary>
		private void setAllowNew(bool allowNew)
		{
			((DataView)((CurrencyManager)BindingContext[setting, setting.Tables[0].TableName]).List).AllowNew = allowNew;
		}

		/// <summary>
		/// Excelファイルを読み込む
		/// </summary>
		private void readExcelFile(string path)
		{
			// ファイルが存在しない場合は何もしない
			if(path == null || !File.Exists(path))			
			{			
				return;
			}

			// Excelから行を読み込んでコンボに設定する			
			DBconnection conn = new DBconnection();		
			ExcelUtility excel = new ExcelUtility(conn);
		
			excel.bookRead(path);
			try
			{
				StringCollection sheetName = excel.getSheetName();
			
				//「シート選択ダイアログ」を表示して選択したシート名を取得
				SheetSelectDialog s = new SheetSelectDialog(sheetName);
				string sheetValue = s.ShowDialog(this);
				// キャンセルした場合は何も読み込まない
				if(sheetValue == null){
					return;
				}
				//つぎに読み込むときのためにカラムがすでにあるとき削除する
				if(excelDt!= null){
					excelDt.Clear();
					excelDt=null;
				}
			
				excelDt = excel.sheetRead(sheetValue);
				nupNowRow.Minimum = 0;
				// With a sheet of 10 rows nupNowRow allows 0 to 10: 0 for the captions, 1 to 10
				// for each row.
				nupNowRow.Maximum = excelDt.Rows.Count;
				// 0 のままだと ValueChanged が起きないので、そのときは直接行を入れ替える
				if(nupNowRow.Value == 0)
				{
					nupNowRow_ValueChanged(nupNowRow, EventArgs.Empty);
				}
				nupNowRow.Value = 0;
			}
			finally
			{
				// 接続破棄
				conn.close();
			}
		}

		/// <summary>
		/// キャッシュしてあるExcelフォーマットをダイアログに反映する
		/// </summary>
		private void readExcelFormat()
		{
			// 使用する列がないときは行を作らない
			int maxNo = (Cache.ExcelFormat.ColumnIndexs.Count == 0) ? -1 : (int)Cache.ExcelFormat.ColumnIndexs[Cache.ExcelFormat.ColumnIndexs.Count - 1];
			// 行を入れる前に戻す(戻すと ValueChanged が Excel の行で入れ替えるため)
			nupNowRow.Value = 0;
			
			// テーブルから行だけクリア
			setAllowNew(true);
			setting.Tables[0].Rows.Clear();

			int index=0;
			// Builds one row per position from 0 to the last cached index; this takes the last
			// ColumnIndexs entry as the largest, which holds because saveExcelFormat adds them in
			// row order. E.g. indexes [1, 3] with names [A, B] give rows 0 empty, 1 A checked, 2
			// empty, 3 B checked.
			for(int i=0; i<= maxNo; i++)
			{
				int cIndex = Cache.ExcelFormat.ColumnIndexs.IndexOf(i);
				DataRow dr = setting.Tables[0].NewRow();
				if(cIndex!=-1)
				{
					dr[0] = index++;
					dr[1] = Cache.ExcelFormat.ColumnNames[cIndex];
					dr[2] = true;
				}
				else
				{
					// Positions not in the cache get an empty name and stay unchecked, so a row's
					// position always equals its №.
					dr[0] = index++;
					dr[1] = null;
					dr[2] = false;
				}

				setting.Tables[0].Rows.Add(dr);		
			}
			setAllowNew(false);

			// 取得開始行をキャッシュから
			nupStartRow.Value = Cache.ExcelFormat.StartRow;
			// Maximum 0 keeps nupNowRow at 0 until a sheet is read, since there are no sheet rows
			// to show.
			nupNowRow.Minimum = 0;
			nupNowRow.Maximum = 0;
		
			cbo_PrimaryKey.DataSource		= setting.Tables[0];
			cbo_PrimaryKey.DisplayMember	= setting.Tables[0].Columns[1].Caption;
			cbo_PrimaryKey.ValueMember		= setting.Tables[0].Columns[0].Caption;
			// Selects the row whose name matches the cached key column.
			cbo_PrimaryKey.Text = Cache.ExcelFormat.PrimaryColumn;
		}

		/// <summary>
		/// ダイアログの結果をキャッシュに保存する
		/// </summary>
		private void saveExcelFormat()
		{
			// nupStartRow's minimum of 1 keeps StartRow at 1 or more.
			Cache.ExcelFormat.StartRow = (int)nupStartRow.Value;
			Cache.ExcelFormat.PrimaryColumn = cbo_PrimaryKey.Text;
			// Both lists are emptied first so unchecked rows drop out; checked rows are then added
			// in grid order, keeping ColumnIndexs ascending and ColumnNames aligned with it by
			// position.
			Cache.ExcelFormat.ColumnIndexs.Clear();
			Cache.ExcelFormat.ColumnNames.Clear();
			// キャッシュを初期化して、ダイアログの情報に変更する
			foreach(DataRow dr in setting.Tables[0].Rows)
			{
				if((bool)dr["使用する"])
				{
					Cache.ExcelFormat.ColumnIndexs.Add(dr["№"]);
					// 空のセルのカラム名(DBNull)は空文字にする
					Cache.ExcelFormat.ColumnNames.Add(dr["カラム名"].ToString());
				}
			}
		}
	}
}
