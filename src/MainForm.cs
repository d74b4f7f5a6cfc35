/*
 * Backs up a save folder by copying it into a new subfolder of a backup folder, named with the
 * current time as yyyyMMddHHmmss, and restores by deleting the save folder and copying a chosen
 * backup back in its place. Both paths are read from the two text boxes at the moment each action
 * runs. These paths and the last restored folder name are kept in Settings: they are loaded by the
 * constructor and saved after each backup and each restore. Selecting the Restore or Delete tab
 * rebuilds a table from the backup folder's subfolder names and binds it to that tab's grid. The
 * grids show only the formatted Date column, while the handlers read the hidden DateData column,
 * which holds the raw folder name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SaveDataBackupA16.Properties;

namespace SaveDataBackupA16 {
    public class MainForm : Form {
        /// <summary>
        /// Folder name of the backup restored last. It stays null until a non-empty value is loaded
        /// from Settings or a restore sets it, and it drives both the preselected restore row and
        /// the "last restore" label.
        /// </summary>
        private string _lastRestoreData;
        /// <summary>
        /// Rebuilt by GetGridData on every switch to the Restore or Delete tab, so both grids bind
        /// to whichever copy was built last.
        /// </summary>
        DataTable _gridDataList;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            SaveFolderButton = new System.Windows.Forms.Button();
            BackupFolderButton = new System.Windows.Forms.Button();
            SaveFolderLabel = new System.Windows.Forms.Label();
            SaveFolderTextBox = new System.Windows.Forms.TextBox();
            BackupFolderTextBox = new System.Windows.Forms.TextBox();
            BackupFolderLabel = new System.Windows.Forms.Label();
            MainTabControl = new System.Windows.Forms.TabControl();
            RunTabpage = new System.Windows.Forms.TabPage();
            RunButton = new System.Windows.Forms.Button();
            RestoreTabPage = new System.Windows.Forms.TabPage();
            splitContainer2 = new System.Windows.Forms.SplitContainer();
            RestoreDataGridView = new System.Windows.Forms.DataGridView();
            DateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            LastRestoreDataLabel = new System.Windows.Forms.Label();
            LastRestoreLabel = new System.Windows.Forms.Label();
            RestoreButton = new System.Windows.Forms.Button();
            DeleteTabPage = new System.Windows.Forms.TabPage();
            splitContainer3 = new System.Windows.Forms.SplitContainer();
            DeleteDataGridView = new System.Windows.Forms.DataGridView();
            DeleteDateTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DeleteButton = new System.Windows.Forms.Button();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            MainTabControl.SuspendLayout();
            RunTabpage.SuspendLayout();
            RestoreTabPage.SuspendLayout();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(RestoreDataGridView)).BeginInit();
            DeleteTabPage.SuspendLayout();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(DeleteDataGridView)).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // SaveFolderButton
            // 
            SaveFolderButton.Location = new System.Drawing.Point(572, 10);
            SaveFolderButton.Name = "SaveFolderButton";
            SaveFolderButton.Size = new System.Drawing.Size(25, 23);
            SaveFolderButton.TabIndex = 0;
            SaveFolderButton.Text = "...";
            SaveFolderButton.UseVisualStyleBackColor = true;
            SaveFolderButton.Click += new System.EventHandler(SaveFolderButton_Click);
            // 
            // BackupFolderButton
            // 
            BackupFolderButton.Location = new System.Drawing.Point(572, 39);
            BackupFolderButton.Name = "BackupFolderButton";
            BackupFolderButton.Size = new System.Drawing.Size(25, 23);
            BackupFolderButton.TabIndex = 1;
            BackupFolderButton.Text = "...";
            BackupFolderButton.UseVisualStyleBackColor = true;
            BackupFolderButton.Click += new System.EventHandler(BackupFolderButton_Click);
            // 
            // SaveFolderLabel
            // 
            SaveFolderLabel.AutoSize = true;
            SaveFolderLabel.Location = new System.Drawing.Point(22, 15);
            SaveFolderLabel.Name = "SaveFolderLabel";
            SaveFolderLabel.Size = new System.Drawing.Size(62, 12);
            SaveFolderLabel.TabIndex = 2;
            SaveFolderLabel.Text = "save folder";
            // 
            // SaveFolderTextBox
            // 
            SaveFolderTextBox.Location = new System.Drawing.Point(111, 12);
            SaveFolderTextBox.Name = "SaveFolderTextBox";
            SaveFolderTextBox.Size = new System.Drawing.Size(455, 19);
            SaveFolderTextBox.TabIndex = 3;
            // 
            // BackupFolderTextBox
            // 
            BackupFolderTextBox.Location = new System.Drawing.Point(111, 41);
            BackupFolderTextBox.Name = "BackupFolderTextBox";
            BackupFolderTextBox.Size = new System.Drawing.Size(455, 19);
            BackupFolderTextBox.TabIndex = 5;
            // 
            // BackupFolderLabel
            // 
            BackupFolderLabel.AutoSize = true;
            BackupFolderLabel.Location = new System.Drawing.Point(22, 44);
            BackupFolderLabel.Name = "BackupFolderLabel";
            BackupFolderLabel.Size = new System.Drawing.Size(74, 12);
            BackupFolderLabel.TabIndex = 4;
            BackupFolderLabel.Text = "backup folder";
            // 
            // MainTabControl
            // 
            MainTabControl.Controls.Add(RunTabpage);
            MainTabControl.Controls.Add(RestoreTabPage);
            MainTabControl.Controls.Add(DeleteTabPage);
            MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            MainTabControl.Location = new System.Drawing.Point(0, 0);
            MainTabControl.Name = "MainTabControl";
            MainTabControl.SelectedIndex = 0;
            MainTabControl.Size = new System.Drawing.Size(641, 365);
            MainTabControl.TabIndex = 6;
            MainTabControl.TabIndexChanged += new System.EventHandler(MainTabControl_TabIndexChanged);
            MainTabControl.SelectedIndexChanged += new System.EventHandler(MainTabControl_SelectedIndexChanged);
            // 
            // RunTabpage
            // 
            RunTabpage.Controls.Add(RunButton);
            RunTabpage.Location = new System.Drawing.Point(4, 22);
            RunTabpage.Name = "RunTabpage";
            RunTabpage.Padding = new System.Windows.Forms.Padding(3);
            RunTabpage.Size = new System.Drawing.Size(633, 339);
            RunTabpage.TabIndex = 0;
            RunTabpage.Text = "Run";
            RunTabpage.UseVisualStyleBackColor = true;
            // 
            // RunButton
            // 
            RunButton.Location = new System.Drawing.Point(518, 19);
            RunButton.Name = "RunButton";
            RunButton.Size = new System.Drawing.Size(75, 23);
            RunButton.TabIndex = 6;
            RunButton.Text = "backup";
            RunButton.UseVisualStyleBackColor = true;
            RunButton.Click += new System.EventHandler(RunButton_Click);
            // 
            // RestoreTabPage
            // 
            RestoreTabPage.Controls.Add(splitContainer2);
            RestoreTabPage.Location = new System.Drawing.Point(4, 22);
            RestoreTabPage.Name = "RestoreTabPage";
            RestoreTabPage.Padding = new System.Windows.Forms.Padding(3);
            RestoreTabPage.Size = new System.Drawing.Size(633, 339);
            RestoreTabPage.TabIndex = 1;
            RestoreTabPage.Text = "Restore";
            RestoreTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer2.Location = new System.Drawing.Point(3, 3);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(RestoreDataGridView);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(LastRestoreDataLabel);
            splitContainer2.Panel2.Controls.Add(LastRestoreLabel);
            splitContainer2.Panel2.Controls.Add(RestoreButton);
            splitContainer2.Size = new System.Drawing.Size(627, 333);
            splitContainer2.SplitterDistance = 286;
            splitContainer2.TabIndex = 0;
            // 
            // RestoreDataGridView
            // 
            RestoreDataGridView.AllowUserToAddRows = false;
            RestoreDataGridView.AllowUserToDeleteRows = false;
            RestoreDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            RestoreDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DateColumn });
            RestoreDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            RestoreDataGridView.Location = new System.Drawing.Point(0, 0);
            RestoreDataGridView.MultiSelect = false;
            RestoreDataGridView.Name = "RestoreDataGridView";
            RestoreDataGridView.ReadOnly = true;
            RestoreDataGridView.RowTemplate.Height = 21;
            RestoreDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            RestoreDataGridView.Size = new System.Drawing.Size(627, 286);
            RestoreDataGridView.TabIndex = 0;
            // 
            // DateColumn
            // 
            DateColumn.DataPropertyName = "Date";
            DateColumn.HeaderText = "Date";
            DateColumn.Name = "DateColumn";
            DateColumn.ReadOnly = true;
            DateColumn.Width = 300;
            // 
            // LastRestoreDataLabel
            // 
            LastRestoreDataLabel.AutoSize = true;
            LastRestoreDataLabel.Location = new System.Drawing.Point(102, 15);
            LastRestoreDataLabel.Name = "LastRestoreDataLabel";
            LastRestoreDataLabel.Size = new System.Drawing.Size(0, 12);
            LastRestoreDataLabel.TabIndex = 2;
            // 
            // LastRestoreLabel
            // 
            LastRestoreLabel.AutoSize = true;
            LastRestoreLabel.Location = new System.Drawing.Point(17, 15);
            LastRestoreLabel.Name = "LastRestoreLabel";
            LastRestoreLabel.Size = new System.Drawing.Size(64, 12);
            LastRestoreLabel.TabIndex = 1;
            LastRestoreLabel.Text = "last restore";
            // 
            // RestoreButton
            // 
            RestoreButton.Location = new System.Drawing.Point(547, 12);
            RestoreButton.Name = "RestoreButton";
            RestoreButton.Size = new System.Drawing.Size(75, 23);
            RestoreButton.TabIndex = 0;
            RestoreButton.Text = "restore";
            RestoreButton.UseVisualStyleBackColor = true;
            RestoreButton.Click += new System.EventHandler(RestoreButton_Click);
            // 
            // DeleteTabPage
            // 
            DeleteTabPage.Controls.Add(splitContainer3);
            DeleteTabPage.Location = new System.Drawing.Point(4, 22);
            DeleteTabPage.Name = "DeleteTabPage";
            DeleteTabPage.Size = new System.Drawing.Size(633, 339);
            DeleteTabPage.TabIndex = 2;
            DeleteTabPage.Text = "Delete";
            DeleteTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer3.Location = new System.Drawing.Point(0, 0);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(DeleteDataGridView);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(DeleteButton);
            splitContainer3.Size = new System.Drawing.Size(633, 339);
            splitContainer3.SplitterDistance = 299;
            splitContainer3.TabIndex = 0;
            // 
            // DeleteDataGridView
            // 
            DeleteDataGridView.AllowUserToAddRows = false;
            DeleteDataGridView.AllowUserToDeleteRows = false;
            DeleteDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DeleteDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DeleteDateTextBoxColumn });
            DeleteDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            DeleteDataGridView.Location = new System.Drawing.Point(0, 0);
            DeleteDataGridView.Name = "DeleteDataGridView";
            DeleteDataGridView.ReadOnly = true;
            DeleteDataGridView.RowTemplate.Height = 21;
            DeleteDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DeleteDataGridView.Size = new System.Drawing.Size(633, 299);
            DeleteDataGridView.TabIndex = 1;
            // 
            // DeleteDateTextBoxColumn
            // 
            DeleteDateTextBoxColumn.DataPropertyName = "Date";
            DeleteDateTextBoxColumn.HeaderText = "Date";
            DeleteDateTextBoxColumn.Name = "DeleteDateTextBoxColumn";
            DeleteDateTextBoxColumn.ReadOnly = true;
            DeleteDateTextBoxColumn.Width = 300;
            // 
            // DeleteButton
            // 
            DeleteButton.Location = new System.Drawing.Point(550, 5);
            DeleteButton.Name = "DeleteButton";
            DeleteButton.Size = new System.Drawing.Size(75, 23);
            DeleteButton.TabIndex = 0;
            DeleteButton.Text = "Delete";
            DeleteButton.UseVisualStyleBackColor = true;
            DeleteButton.Click += new System.EventHandler(DeleteButton_Click);
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(SaveFolderTextBox);
            splitContainer1.Panel1.Controls.Add(SaveFolderLabel);
            splitContainer1.Panel1.Controls.Add(BackupFolderButton);
            splitContainer1.Panel1.Controls.Add(BackupFolderLabel);
            splitContainer1.Panel1.Controls.Add(BackupFolderTextBox);
            splitContainer1.Panel1.Controls.Add(SaveFolderButton);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(MainTabControl);
            splitContainer1.Size = new System.Drawing.Size(641, 443);
            splitContainer1.SplitterDistance = 74;
            splitContainer1.TabIndex = 7;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(641, 443);
            Controls.Add(splitContainer1);
            Name = "MainForm";
            Text = "SaveDataBackupA16";
            MainTabControl.ResumeLayout(false);
            RunTabpage.ResumeLayout(false);
            RestoreTabPage.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            splitContainer2.Panel2.PerformLayout();
            splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(RestoreDataGridView)).EndInit();
            DeleteTabPage.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(DeleteDataGridView)).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

        private Button SaveFolderButton;
        private Button BackupFolderButton;
        private Label SaveFolderLabel;
        private TextBox SaveFolderTextBox;
        private TextBox BackupFolderTextBox;
        private Label BackupFolderLabel;
        private TabControl MainTabControl;
        private TabPage RunTabpage;
        private Button RunButton;
        private TabPage RestoreTabPage;
        private SplitContainer splitContainer2;
        private DataGridView RestoreDataGridView;
        private DataGridViewTextBoxColumn DateColumn;
        private SplitContainer splitContainer1;
        private Label LastRestoreDataLabel;
        private Label LastRestoreLabel;
        private Button RestoreButton;
        private TabPage DeleteTabPage;
        private SplitContainer splitContainer3;
        private DataGridView DeleteDataGridView;
        private DataGridViewTextBoxColumn DeleteDateTextBoxColumn;
        private Button DeleteButton;

        /// <summary>
        /// 設定ロード
        /// </summary>
        private void LoadSetting() {

            SaveFolderTextBox.Text = Settings.Default.AllSaveDataFolder;
            BackupFolderTextBox.Text = Settings.Default.AllBackupFolder;

            // Only a non-empty stored value replaces the field, so the setting's default of ""
            // leaves _lastRestoreData null.
            if (Settings.Default.AllLastRestoreData != string.Empty) {
                _lastRestoreData = Settings.Default.AllLastRestoreData;
            }
        }
        /// <summary>
        /// 設定を記憶する
        /// </summary>
        private void SaveSetting() {

            Settings.Default.AllSaveDataFolder = SaveFolderTextBox.Text;
            Settings.Default.AllBackupFolder = BackupFolderTextBox.Text;

            // A null or empty value is not written, so a timestamp stored by an earlier restore is
            // kept rather than cleared.
            if (_lastRestoreData != null &&
            _lastRestoreData != string.Empty) {

                Settings.Default.AllLastRestoreData = _lastRestoreData;
            }
            // Typed paths are persisted only here, and this runs only after a backup or restore;
            // paths edited without running either are not saved.
            Settings.Default.Save();
        }


        /// <summary>
        /// constructor
        /// </summary>
        public MainForm() {

            InitializeComponent();

            // With auto-generation off, binding the two-column table shows only the designer's
            // Date column, while DateData stays reachable through each row's DataBoundItem.
            RestoreDataGridView.AutoGenerateColumns = false;
            DeleteDataGridView.AutoGenerateColumns = false;

            // 設定を記憶しているかもしれないのでロードする
            LoadSetting();
        }


        /// <summary>
        /// フォルダ選択画面表示
        /// </summary>
        /// <param name="textBox">選択結果を表示するテキスト</param>
        private void ShowFolderBrowser(TextBox textBox) {

            using (FolderBrowserDialog folderBrowser = new FolderBrowserDialog()) {

                // Cancelling the dialog leaves the text box unchanged.
                if (folderBrowser.ShowDialog() == DialogResult.OK) {
                    textBox.Text = folderBrowser.SelectedPath;
                }
            }
        }

        /// <summary>
        /// 「datasaveフォルダ表示」ボタン
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベント引数</param>
        private void SaveFolderButton_Click(object sender, EventArgs e) {
            // フォルダ選択画面を表示
            ShowFolderBrowser(SaveFolderTextBox);
        }

        /// <summary>
        /// 「バックアップフォルダ表示」ボタン
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベント引数</param>
        private void BackupFolderButton_Click(object sender, EventArgs e) {
            // フォルダ選択画面を表示
            ShowFolderBrowser(BackupFolderTextBox);
        }

        /// <summary>
        /// ディレクトリ作成
        /// </summary>
        /// <param name="dirPath">対象のディレクトリ</param>
        public void CheckAndCreateDirectory(string dirPath) {

            //ディレクトリがなければ作成する
            if (Directory.Exists(dirPath) == false) {
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// ディレクトリのコピー
        /// </summary>
        /// <param name="sourceDirName">コピー元</param>
        /// <param name="destDirName">コピー先</param>
        public void CopyDirectory(string sourceDirName, string destDirName) {
            //コピー先のディレクトリがなければ作成する
            if (!Directory.Exists(destDirName)) {
                // Attributes are copied only when the destination is newly created; an existing
                // destination keeps its own attributes.
                Directory.CreateDirectory(destDirName);
                //属性もコピー
                File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
            }

            // A trailing separator is ensured so that plain concatenation forms child paths, for
            // example "dest" plus "a.sav" becomes "dest\a.sav" on Windows.
            if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar) {
                destDirName = destDirName + Path.DirectorySeparatorChar;
            }

            //コピー元のディレクトリにあるファイルをコピー先のディレクトリにコピー
            string[] files = Directory.GetFiles(sourceDirName);
            foreach (string file in files) {
                // Overwrite is on, so files with the same name at the destination are replaced,
                // and files that exist only at the destination are left in place.
                File.Copy(file, destDirName + Path.GetFileName(file), true);
            }

            //コピー元のディレクトリにあるディレクトリについて、再帰的に呼び出す
            string[] dirs = Directory.GetDirectories(sourceDirName);
            foreach (string dir in dirs) {
                // Subfolders are copied depth-first, one call per nesting level.
                CopyDirectory(dir, destDirName + Path.GetFileName(dir));
            }
        }


        /// <summary>
        /// 「RUN」ボタン
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベント引数</param>
        private void RunButton_Click(object sender, EventArgs e) {

            // バックアップ先のディレクトリを作成
            CheckAndCreateDirectory(BackupFolderTextBox.Text);

            // The time is taken once and formatted to whole seconds. Two backups started within
            // the same second map to the same folder, and the second copy overwrites matching
            // files of the first.
            DateTime newTime = DateTime.Now;

            // バックアップ元
            string sourceDir = SaveFolderTextBox.Text;
            // バックアップ先
            string destDir = BackupFolderTextBox.Text + Path.DirectorySeparatorChar + newTime.ToString("yyyyMMddHHmmss");

            // バックアップ
            CopyDirectory(sourceDir, destDir);

            // 設定を保存
            SaveSetting();

            // Reached only when the copy and the settings save finish without throwing.
            MessageBox.Show("complete");
        }

        /// <summary>
        /// グリッドデータの取得
        /// </summary>
        private DataTable GetGridData() {

            // The table has two string columns: Date, the display text, and DateData, the folder
            // name used to build paths.
            DataTable returnData = new DataTable();


            DataColumn column;
            column = returnData.Columns.Add();
            column.ColumnName = "Date";
            column.DataType = typeof(System.String);

            column = returnData.Columns.Add();
            column.ColumnName = "DateData";
            column.DataType = typeof(System.String);

            // Every subfolder of the backup folder whose name is in yyyyMMddHHmmss form is listed;
            // other folders are no backups and are skipped.
            string[] directories = Directory.GetDirectories(BackupFolderTextBox.Text);

            // Rows keep the order returned by Directory.GetDirectories; no sort is applied.
            foreach (string dir in directories) {

                DataRow newRow = returnData.NewRow();

                string dateData = Path.GetFileName(dir);
                DateTime date;
                // Only names that match the format exactly under the invariant culture become
                // rows. Any other subfolder is skipped, so the later ParseExact calls on DateData
                // cannot meet a malformed value.
                if (!DateTime.TryParseExact(dateData, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)) {
                    continue;
                }
                newRow["DateData"] = dateData;
                newRow["Date"] = date
                    .ToString("dd.MM.yyyy HH:mm:ss", Application.CurrentCulture);

                returnData.Rows.Add(newRow);

            }

            return returnData;
        }

        /// <summary>
        /// 復元するという行を選択
        /// </summary>
        public void SetCurrentRestoreRow() {
            // Must run after the grid's DataSource is set. Each row whose DateData equals
            // _lastRestoreData becomes current, which selects the whole row under FullRowSelect;
            // if none matches, the selection is left as the binding set it.
            foreach (DataGridViewRow row in RestoreDataGridView.Rows) {
                if (((DataRowView)row.DataBoundItem).Row["DateData"].ToString() == _lastRestoreData) {

                    RestoreDataGridView.CurrentCell =
                            row.Cells[0];
                }
            }
        }

        private void MainTabControl_TabIndexChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// 「復元」ボタン
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベント引数</param>
        private void RestoreButton_Click(object sender, EventArgs e) {


            // 選択した行の取得
            foreach (DataGridViewRow row in RestoreDataGridView.SelectedRows) {

                // 最後に復旧した日付を保持
                _lastRestoreData = ((DataRowView)row.DataBoundItem).Row["DateData"].ToString();

                // 復旧先
                string destDir = SaveFolderTextBox.Text;
                // 復旧元
                string sourceDir = BackupFolderTextBox.Text + Path.DirectorySeparatorChar + _lastRestoreData;

                // 復旧の仕方として一旦セーブデータのフォルダを削除してコピーする
                if (Directory.Exists(destDir)) {
                    // The recursive delete removes everything in the save folder, including files
                    // that are not in the backup.
                    Directory.Delete(destDir, true);
                }
                // The save folder is deleted first and then rebuilt from the backup, so files
                // added since the backup do not survive; if the copy fails, the save folder stays
                // missing or partly filled until a later restore rebuilds it.
                CopyDirectory(sourceDir, destDir);

                // ラベル表示
                if (_lastRestoreData != null &&
                        _lastRestoreData != string.Empty) {

                    // The label is updated right after a successful copy, so it shows the backup
                    // just restored.
                    LastRestoreDataLabel.Text = DateTime.ParseExact(_lastRestoreData, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)
                    .ToString("dd.MM.yyyy HH:mm:ss", Application.CurrentCulture);
                }

                // Only the first selected row is restored.
                break;

            }

            // 現在復元しているセーブデータの日付を記憶する
            SaveSetting();

            // This runs even when no row was selected. In that case SaveSetting still stores the
            // current paths, and the message still appears.
            MessageBox.Show("complete");
        }

        /// <summary>
        /// 選択したデータを削除
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベント引数</param>
        private void DeleteButton_Click(object sender, EventArgs e) {



            // 選択した行の取得
            foreach (DataGridViewRow row in DeleteDataGridView.SelectedRows) {

                // 削除対象のフォルダ取得
                string targetDate = ((DataRowView)row.DataBoundItem).Row["DateData"].ToString();
                // Built the same way as the backup path in RunButton_Click, so it points at the
                // folder the row came from.
                string targetDirName = BackupFolderTextBox.Text + Path.DirectorySeparatorChar + targetDate;

                // 削除
                Directory.Delete(targetDirName, true);

                // 画面
                ((DataRowView)row.DataBoundItem).Delete();

            }
        }

        /// <summary>
        /// Each switch to Restore or Delete re-reads the backup folder, so backups created or
        /// removed since the last switch appear. Selecting the Run tab loads nothing.
        /// </summary>
        private void MainTabControl_SelectedIndexChanged(object sender, EventArgs e) {
            // 「復元」タブをクリックした場合
            if (MainTabControl.SelectedTab == RestoreTabPage) {

                // バックアップフォルダがなければ作成する
                CheckAndCreateDirectory(BackupFolderTextBox.Text);

                // The backup folder is created first so that GetDirectories finds an existing
                // folder even on first use.
                _gridDataList = GetGridData();

                RestoreDataGridView.DataSource = _gridDataList;

                // 「最後に復旧したデータ」の設定
                if (_lastRestoreData != null &&
                    _lastRestoreData != string.Empty) {

                    // Runs before SetCurrentRestoreRow, so the label is filled even when the last
                    // restored backup is no longer listed.
                    LastRestoreDataLabel.Text = DateTime.ParseExact(_lastRestoreData, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)
                    .ToString("dd.MM.yyyy HH:mm:ss", Application.CurrentCulture);
                }

                // 復元する行を選択
                this.SetCurrentRestoreRow();
            } else if (MainTabControl.SelectedTab == DeleteTabPage) {
                // バックアップフォルダがなければ作成する
                CheckAndCreateDirectory(BackupFolderTextBox.Text);

                // The Delete grid gets a new table of its own. The Restore grid keeps the table it
                // was bound to earlier, so deletions show there only after that tab is selected
                // again.
                _gridDataList = GetGridData();

                DeleteDataGridView.DataSource = _gridDataList;
            }
        }
    }
}
