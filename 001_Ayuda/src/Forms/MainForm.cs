/*
 * The main window of a desktop tool that reads every sheet of an Excel workbook into a shared
 * cache, lets the user write text templates in a set of format tabs, and fills those templates row
 * by row into matching console tabs. The views are taken from the shared Cache and hosted in a
 * docking manager, whose layout and the form's own settings are loaded at start-up and written
 * back when the form closes. Opening a workbook, by menu or by drag and drop, resets the Excel
 * state, reads each sheet into Cache.ExcelSet and rebinds the format and item views. The run
 * button then formats the sheet chosen in the toolbar combo box. Format tabs and console tabs are
 * paired by position, so each insert, rename and delete is applied to both. Project files carry
 * the layout, form settings, format table, tab texts and Excel format through Cache.Profile.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DockingManagerExtender;
using Crownwood.Magic.Docking;
using Crownwood.Magic.Menus;
using MyCtlLibrary;
using MyLibrary.DBTools;
using Ayuda.Common;
using Ayuda.Views;
using Ayuda.Dialogs;
using Ayuda.Functions;
using Ayuda.Interfaces;
using Ayuda.Properties;
using Ayuda;

namespace Ayuda.Forms {
    /// <summary>
    /// MainForm の概要の説明です。
    /// </summary>
    [Serializable]
    public class MainForm : AyudaForm,ITabControl {
        #region 定数
        // ウィンドウリセットのレベル
        private enum ResetLevel {
            /// <summary>
            /// Full reset, used by New and by project open. It clears the tabs, ExcelFormat,
            /// FormatSet and the remembered file name, and then does everything the Excel level
            /// does.
            /// </summary>
            All = 0,
            /// <summary>
            /// Reset used before a workbook is read. It drops only the loaded sheets, the profile
            /// and the sheet lists, and keeps the tabs, the format table and the project file name.
            /// </summary>
            Excel = 1
        }
        #endregion

        #region フィールド
        // データベースの接続開始
        private DBconnection conn;
        // 現在開いているプロジェクトファイルのファイル名格納
        private String fileName;
        #endregion

        #region Viewのプロパティ
        // コンソール画面
        private ConsoleView consoleView;
        // アイテムビュー
        private ItemView itemView;
        // 関数ビュー
        private FunctionForm functionView;
        // シートビュー
        private SheetView sheetView;


        // フォーマットビュー
        private FormatView formatView;

        // データベースビュー
        private DBView dbView;
        #endregion Viewのプロパティ

        /// <summary>
        /// Hosts the dockable views. Its DockingManager.Contents is filled in InitializeWindow and
        /// indexed by the Const view names.
        /// </summary>
        private DockingManagerExtender.DockingManagerExtender dmx;
        private System.Windows.Forms.ToolTip tip;
        private MyCtlLibrary.StatusBarEx sbr;
        private System.Windows.Forms.MainMenu mnu;
        private System.Windows.Forms.MenuItem mnt_file;
        private System.Windows.Forms.MenuItem mni_open;
        private System.Windows.Forms.MenuItem mni_end;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenu cmu_tabControl;
        private System.Windows.Forms.MenuItem mnc_insert;
        private System.Windows.Forms.MenuItem mnc_rename;
        private System.Windows.Forms.MenuItem mnc_delete;
        private System.Windows.Forms.MenuItem mnt_tool;
        private System.Windows.Forms.MenuItem mni_option;
        private System.Windows.Forms.MenuItem mnt_help;
        private System.Windows.Forms.MenuItem mni_version;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.MenuItem mni_setting;
        private System.Windows.Forms.MenuItem mni_save;
        private System.Windows.Forms.MenuItem mni_excelOpen;
        private System.Windows.Forms.MenuItem mnt_show;
        private System.Windows.Forms.MenuItem mni_itemView;
        private System.Windows.Forms.MenuItem mni_functionView;
        private System.Windows.Forms.MenuItem mni_sheetView;
        private System.Windows.Forms.MenuItem mni_consoleView;
        private System.Windows.Forms.MenuItem mni_formatView;
        private System.Windows.Forms.MenuItem mni_showAll;
        private System.Windows.Forms.MenuItem mni_hideAll;
        private System.Windows.Forms.MenuItem mni_fileLine1;
        private System.Windows.Forms.MenuItem mni_fileLine2;
        private System.Windows.Forms.MenuItem mni_showLine1;
        private System.Windows.Forms.ImageList iml_toolber;
        private System.Windows.Forms.MenuItem mni_new;
        private System.Windows.Forms.Panel pal_base;
        /// <summary>
        /// Template tabs. The first control of each page is the FormatBox whose text format,
        /// saveProFile and the double-click handlers read.
        /// </summary>
        private MyCtlLibrary.TabControlEx tbc_format;
        private System.Windows.Forms.ToolStrip tsp;
        private System.Windows.Forms.ToolStripButton tsb_Run;
        /// <summary>
        /// Holds the sheet names of the loaded workbook. Its text names the sheet that the run
        /// button formats.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox tsc_sheet;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mni_help;
        private System.Windows.Forms.MenuItem mni_saveAs;
        #region メソッド

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.DoEvents();
            // Runs the message loop until the main form closes. The form's Load handler builds the
            // docking layout.
            Application.Run(new MainForm());
        }

        /// <summary>
        /// コンストラクタ
        /// フォームの初期化
        /// </summary>
        public MainForm() {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            // The views come from the shared Cache rather than being created here, so any code
            // that reads Cache works on the same instances that this form docks.
            consoleView = Cache.ConsoleView;
            itemView = Cache.ItemView;
            functionView = Cache.FunctionView;
            sheetView = Cache.SheetView;
            formatView = Cache.FormatView;
            dbView = Cache.DBView;
            // One connection is kept for the life of the form and handed to each ExcelUtility.
            // ExcelRead closes it after each workbook read.
            conn = new DBconnection();

            // ダブルバッファリング
            SetStyle(ControlStyles.DoubleBuffer, true);
            // WM_PAINT メッセージの処理内容をユーザーが提供することを指定
            SetStyle(ControlStyles.UserPaint, true);
            // 背景画像の再描画時にもユーザー処理
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>シリアライズ用のコンストラクタ
        /// 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public MainForm(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { 
        }

        /// <summary>メインフォームのウィンドウ初期化メソッド
        /// DockingManagerExtenderにイベントの登録
        /// </summary>
        private void InitializeWindow() {
            // Showing and hiding a view keeps the check marks in the View menu in step, through
            // menuCheckedControl.
            dmx.DockingManager.ContentShown += new Crownwood.Magic.Docking.DockingManager.ContentHandler(DockingManager_ContentShown);
            dmx.DockingManager.ContentHidden += new Crownwood.Magic.Docking.DockingManager.ContentHandler(DockingManager_ContentHidden);
            // The docking manager's own popup menu is always cancelled in
            // DockingManager_ContextMenu.
            dmx.DockingManager.ContextMenu += new Crownwood.Magic.Docking.DockingManager.ContextMenuHandler(DockingManager_ContextMenu);

            // The keys are the Const view names that the View menu handlers and menuCheckedControl
            // use too, and that the saved layouts name the views by.
            dmx.DockingManager.Contents.Add(consoleView, Const.VIEW_NAME_CONSOLE);
            dmx.DockingManager.Contents.Add(itemView, Const.VIEW_NAME_ITEM);
            // Double-clicking an item inserts its text into the selected format tab through
            // itemInsert.
            itemView.DoubleClick += new EventHandler(itemView_DoubleClick);
            dmx.DockingManager.Contents.Add(functionView, Const.VIEW_NAME_FUNCTION);
            functionView.DoubleClick += new EventHandler(functionView_DoubleClick);
            dmx.DockingManager.Contents.Add(sheetView, Const.VIEW_NAME_SHEET);
            dmx.DockingManager.Contents.Add(formatView, Const.VIEW_NAME_FORMAT);
            // A full reset here gives the format and console tab sets one default tab each before
            // any saved layout is applied.
            ResetWindow(ResetLevel.All);
            // Runs only after every view has been added to Contents, so the loaded layout can find
            // each view by its name.
            windowLoad();
        }

        /// <summary>独自のメインフォームのウィンドウ初期化メソッド
        /// レベルに応じてウィンドウを初期化する
        /// </summary>
        /// <param name="level"></param>
        private void ResetWindow(ResetLevel level) {
            // Only the All level rebuilds the tab sets, drops the Excel format and disposes the
            // format table. The Excel level skips this block.
            if (level == ResetLevel.All) {
                ClearTabPage();
                consoleView.ClearTabPage();
                InitTabPage();
                consoleView.InitTabPage();
                Cache.ExcelFormat = null;
                if (Cache.FormatSet != null) {
                    Cache.FormatSet.Clear();
                    Cache.FormatSet.Dispose();
                    Cache.FormatSet = null;
                }
                // 新しいプロジェクトになるので、上書き保存先のファイル名も忘れる
                fileName = null;
            }
            // Both levels drop the profile and the loaded sheet tables, then empty the sheet combo
            // box, the item list and the sheet tree.
            Cache.Profile = null;
            if (Cache.ExcelSet != null) {
                Cache.ExcelSet.Clear();
                Cache.ExcelSet.Dispose();
                Cache.ExcelSet = null;
            }
            // Emptied so that sheet names from the previous workbook do not stay selectable for
            // the run button.
            tsc_sheet.Items.Clear();
            itemView.clearView();
            sheetView.clearView();
        }
        /// <summary>メインフォームのロードイベント
        /// メインフォームの初期化メソッドを呼び出す
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(System.Object sender , System.EventArgs e) {
            // Registers the views and restores the layout once the form's handle and controls
            // exist.
            InitializeWindow();
        }

        /// <summary>メインフォームのクロースイベント
        /// ウィンドウの設定情報を保存する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Closed(System.Object sender , System.EventArgs e) {
            // Writes the docking layout and the form settings to the paths in the application
            // settings. windowLoad reads them back at the next start.
            windowSave();
        }
        /// <summary>
        /// Sets the drag cursor to Copy only for a file drop whose first file is an .xls file. Any
        /// other data, or an empty file list, gets None, which refuses the drop.
        /// </summary>
        private void Form_DragEnter(object sender , System.Windows.Forms.DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] vals = (String[])e.Data.GetData(DataFormats.FileDrop,false);
                if (vals.Length > 0) {
                    // Only a first file with the ".xls" extension, in any case, is accepted.
                    // ".xlsx" is refused.
                    if (Path.GetExtension(vals[0]).Equals(".xls", StringComparison.OrdinalIgnoreCase)) {
                        e.Effect = DragDropEffects.Copy;
                    } else {
                        e.Effect = DragDropEffects.None;
                    }
                } else {
                    e.Effect = DragDropEffects.None;
                }
            } else {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>メインフォームにDragDropされたときに発生するイベント
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_DragDrop(object sender , DragEventArgs e) {
            // Only the first dropped file is read. Any other files in the drop are ignored.
            String[] vals = (String[])e.Data.GetData(DataFormats.FileDrop,false);
            if (vals.Length <= 0) {
                return;
            } else {
                try {
                    // A failed read is reported through ErrorProcess instead of leaving the drag
                    // handler with an exception.
                    ExcelRead(vals[0]);
                } catch (Exception ex) {
                    // エラーメッセージの表示
                    ErrorProcess(ex);
                }
            }

        }
        #endregion

        #region dmxイベント

        /// <summary>ビュー表示変更イベント
        /// 
        /// </summary>
        /// <param name="c"></param>
        /// <param name="cea"></param>
        private void DockingManager_ContentShown(Crownwood.Magic.Docking.Content c , EventArgs cea) {
            // c.Title is the name given at Contents.Add, so it matches the Const cases in
            // menuCheckedControl.
            menuCheckedControl(c.Title,true);
        }

        /// <summary>ビュー表示しないときに発生するイベント
        /// 
        /// </summary>
        /// <param name="c"></param>
        /// <param name="cea"></param>
        private void DockingManager_ContentHidden(Crownwood.Magic.Docking.Content c , EventArgs cea) {
            menuCheckedControl(c.Title,false);
        }

        /// <summary>コンテキストメニューを無効にする
        /// 
        /// </summary>
        /// <param name="pm"></param>
        /// <param name="cea"></param>
        private void DockingManager_ContextMenu(PopupMenu pm , CancelEventArgs cea) {
            // Cancelling stops the docking manager from showing its popup menu on the view title
            // bars.
            cea.Cancel = true;
        }
        #endregion dmxイベントの終わり

        #region メニューイベント

        /// <summary>
        /// タブページ追加イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnc_insert_Click(object sender , System.EventArgs e) {
            // タブページの挿入
            NewTabPage();
        }

        /// <summary>
        /// フォーマットタブの名前変更メニューイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnc_rename_Click(object sender , System.EventArgs e) {
            // The sender is the menu item. Its parent context menu's SourceControl is the tab
            // control that was right-clicked, and the selected index on it picks the tab to
            // rename.
            try {
                MenuItem mni = (MenuItem)sender;
                ContextMenu cmu = (ContextMenu)mni.Parent;
                TabControlEx tcl = (TabControlEx)cmu.SourceControl;
                string tabName = tcl.Text;
                // The current text is the starting value of the dialog. The edited name is applied
                // only when showNameDialog returns true, and then to the format tab and the
                // console tab at the same index.
                if (showNameDialog(Const.NAME_TITLE_TABNAME , ref tabName)) {
                    RenameTabPage(tabName , tcl.SelectedIndex);
                    // consoleViewのタブにも反映
                    consoleView.RenameTabPage(tabName , tcl.SelectedIndex);
                }

            } catch (Exception ex) {
                // エラーメッセージの表示
                ErrorProcess(ex);
            }
        }

        /// <summary>
        /// タブページ削除イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnc_delete_Click(object sender , System.EventArgs e) {
            try {
                MenuItem mni = (MenuItem)sender;
                ContextMenu cmu = (ContextMenu)mni.Parent;
                TabControlEx tcl = (TabControlEx)cmu.SourceControl;
                // タブが一つしかないときは終了
                if (tcl.TabPages.Count == 1) { return; }
                // The same index is removed from the console tabs so the two stay paired by
                // position. It is taken before the removal, which moves the selection.
                int index = tcl.SelectedIndex;
                this.RemoveTabPage(index);
                consoleView.RemoveTabPage(index);
            } catch (Exception ex) {
                // エラーメッセージの表示
                ErrorProcess(ex);
            }
        }

        /// <summary>
        /// Excelフォーマットの設定ダイアログを表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_setting_Click(object sender , System.EventArgs e) {
            // The dialog is shown modally. Nothing is read back from it here.
            SettingDialog dlg = new SettingDialog("");
            dlg.ShowDialog(this);
            
        }


        /// <summary>オプション項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_option_Click(object sender , System.EventArgs e) {
            // The Option item is hidden in InitializeComponent, so this handler runs only if that
            // item is made visible.
            OptionDialog dlg = new OptionDialog();
            dlg.ShowDialog(this);
        }

        /// <summary>バージョン情報の表示
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_version_Click(object sender , System.EventArgs e) {
            VersionDialog dlg = new VersionDialog();
            dlg.ShowDialog(this);
        }

        /// <summary>新規作成項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_new_Click(object sender , System.EventArgs e) {
            // A full reset also forgets fileName, so the next Save asks for a path just as Save As
            // does.
            ResetWindow(ResetLevel.All);
        }

        /// <summary>プロジェクトファイルを開示する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_open_Click(object sender , System.EventArgs e) {
            // The filter is set on each call because the same dialog is shared with the Excel open
            // item, which sets its own filter.
            ofd.Filter="Ayudaファイル|*.aya";
            if(ofd.ShowDialog(this)==DialogResult.OK){
                try {
                    // fileName is set only after a successful load. A failed load has already
                    // cleared it through the full reset inside openProFile, so Save will ask for a
                    // path.
                    openProFile(ofd.FileName);
                    fileName=ofd.FileName;
                } catch (Exception ex) {
                    // エラーメッセージの表示
                    ErrorProcess(ex);
                }
            }
        }

        /// <summary>Excelファイルを読み込む場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_excelOpen_Click(object sender , System.EventArgs e) {
            // The same dialog is shared with project open, so the filter is switched back to .xls
            // files here.
            ofd.Filter="Excelファイル|*.xls";
            if(ofd.ShowDialog(this)==DialogResult.OK){
                try {
                    ExcelRead(ofd.FileName);
                } catch (Exception ex) {
                    // エラーメッセージの表示
                    ErrorProcess(ex);
                }
            }
        }

        /// <summary>上書き保存する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_save_Click(object sender , System.EventArgs e) {
            // With no remembered path, after New or a failed open, Save acts as Save As. Otherwise
            // it overwrites the same file without showing a dialog.
            if(Utility.IsNull(fileName)){
                sfd.Filter="Ayudaファイル|*.aya";
                if(sfd.ShowDialog(this)==DialogResult.OK){
                    saveProFile(sfd.FileName);
                    fileName=sfd.FileName;
                }
            }else{
                saveProFile(fileName);
            }
        }
        /// <summary>名前をつけて保存する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_saveAs_Click(object sender, System.EventArgs e) {
            // Always prompts for a path, and then remembers it so that later Saves write to the
            // new file.
            sfd.Filter="Ayudaファイル|*.aya";
            if(sfd.ShowDialog(this)==DialogResult.OK){
                saveProFile(sfd.FileName);
                fileName=sfd.FileName;
            }
        }

        /// <summary>アプリケーションを終了する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_end_Click(object sender , System.EventArgs e) {
            // Closing raises Closed, which saves the window layout through windowSave.
            this.Close();
        }

        /// <summary>アイテム一覧ビューを表示する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_itemView_Click(object sender , System.EventArgs e) {
            // Contents is indexed by the same Const name that InitializeWindow used when adding
            // the view.
            dmx.DockingManager.ShowContent(dmx.DockingManager.Contents[Const.VIEW_NAME_ITEM]);   
        }

        /// <summary>関数一覧ビューを表示する場合の項目。
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_functionView_Click(object sender , System.EventArgs e) {
            dmx.DockingManager.ShowContent(dmx.DockingManager.Contents[Const.VIEW_NAME_FUNCTION]);
        }

        /// <summary>シート一覧ビューを表示する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_sheetView_Click(object sender , System.EventArgs e) {
            dmx.DockingManager.ShowContent(dmx.DockingManager.Contents[Const.VIEW_NAME_SHEET]);
        }

        /// <summary>アイテム設定ビューを表示する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_formatView_Click(object sender , System.EventArgs e) {
            dmx.DockingManager.ShowContent(dmx.DockingManager.Contents[Const.VIEW_NAME_FORMAT]);
        }

        /// <summary>コンソール画面を表示する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_consoleView_Click(object sender , System.EventArgs e) {
            dmx.DockingManager.ShowContent(dmx.DockingManager.Contents[Const.VIEW_NAME_CONSOLE]);
        }
        /// <summary>すべてのビューを表示する場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_showAll_Click(object sender , System.EventArgs e) {
            dmx.DockingManager.ShowAllContents();
        }
        /// <summary>すべてのビューを閉じる場合の項目
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mni_hideAll_Click(object sender , System.EventArgs e) {
            dmx.DockingManager.HideAllContents();
        }

        #endregion

        #region ツールボタンイベント
        private void tbr_ButtonClick(object sender , System.Windows.Forms.ToolBarButtonClickEventArgs e) { 
            
        }
        #endregion ツールボタンの終わり



        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components holds the image list, the tooltip, the main menu and the docking
            // extender, which were all created with it in InitializeComponent.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.cmu_tabControl = new System.Windows.Forms.ContextMenu();
            this.mnc_insert = new System.Windows.Forms.MenuItem();
            this.mnc_rename = new System.Windows.Forms.MenuItem();
            this.mnc_delete = new System.Windows.Forms.MenuItem();
            this.iml_toolber = new System.Windows.Forms.ImageList(this.components);
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.mnu = new System.Windows.Forms.MainMenu(this.components);
            this.mnt_file = new System.Windows.Forms.MenuItem();
            this.mni_new = new System.Windows.Forms.MenuItem();
            this.mni_open = new System.Windows.Forms.MenuItem();
            this.mni_fileLine1 = new System.Windows.Forms.MenuItem();
            this.mni_save = new System.Windows.Forms.MenuItem();
            this.mni_saveAs = new System.Windows.Forms.MenuItem();
            this.mni_fileLine2 = new System.Windows.Forms.MenuItem();
            this.mni_excelOpen = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mni_end = new System.Windows.Forms.MenuItem();
            this.mnt_show = new System.Windows.Forms.MenuItem();
            this.mni_itemView = new System.Windows.Forms.MenuItem();
            this.mni_functionView = new System.Windows.Forms.MenuItem();
            this.mni_sheetView = new System.Windows.Forms.MenuItem();
            this.mni_formatView = new System.Windows.Forms.MenuItem();
            this.mni_consoleView = new System.Windows.Forms.MenuItem();
            this.mni_showLine1 = new System.Windows.Forms.MenuItem();
            this.mni_showAll = new System.Windows.Forms.MenuItem();
            this.mni_hideAll = new System.Windows.Forms.MenuItem();
            this.mnt_tool = new System.Windows.Forms.MenuItem();
            this.mni_setting = new System.Windows.Forms.MenuItem();
            this.mni_option = new System.Windows.Forms.MenuItem();
            this.mnt_help = new System.Windows.Forms.MenuItem();
            this.mni_help = new System.Windows.Forms.MenuItem();
            this.mni_version = new System.Windows.Forms.MenuItem();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.pal_base = new System.Windows.Forms.Panel();
            this.tbc_format = new MyCtlLibrary.TabControlEx();
            this.tsp = new System.Windows.Forms.ToolStrip();
            this.tsb_Run = new System.Windows.Forms.ToolStripButton();
            this.tsc_sheet = new System.Windows.Forms.ToolStripComboBox();
            this.dmx = new DockingManagerExtender.DockingManagerExtender(this.components);
            this.sbr = new MyCtlLibrary.StatusBarEx();
            this.pal_base.SuspendLayout();
            this.tsp.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmu_tabControl
            // 
            this.cmu_tabControl.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnc_insert,
            this.mnc_rename,
            this.mnc_delete});
            // 
            // mnc_insert
            // 
            this.mnc_insert.Index = 0;
            this.mnc_insert.Text = "タブを追加";
            this.mnc_insert.Click += new System.EventHandler(this.mnc_insert_Click);
            // 
            // mnc_rename
            // 
            this.mnc_rename.Index = 1;
            this.mnc_rename.Text = "名前の変更";
            this.mnc_rename.Click += new System.EventHandler(this.mnc_rename_Click);
            // 
            // mnc_delete
            // 
            this.mnc_delete.Index = 2;
            this.mnc_delete.Text = "タブを削除";
            this.mnc_delete.Click += new System.EventHandler(this.mnc_delete_Click);
            // 
            // iml_toolber
            // 
            this.iml_toolber.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iml_toolber.ImageStream")));
            this.iml_toolber.TransparentColor = System.Drawing.Color.Transparent;
            this.iml_toolber.Images.SetKeyName(0, "");
            this.iml_toolber.Images.SetKeyName(1, "");
            this.iml_toolber.Images.SetKeyName(2, "");
            // 
            // mnu
            // 
            this.mnu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnt_file,
            this.mnt_show,
            this.mnt_tool,
            this.mnt_help});
            // 
            // mnt_file
            // 
            this.mnt_file.Index = 0;
            this.mnt_file.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mni_new,
            this.mni_open,
            this.mni_fileLine1,
            this.mni_save,
            this.mni_saveAs,
            this.mni_fileLine2,
            this.mni_excelOpen,
            this.menuItem1,
            this.mni_end});
            this.mnt_file.Text = "ファイル(&F)";
            // 
            // mni_new
            // 
            this.mni_new.Index = 0;
            this.mni_new.Text = "新規作成(&N)";
            this.mni_new.Click += new System.EventHandler(this.mni_new_Click);
            // 
            // mni_open
            // 
            this.mni_open.Index = 1;
            this.mni_open.Text = "ファイルを開く(&O)";
            this.mni_open.Click += new System.EventHandler(this.mni_open_Click);
            // 
            // mni_fileLine1
            // 
            this.mni_fileLine1.Index = 2;
            this.mni_fileLine1.Text = "-";
            // 
            // mni_save
            // 
            this.mni_save.Index = 3;
            this.mni_save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.mni_save.ShowShortcut = false;
            this.mni_save.Text = "上書き保存（&S)";
            this.mni_save.Click += new System.EventHandler(this.mni_save_Click);
            // 
            // mni_saveAs
            // 
            this.mni_saveAs.Index = 4;
            this.mni_saveAs.Text = "名前を付けて保存(&A)";
            this.mni_saveAs.Click += new System.EventHandler(this.mni_saveAs_Click);
            // 
            // mni_fileLine2
            // 
            this.mni_fileLine2.Index = 5;
            this.mni_fileLine2.Text = "-";
            // 
            // mni_excelOpen
            // 
            this.mni_excelOpen.Index = 6;
            this.mni_excelOpen.Text = "Excelファイルを読み込む(&E)";
            this.mni_excelOpen.Click += new System.EventHandler(this.mni_excelOpen_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 7;
            this.menuItem1.Text = "-";
            // 
            // mni_end
            // 
            this.mni_end.Index = 8;
            this.mni_end.Text = "終了(&X)";
            this.mni_end.Click += new System.EventHandler(this.mni_end_Click);
            // 
            // mnt_show
            // 
            this.mnt_show.Index = 1;
            this.mnt_show.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mni_itemView,
            this.mni_functionView,
            this.mni_sheetView,
            this.mni_formatView,
            this.mni_consoleView,
            this.mni_showLine1,
            this.mni_showAll,
            this.mni_hideAll});
            this.mnt_show.Text = "表示(&V)";
            // 
            // mni_itemView
            // 
            this.mni_itemView.Index = 0;
            this.mni_itemView.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
            this.mni_itemView.Text = "アイテムビュー";
            this.mni_itemView.Click += new System.EventHandler(this.mni_itemView_Click);
            // 
            // mni_functionView
            // 
            this.mni_functionView.Index = 1;
            this.mni_functionView.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftF;
            this.mni_functionView.Text = "関数ビュー";
            this.mni_functionView.Click += new System.EventHandler(this.mni_functionView_Click);
            // 
            // mni_sheetView
            // 
            this.mni_sheetView.Index = 2;
            this.mni_sheetView.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
            this.mni_sheetView.Text = "シートビュー";
            this.mni_sheetView.Click += new System.EventHandler(this.mni_sheetView_Click);
            // 
            // mni_formatView
            // 
            this.mni_formatView.Index = 3;
            this.mni_formatView.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
            this.mni_formatView.Text = "アイテム設定ビュー";
            this.mni_formatView.Click += new System.EventHandler(this.mni_formatView_Click);
            // 
            // mni_consoleView
            // 
            this.mni_consoleView.Index = 4;
            this.mni_consoleView.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
            this.mni_consoleView.Text = "コンソール";
            this.mni_consoleView.Click += new System.EventHandler(this.mni_consoleView_Click);
            // 
            // mni_showLine1
            // 
            this.mni_showLine1.Index = 5;
            this.mni_showLine1.Text = "-";
            // 
            // mni_showAll
            // 
            this.mni_showAll.Index = 6;
            this.mni_showAll.Text = "すべて開く";
            this.mni_showAll.Click += new System.EventHandler(this.mni_showAll_Click);
            // 
            // mni_hideAll
            // 
            this.mni_hideAll.Index = 7;
            this.mni_hideAll.Text = "すべて閉じる";
            this.mni_hideAll.Click += new System.EventHandler(this.mni_hideAll_Click);
            // 
            // mnt_tool
            // 
            this.mnt_tool.Index = 2;
            this.mnt_tool.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mni_setting,
            this.mni_option});
            this.mnt_tool.Text = "ツール(&T)";
            // 
            // mni_setting
            // 
            this.mni_setting.Index = 0;
            this.mni_setting.Text = "Excelフォーマット(&E)";
            this.mni_setting.Click += new System.EventHandler(this.mni_setting_Click);
            // 
            // mni_option
            // 
            this.mni_option.Index = 1;
            this.mni_option.Text = "オプション(&O)";
            this.mni_option.Visible = false;
            this.mni_option.Click += new System.EventHandler(this.mni_option_Click);
            // 
            // mnt_help
            // 
            this.mnt_help.Index = 3;
            this.mnt_help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mni_help,
            this.mni_version});
            this.mnt_help.Text = "ヘルプ(&H)";
            // 
            // mni_help
            // 
            this.mni_help.Index = 0;
            this.mni_help.Text = "ヘルプ(&H)";
            this.mni_help.Click += new System.EventHandler(this.mni_help_Click);
            // 
            // mni_version
            // 
            this.mni_version.Index = 1;
            this.mni_version.Text = "バージョン(&A)";
            this.mni_version.Click += new System.EventHandler(this.mni_version_Click);
            // 
            // ofd
            // 
            this.ofd.Filter = "Excelファイル|*.xls";
            // 
            // dmx
            // 
            this.dmx.SetADockingEnable(this.pal_base, false);
            this.dmx.SetCloseButton(this.pal_base, false);
            this.dmx.SetCloseOnHide(this.pal_base, false);
            this.pal_base.Controls.Add(this.tbc_format);
            this.pal_base.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dmx.SetDockingStyle(this.pal_base, System.Windows.Forms.DockStyle.Left);
            this.dmx.SetFullTitle(this.pal_base, "pal_base");
            this.dmx.SetIcon(this.pal_base, null);
            this.pal_base.Location = new System.Drawing.Point(0, 25);
            this.pal_base.Name = "pal_base";
            this.pal_base.Size = new System.Drawing.Size(608, 284);
            this.dmx.SetTabbedMode(this.pal_base, true);
            this.pal_base.TabIndex = 14;
            this.dmx.SetTitle(this.pal_base, "pal_base");
            // 
            // tbc_format
            // 
            this.dmx.SetADockingEnable(this.tbc_format, false);
            this.dmx.SetCloseButton(this.tbc_format, false);
            this.dmx.SetCloseOnHide(this.tbc_format, false);
            this.tbc_format.ContextMenu = this.cmu_tabControl;
            this.tbc_format.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dmx.SetDockingStyle(this.tbc_format, System.Windows.Forms.DockStyle.Left);
            this.dmx.SetFullTitle(this.tbc_format, "tbc_format");
            this.dmx.SetIcon(this.tbc_format, null);
            this.tbc_format.Location = new System.Drawing.Point(0, 0);
            this.tbc_format.Name = "tbc_format";
            this.tbc_format.SelectedIndex = 0;
            this.tbc_format.Size = new System.Drawing.Size(608, 284);
            this.dmx.SetTabbedMode(this.tbc_format, true);
            this.tbc_format.TabIndex = 4;
            this.dmx.SetTitle(this.tbc_format, "tbc_format");
            // 
            // tsp
            // 
            this.dmx.SetADockingEnable(this.tsp, false);
            this.dmx.SetCloseButton(this.tsp, false);
            this.dmx.SetCloseOnHide(this.tsp, false);
            this.dmx.SetDockingStyle(this.tsp, System.Windows.Forms.DockStyle.Left);
            this.dmx.SetFullTitle(this.tsp, "tsp");
            this.dmx.SetIcon(this.tsp, null);
            this.tsp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsb_Run,
            this.tsc_sheet});
            this.tsp.Location = new System.Drawing.Point(0, 0);
            this.tsp.Name = "tsp";
            this.tsp.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsp.Size = new System.Drawing.Size(608, 25);
            this.dmx.SetTabbedMode(this.tsp, true);
            this.tsp.TabIndex = 15;
            this.dmx.SetTitle(this.tsp, "tsp");
            // 
            // tsb_Run
            // 
            this.tsb_Run.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_Run.Image = global::Ayuda.Properties.Resources.run;
            this.tsb_Run.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_Run.Name = "tsb_Run";
            this.tsb_Run.Size = new System.Drawing.Size(23, 22);
            this.tsb_Run.Text = "実行";
            this.tsb_Run.Click += new System.EventHandler(this.tsb_Run_Click);
            // 
            // tsc_sheet
            // 
            this.tsc_sheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsc_sheet.Name = "tsc_sheet";
            this.tsc_sheet.Size = new System.Drawing.Size(121, 25);
            // 
            // dmx
            // 
            this.dmx.AutomaticStatePersistence = false;
            this.dmx.ContainerControl = this;
            this.dmx.InnerControl = this.pal_base;
            this.dmx.OuterControl = this.tsp;
            this.dmx.PlainTabBorder = false;
            this.dmx.VisualStyle = Crownwood.Magic.Common.VisualStyle.IDE;
            // 
            // sbr
            // 
            this.sbr.Location = new System.Drawing.Point(0, 309);
            this.sbr.Name = "sbr";
            this.sbr.ShowPanels = true;
            this.sbr.Size = new System.Drawing.Size(608, 16);
            this.sbr.TabIndex = 3;
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(608, 325);
            this.ContextMenu = this.cmu_tabControl;
            this.Controls.Add(this.pal_base);
            this.Controls.Add(this.tsp);
            this.Controls.Add(this.sbr);
            this.Menu = this.mnu;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Ayuda";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form_DragDrop);
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form_DragEnter);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.pal_base.ResumeLayout(false);
            this.tsp.ResumeLayout(false);
            this.tsp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion この下にその他のメソッドを加えて下さい
        #region 独自のメソッド

        /// <summary>ビューのメニューチェックを切替
        /// 
        /// </summary>
        /// <param name="viewName"></param>
        /// <param name="check"></param>
        private void menuCheckedControl(string viewName , bool check) { 
            // Titles that match no case, such as that of the DB view, which is never added to the
            // docking manager, leave the menu unchanged.
            switch (viewName) {

                case Const.VIEW_NAME_CONSOLE: //コンソールビュー
                    mni_consoleView.Checked = check;
                    break;

                case Const.VIEW_NAME_FORMAT:
                    mni_formatView.Checked = check;
                    break;

                case Const.VIEW_NAME_FUNCTION:
                    mni_functionView.Checked = check;
                    break;

                case Const.VIEW_NAME_ITEM:
                    mni_itemView.Checked = check;
                    break;

                case Const.VIEW_NAME_SHEET:
                    mni_sheetView.Checked = check;
                    break;
            }
        }

        /// <summary>
        /// Reads a workbook into the cache. The Excel-level reset runs first, so the sheet tables
        /// of the last workbook are gone before the new ones are added.
        /// </summary>
        private void ExcelRead(string path) {
            // ウィンドウリセット
            ResetWindow(ResetLevel.Excel);
            // ファイルオープン
            ExcelUtility exl = new ExcelUtility(conn);// データベースの送信のコントラクタ
            //Excelデータ読込み開始
            exl.bookRead(path);
            // The finally block closes the shared connection even when reading a sheet fails.
            // Exceptions still go on to the caller's catch.
            try {
                // シートの名前を取得
                StringCollection sheetNames = exl.getSheetName();
                // シートビューにを設定
                sheetView.setSheetNodes(Path.GetFileName(path) , sheetNames);
                // ステータスバーのセットアップ
                sbr.SetMaximum(sheetNames.Count);
                sbr.SetValue(0);
                sbr.SetStep(1);
                // シート取得ループ
                foreach (String str in sheetNames) {
                    // DataTableのコピー(シートのデータテーブル)
                    DataTable tbl = exl.sheetRead(str);
                    // The table is named after its sheet, so format can find it with
                    // Cache.ExcelSet.Tables[sheetName], using the text of the combo box.
                    tbl.TableName = str;
                    Cache.ExcelSet.Tables.Add(tbl);
                    // シートコンボボックスにシートの名前を登録
                    tsc_sheet.Items.Add(str);
                    // ステータスバー値の増加
                    sbr.PerformStep();
               
                }
                // 文字フォーマットも設定
                formatView.SetFormatTable();
                // Selects the first sheet so the run button has a sheet name at once. With no
                // sheets, index 0 is out of range on the empty combo box and the exception reaches
                // the caller's catch.
                tsc_sheet.SelectedIndex = 0;
            } finally {
                // セッションの終了処理(読込みに失敗しても接続を閉じる)
                conn.close();
            }
            // バインディング
            formatView.SetDataBinding(Cache.FormatSet , Const.DATATBL_NAME_FORMAT);
            // Binds the format view to the format table once the connection is closed, and
            // refreshes the item list from it.
            itemView.SetItem();
            // フォーマットの着色
            foreach (FormatPage fcl in tbc_format.TabPages) {
                // Recolours every template tab, because the items that could be recognised in the
                // text may have changed with the new workbook.
                fcl.textColorFormat();
            }
        }

        /// <summary>ウィンドウ設定の読込み
        /// 
        /// </summary>
        private void windowLoad() {
            // The path comes from the application settings. A saved layout that fails to load
            // shows every view instead. With no saved file, the layout embedded in the assembly is
            // used.
            string dockXmlPath = ConfigurationSettings.AppSettings["windowXml"];

            if (File.Exists(dockXmlPath)) {
                using (FileStream fs = new FileStream(dockXmlPath,FileMode.Open)) {
                    try {
                        dmx.LoadConfigFromStream(fs);
                    }catch (Exception) {
                        dmx.DockingManager.ShowAllContents();
                    }
                }
            } else {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                dmx.LoadConfigFromStream(myAssembly.GetManifestResourceStream("Ayuda.windowConfig.xml"));
            }

            // The form settings are applied only when their file exists. Otherwise nothing is
            // changed.
            string mainFormXml = ConfigurationSettings.AppSettings["mainFormXml"];
            if (File.Exists(mainFormXml)) {
                using (StreamReader sr = new StreamReader(mainFormXml)) {
                    loadConfig(sr.ReadToEnd());
                }
            } 
        }

        /// <summary>.ウィンドウのレイアウトの保存
        /// 
        /// </summary>
        private void windowSave() {
            // The folder for the file is prepared before FileMode.Create, which overwrites any
            // layout saved earlier.
            string dockXmlPath = ConfigurationSettings.AppSettings["windowXml"];
            Utility.folderExistsOrCreate(dockXmlPath);
            using (FileStream fs = new FileStream(dockXmlPath,FileMode.Create)) {
                dmx.SaveConfigToStream(fs);
            }

            string mainFormXml = ConfigurationSettings.AppSettings["mainFormXml"];
            Utility.folderExistsOrCreate(mainFormXml);
            // Opened with append set to false, so the settings file is replaced rather than
            // extended.
            using (StreamWriter sw = new StreamWriter(mainFormXml , false)) {
                sw.Write(saveConfig());
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Starts from an empty name. The accepted name is added to both tab sets, so a format tab
        /// and its console tab keep the same position.
        /// </summary>
        private void NewTabPage() {
            // タブの名前をダイヤログで取得
            string tabName = "";
            if (showNameDialog(Const.NAME_TITLE_TABNAME , ref tabName)) {
                AddTabPage(tabName);
                consoleView.AddTabPage(tabName);
            }
        }

        /// <summary>ビューのアイテムをフォーマットに挿入
        /// 
        /// </summary>
        /// <param name="view"></param>
        /// <param name="fxt"></param>
        public void itemInsert(ListViewEx view , FormatBox fxt) {

            // Nothing is inserted when no item is selected. When several are selected, only the
            // first is used.
            if (view.SelectedItems == null) { 
                return;
            }
            if (view.SelectedItems.Count <= 0) { 
                return ;    
            }
            string val = view.SelectedItems[0].Text;
            try {
                fxt.replaceSelectedText(val);
                // The caret moves past the inserted value. With SelectionStart 5 and a
                // five-character value, it ends at 10, and the selection is collapsed so the next
                // insert does not overwrite it.
                int pos = fxt.SelectionStart + val.Length;
                fxt.SelectionStart = pos;
                fxt.SelectionLength = 0;
                fxt.Focus();
                
            } catch (Exception ex) {
                // エラーメッセージの表示
                ErrorProcess(ex);
            }

        }

        /// <summary>Excelファイルを文字列に変換する。パース実行
        /// 
        /// </summary>
        /// <param name="sheetName"></param>
        public void format(string sheetName) {
            // 出力結果格納用
            StringCollection output = new StringCollection();
            StringCollection tabs = new StringCollection();

            // Returns silently when either tab set is missing or no workbook has been read.
            if (tbc_format == null || consoleView == null) return;

            if (Cache.ExcelSet.Tables.Count == 0) return;
            // フォームの各タブテキストを取得
            foreach (TabPage tp in tbc_format.TabPages) {
                // Each format tab's first control holds the template. Its plain Text, not the RTF,
                // is what gets filled.
                tabs.Add(tp.Controls[0].Text);
            }
            // タブのテキストからループ
            foreach (String template in tabs) {
                // 結果格納用
                StringBuilder result = new StringBuilder("");
                // Rows before StartRow are skipped. With StartRow 2 on a 10-row sheet, rows 2 to 9
                // are processed.
                for (int i = Cache.ExcelFormat.StartRow; i < Cache.ExcelSet.Tables[sheetName].Rows.Count; i++) {
                    DataRow excelRow = Cache.ExcelSet.Tables[sheetName].Rows[i];
                    StringBuilder rowText = new StringBuilder(template);
                    // A row with no key value gives no text at all, because the format row is
                    // looked up by that key.
                    if (excelRow[Cache.ExcelFormat.PrimaryKey] is DBNull) { continue; }// DBプライマリキーがDBnullのときはスキップ
                    #region 項目の置き換え
                    int k = -1;
                    // ColumnIndexs and ColumnNames are paired by position k. For ColumnNames[0] =
                    // "Code" and a cell holding "A1", each "$Code" in the row text becomes "A1". A
                    // cell that is not a string becomes empty.
                    foreach (object col in Cache.ExcelFormat.ColumnIndexs) {
                        k++;
                        // Excelのセルの値が空白の場合、nullをはじく
                        string val = excelRow[(int)col] as string;
                        if (val == null)
                            val = "";
                        rowText.Replace("$" + Cache.ExcelFormat.ColumnNames[k] , val);
                    }
                    #endregion 項目の置き換えの終わり

                    #region フォーマットの置き換え
                    // Find needs a primary key on the format table, which the schema written in
                    // saveProFile keeps. Rows whose key has no format row add nothing to the
                    // result.
                    DataRow row = Cache.FormatSet.Tables[0].Rows.Find(excelRow[Cache.ExcelFormat.PrimaryKey]); // プライマリキーで検索
                    if (row != null) {
                        // Every column of the matched format row replaces its "$" name in the same
                        // way. DBNull and non-string values become empty.
                        foreach (DataColumn column in Cache.FormatSet.Tables[0].Columns) {
                            string val = null;
                            if (!(row[column] is DBNull)) {
                                val = row[column] as string;
                            }
                            if (val == null) val = "";
                            rowText.Replace("$" + column.ColumnName , val);
                        }
                        result.Append(rowText);
                        // functionRun is run over the whole result collected so far after each
                        // row, so text from earlier rows passes through it again.
                        result = new StringBuilder(functionRun(result.ToString()));
                    }
                    #endregion フォーマットの置き換の終わり

                }
                // パースした文字列を追加
                output.Add(result.ToString());
            }
            // フォーマット結果を反映する。
            int outputIndex = 0;
            // Output is assigned by position, so the console tabs must match the format tabs one
            // for one in order. Extra console tabs make output[outputIndex] go out of range.
            foreach (TabPage c in consoleView.TabPages) {
                c.Controls[0].Text = output[outputIndex];
                outputIndex++;
            }
            // The completion message is shown even when no row matched.
            MessageBox.Show(this , "完了しました。" , "完了" , MessageBoxButtons.OK , MessageBoxIcon.Information);
        }

        /// <summary>プロジェクトファイルをセーブ
        /// 
        /// </summary>
        /// <param name="path"></param>
        public void saveProFile(string path) {
            // The docking layout is taken as UTF-8 bytes and read back into a string, so the
            // profile holds it as text.
            using (MemoryStream ms = new MemoryStream(dmx.DockingManager.SaveConfigToArray(Encoding.UTF8))) {
                ms.Seek(0,SeekOrigin.Begin);
                using (StreamReader sr = new StreamReader(ms)) {
                    Cache.Profile.WindowXml = sr.ReadToEnd();
                }
            }
            Cache.Profile.MainFormXml = saveConfig();
            using (StringWriter sw = new StringWriter()) {
                // The schema is written with the data, so the table structure and its primary key
                // come back when openProFile reads it with XmlReadMode.Auto.
                Cache.FormatSet.WriteXml(sw,XmlWriteMode.WriteSchema);
                Cache.Profile.FormatXml = sw.ToString();
            }
            // Both lists are cleared and refilled together, so TabNames[i] and Formatters[i]
            // describe the same tab, which is the pairing openProFile relies on.
            Cache.Profile.TabNames.Clear();
            Cache.Profile.Formatters.Clear();
            foreach (TabPage tp in tbc_format.TabPages) {
                Cache.Profile.TabNames.Add(tp.Text);
                FormatBox fb = (FormatBox)tp.Controls[0];
                // The RTF is saved rather than the plain text, so the colouring of the template is
                // kept in the project file.
                Cache.Profile.Formatters.Add(fb.Rtf);
            }
            Cache.Profile.ExcelFormatItemXml = Cache.ExcelFormat.saveXml();// Excelフォーマットテーブルを保存する
            Cache.Profile.save(path);
        }

        /// <summary>プロジェクトファイルの読込み
        /// 
        /// </summary>
        /// <param name="path"></param>
        public void openProFile(string path) {
            // A full reset runs before loading, so nothing from the current project survives into
            // the opened one.
            ResetWindow(ResetLevel.All);
            Cache.Profile.load(path);
            // The saved layout is applied only when the profile holds a non-empty one. Otherwise
            // the current layout stays.
            if (Cache.Profile.WindowXml != null && Cache.Profile.WindowXml.Length > 0) {
                dmx.LoadConfigFromStream(new MemoryStream(Encoding.UTF8.GetBytes(Cache.Profile.WindowXml)));
            }
            loadConfig(Cache.Profile.MainFormXml);

            if (Cache.Profile.FormatXml != null && Cache.Profile.FormatXml.Length > 0) {
                using (StringReader sr = new StringReader(Cache.Profile.FormatXml)) {
                    // データバインディング中のバインディン解除
                    formatView.SetDataBinding(null,null);
                    Cache.FormatSet.ReadXml(sr,XmlReadMode.Auto);
                    if (Cache.FormatSet.Tables.Count > 0) {
                        // データバインディングの再開
                        formatView.SetDataBinding(Cache.FormatSet,Const.DATATBL_NAME_FORMAT);

                    }
                    itemView.SetItem();
                }
            }

            // The tab sets are rebuilt from the profile, with one console tab for each format tab
            // so that the two stay paired by position.
            ClearTabPage();
            consoleView.ClearTabPage();
            if (Cache.Profile.TabNames != null) {
                for (int i = 0; i < Cache.Profile.TabNames.Count; i++) {
                    string tabname = Cache.Profile.TabNames[i] as string;
                    string text = Cache.Profile.Formatters[i] as string;
                    AddTabPage(tabname,text);
                    // コンソールのタブも追加
                    consoleView.AddTabPage(tabname);
                }
            } else {
                // A profile without tab names falls back to one default tab in each set.
                InitTabPage();
                consoleView.InitTabPage();
            }
            // The Excel format saved by saveProFile is restored last, after the tabs.
            Cache.ExcelFormat.loadXml(Cache.Profile.ExcelFormatItemXml);
        }

        /// <summary>ITabControlの実装
        /// タブの初期化
        /// </summary>
        public void InitTabPage() {
            // Leaves exactly one tab, named by Const.TAB_NAME_DEF.
            ClearTabPage();
            AddTabPage(Const.TAB_NAME_DEF);
        }

        /// <summary>ITabControlの実装
        /// タブのクリア
        /// </summary>
        public void ClearTabPage() {
            tbc_format.TabPages.Clear();
        }

        /// <summary>ITabControlの実装
        /// タブを追加する
        /// </summary>
        /// <param name="tabName"></param>
        public void AddTabPage(string tabName) {
            // Each page is a FormatPage. The casts elsewhere take its first control as the
            // FormatBox.
            tbc_format.TabPages.Add(new FormatPage(tabName));
        }

        /// <summary>ITabControlの実装
        /// テキスト付きでタブページを追加する
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="text"></param>
        public void AddTabPage(string tabName , string text) {
            tbc_format.TabPages.Add(new FormatPage(tabName , text));
        }

        /// <summary>ITabControlの実装
        /// タブを削除
        /// </summary>
        /// <param name="index"></param>
        public void RemoveTabPage(int index) {
            tbc_format.TabPages.RemoveAt(index);
        }

        /// <summary>
        /// ITabControlの実装
        /// タブページの名前を変更
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="index"></param>
        public void RenameTabPage(string tabName , int index) {
            tbc_format.TabPages[index].Text = tabName;
        }

        /// <summary>
        /// アイテム一覧ビューをダブルクリックしたときのイベント。選択されたタブへitemを挿入。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void itemView_DoubleClick(object sender , EventArgs e) {
            // Inserts into the FormatBox of the tab that is selected at the moment of the
            // double-click.
            FormatBox fxt = (FormatBox)tbc_format.SelectedTab.Controls[0];
            itemInsert(itemView,fxt);
        }

        /// <summary>
        /// 関数ビューをダブルクリックしたときのイベント。選択されたタブへ関数を挿入。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void functionView_DoubleClick(object sender , EventArgs e) {
            FormatBox fxt = (FormatBox)tbc_format.SelectedTab.Controls[0];
            itemInsert(functionView,fxt);
        }
        private void tsb_Run_Click(object sender , EventArgs e) {
            // The combo box text is a sheet name that ExcelRead also used as the table name.
            format(tsc_sheet.Text);
        }
        /// <summary>StringをPARSEする
        /// 
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private string functionRun(string val) {
            // Evaluates the function calls written in a template and returns the text with each
            // call replaced by its result.
            int locStart = -1; //()開始位置
            int locClose = -1; //()終了

            string fncName = "";
            foreach (ListViewItem item in functionView.Items) {
                // Each function-view item's text is matched against the template with its last
                // character dropped, so an item ending in ")" is searched for as its name plus the
                // opening parenthesis. The first item found in the list is handled here, and the
                // text is then run again for the other calls.
                locStart = val.IndexOf(item.Text.Substring(0 , item.Text.Length - 1));
                if (locStart != -1) {
                    fncName = "Ayuda.Functions." + item.Text.Substring(1 , item.Text.Length - 3) + "Fnc";
                    locClose = locStart + item.Text.Length - 2;
                    break;
                }
            }

            // ループを抜けた

            if (locStart != -1) {               
                // The closing parenthesis is the ")" that matches the opening one, so a nested
                // call stays inside the argument. If no ")" matches, the text is returned
                // unchanged.
                int locEnd = -1;
                // For "#Upper(#Lower(a))", the "(" of the inner call raises the depth to 1. Its
                // ")" lowers it to 0, and the last ")" ends the argument.
                for (int i = locClose + 1, depth = 0; i < val.Length && locEnd == -1; i++) {
                    if (val[i] == '(') { depth++; }
                    else if (val[i] == ')') { if (depth == 0) { locEnd = i; } else { depth--; } }
                }
                if (locEnd != -1) {
                    // The argument is evaluated first, so nested calls are resolved from the
                    // inside out before the outer function receives their result.
                    String resultStr = functionRun(val.Substring(locClose+1 , locEnd - locClose -1));
                    // A type name without an assembly is looked up in the calling assembly. The
                    // class found must derive from BaseFnc and have a constructor with no
                    // parameters.
                    Type type=Type.GetType(fncName);
                    Console.WriteLine(fncName + "Fnc");
                    BaseFnc fnc = (BaseFnc)Activator.CreateInstance(type);
                    // String.Replace swaps every occurrence of the matched call text, not only the
                    // one at locStart. The result is run again, so the other calls in the text
                    // are evaluated too.
                    val=functionRun(val.Replace(val.Substring(locStart , locEnd - locStart + 1) , fnc.function(resultStr)));
                } 
            }
            // Returned unchanged when no function name is found, or when its call has no closing
            // parenthesis.
            return val;
        }
        #endregion この下に独自のメソッドを加えて下さい

        private void mni_help_Click(object sender, EventArgs e) {
            // Shows the help dialog modally, owned by this form.
            HelpDialog dlg = new HelpDialog();
            dlg.ShowDialog(this);
        }
    }
}
