/*
 * Tests the main window end to end: each test builds files under its own temp folder, opens
 * MainForm, types the folders in, presses buttons and checks both the disk and the grids. Modal
 * dialogs block a button press until they close, so the test arms an Answer timer before pressing
 * the button that raises one. Settings.Default is shared across tests and forms, so a test that
 * depends on stored values resets, sets or reloads it first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using SaveDataBackupA16.Properties;

namespace SaveDataBackupA16.Tests {
    /// <summary>
    /// Drives MainForm as Program starts it, through its buttons, tabs and grids, one test a job.
    /// </summary>
    public class MainFormTests : IDisposable {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own fresh folder, and
        /// Dispose removes it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _save;
        private readonly string _backup;
        private readonly List<Form> _forms = new List<Form>();

        public MainFormTests() {
            _save = Path.Combine(_root, "save");
            _backup = Path.Combine(_root, "backup");
            // Only the save folder is created; the backup folder is left missing so the backup
            // test can check that the form creates it.
            Directory.CreateDirectory(_save);
        }

        public void Dispose() {
            // The forms are closed first, and the whole temp tree is deleted only after that.
            _forms.ForEach(form => form.Close());
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Opens the main window as Program does and, when given, types the two folders into it.
        /// </summary>
        private MainForm Open(string save = null, string backup = null) {
            MainForm form = new MainForm();
            form.Show();
            _forms.Add(form);
            if (save != null) {
                Find<TextBox>(form, "SaveFolderTextBox").Text = save;
                Find<TextBox>(form, "BackupFolderTextBox").Text = backup;
            }
            return form;
        }

        private static T Find<T>(Form form, string name) where T : Control {
            // searchAllChildren is true so controls nested in tab pages are found; a missing name
            // makes [0] throw, which fails the test.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void SelectTab(Form form, string tabPage) {
            Find<TabControl>(form, "MainTabControl").SelectedTab = Find<TabPage>(form, tabPage);
        }

        private static string DateData(DataGridViewRow row) {
            // Reads the raw folder name from the bound DataRow, such as "20240105143012", rather
            // than the formatted cell text "05.01.2024 14:30:12".
            return ((DataRowView)row.DataBoundItem).Row["DateData"].ToString();
        }

        /// <summary>
        /// Starts a timer that waits for the next modal dialog, lets prepare act on it and presses
        /// its button; the timer is stopped once it has answered.
        /// </summary>
        private static Timer Answer(string buttonText, Action<Form> prepare = null) {
            // A Windows Forms timer ticks on the UI thread, so it still runs while the pressed
            // button sits inside the dialog's modal loop; it polls every 100 ms.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) => {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
                if (dialog == null) {
                    return;
                }
                // Stopped before acting so that later ticks cannot press a button on this dialog
                // again or answer a following one.
                timer.Stop();
                prepare?.Invoke(dialog);
                // Single throws unless exactly one button carries that text.
                dialog.Controls.OfType<Button>().Single(button => button.Text == buttonText).PerformClick();
            };
            timer.Start();
            // Returned so a test can assert Enabled is false, which proves a dialog appeared and
            // was answered.
            return timer;
        }

        /// <summary>
        /// Makes a backup folder by hand, holding one file named after it.
        /// </summary>
        private void MakeBackup(string dateData) {
            Directory.CreateDirectory(Path.Combine(_backup, dateData));
            // The file inside carries the folder name, so after a restore the save folder shows
            // which backup was copied.
            File.WriteAllText(Path.Combine(_backup, dateData, dateData + ".txt"), dateData);
        }

        [Fact]
        public void OpenShowsTabsAndDefaultFolders() {
            // Clears folders stored by earlier tests so the defaults show.
            Settings.Default.Reset();

            MainForm form = Open();

            Assert.Equal(new[] { "Run", "Restore", "Delete" },
                Find<TabControl>(form, "MainTabControl").TabPages.Cast<TabPage>().Select(page => page.Text));
            Assert.Equal("", Find<TextBox>(form, "SaveFolderTextBox").Text);
            Assert.Equal("backup", Find<TextBox>(form, "BackupFolderTextBox").Text);
        }

        [Fact]
        public void FolderButtonsWriteChosenFolderOnOkOnly() {
            MainForm form = Open(_save, _backup);

            // Picks the first child of the first root node; the test expects that node to be the
            // Personal folder.
            Answer("OK", dialog => {
                TreeView tree = dialog.Controls.OfType<TreeView>().Single();
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
            });
            Find<Button>(form, "SaveFolderButton").PerformClick();
            // The second dialog is cancelled, so the backup box must keep the typed _backup.
            Timer cancel = Answer("Cancel");
            Find<Button>(form, "BackupFolderButton").PerformClick();

            Assert.False(cancel.Enabled);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Find<TextBox>(form, "SaveFolderTextBox").Text);
            Assert.Equal(_backup, Find<TextBox>(form, "BackupFolderTextBox").Text);
        }

        [Fact]
        public void BackupCopiesSaveFolderIntoNewTimestampFolder() {
            File.WriteAllText(Path.Combine(_save, "a.txt"), "a");
            Directory.CreateDirectory(Path.Combine(_save, "sub"));
            File.WriteAllText(Path.Combine(_save, "sub", "b.txt"), "b");
            // The backup folder does not exist yet; the backup makes it.
            MainForm form = Open(_save, _backup);

            Timer complete = Answer("OK");
            Find<Button>(form, "RunButton").PerformClick();

            Assert.False(complete.Enabled);
            string backup = Assert.Single(Directory.GetDirectories(_backup));
            // ParseExact throws unless the new folder name is a 14-digit timestamp, which fails
            // the test.
            DateTime.ParseExact(Path.GetFileName(backup), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.Equal("a", File.ReadAllText(Path.Combine(backup, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(backup, "sub", "b.txt")));
        }

        [Fact]
        public void RestoreTabListsBackupsAndMarksLastRestore() {
            MakeBackup("20240105143012");
            MakeBackup("20250101000000");
            // A folder that is no backup is left out of the list.
            Directory.CreateDirectory(Path.Combine(_backup, "notes"));
            MainForm first = Open(_save, _backup);
            SelectTab(first, "RestoreTabPage");
            // The second listed row, so that a grid left on its first row does not pass.
            string last = DateData(Find<DataGridView>(first, "RestoreDataGridView").Rows[1]);
            // Stores the raw name of the second row; the next form must move its current row to it
            // and show it in the label.
            Settings.Default.AllLastRestoreData = last;
            MainForm form = Open(_save, _backup);

            SelectTab(form, "RestoreTabPage");

            DataGridView grid = Find<DataGridView>(form, "RestoreDataGridView");
            // Sorted as strings because only the content is checked, not the grid's order:
            // "01.01.2025 ..." sorts before "05.01.2024 ...".
            Assert.Equal(new[] { "01.01.2025 00:00:00", "05.01.2024 14:30:12" },
                grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].FormattedValue.ToString()).OrderBy(date => date));
            Assert.Equal(last, DateData(grid.CurrentRow));
            Assert.Equal(grid.CurrentRow.Cells[0].FormattedValue, Find<Label>(form, "LastRestoreDataLabel").Text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RestoreRebuildsSaveFolderFromSelectedBackup(bool saveFolderExists) {
            MakeBackup("20240105143012");
            // This extra file must be gone afterwards, so the restore replaces the folder's
            // content rather than merging into it.
            File.WriteAllText(Path.Combine(_save, "added.txt"), "added");
            if (!saveFolderExists) {
                Directory.Delete(_save, true);
            }
            MainForm form = Open(_save, _backup);
            SelectTab(form, "RestoreTabPage");
            Find<DataGridView>(form, "RestoreDataGridView").Rows[0].Selected = true;

            Timer complete = Answer("OK");
            Find<Button>(form, "RestoreButton").PerformClick();

            Assert.False(complete.Enabled);
            // Only the backup's file remains in the save folder.
            Assert.Equal(new[] { Path.Combine(_save, "20240105143012.txt") }, Directory.GetFiles(_save));
            Assert.Equal("05.01.2024 14:30:12", Find<Label>(form, "LastRestoreDataLabel").Text);
        }

        [Fact]
        public void DeleteRemovesEverySelectedBackupOnly() {
            MakeBackup("20240101000000");
            MakeBackup("20240102000000");
            MakeBackup("20240103000000");
            MainForm form = Open(_save, _backup);
            SelectTab(form, "DeleteTabPage");
            DataGridView grid = Find<DataGridView>(form, "DeleteDataGridView");
            // The middle row is kept; rows 0 and 2 are selected for deletion.
            string kept = DateData(grid.Rows[1]);
            grid.Rows[0].Selected = true;
            grid.Rows[2].Selected = true;

            // No dialog is answered here, so the delete is expected to finish without one.
            Find<Button>(form, "DeleteButton").PerformClick();

            Assert.Equal(new[] { Path.Combine(_backup, kept) }, Directory.GetDirectories(_backup));
            // The grid is also refreshed to just the kept row.
            Assert.Equal(kept, DateData(Assert.Single(grid.Rows.Cast<DataGridViewRow>())));
        }

        [Fact]
        public void FoldersAndLastRestoreComeBackAfterNewStart() {
            MakeBackup("20240105143012");
            MainForm form = Open(_save, _backup);
            SelectTab(form, "RestoreTabPage");
            Find<DataGridView>(form, "RestoreDataGridView").Rows[0].Selected = true;
            // The timer is not kept; the assertions below only need the restore to have finished.
            Answer("OK");
            Find<Button>(form, "RestoreButton").PerformClick();

            // A new start reads the settings from disk.
            Settings.Default.Reload();
            // Opened without typing folders, so the boxes can only be filled from the reloaded
            // settings.
            MainForm again = Open();
            SelectTab(again, "RestoreTabPage");

            Assert.Equal(_save, Find<TextBox>(again, "SaveFolderTextBox").Text);
            Assert.Equal(_backup, Find<TextBox>(again, "BackupFolderTextBox").Text);
            Assert.Equal("05.01.2024 14:30:12", Find<Label>(again, "LastRestoreDataLabel").Text);
        }
    }
}
