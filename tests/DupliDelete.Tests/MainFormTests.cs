/*
 * Drive MainForm through its internal controls and simulated button clicks, using a fresh
 * temporary folder and the settings.ini next to the test executable. One test checks finding,
 * extension filtering and deleting. The other checks that the extensions are saved and reloaded
 * across three windows only while the box is ticked.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DupliDelete.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void ListsDuplicatesWithTheFileTheyEqualAndDeletesOnlyTheTickedOnes()
        {
            // A random name keeps runs from sharing a folder.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            string original = Path.Combine(folder, "a.txt");
            string duplicate = Path.Combine(folder, "sub", "b.txt");
            string other = Path.Combine(folder, "c.txt");
            // This file has the same contents but an extension that is not listed, so it must be
            // neither found nor deleted.
            string unchecked_extension = Path.Combine(folder, "d.md");
            File.WriteAllText(original, "same");
            File.WriteAllText(duplicate, "same");
            // "diff" has the same length as "same", so it falls into the same size group and must
            // be ruled out by the byte comparison.
            File.WriteAllText(other, "diff");
            File.WriteAllText(unchecked_extension, "same");

            MainForm form = new MainForm();
            form.Show();
            form.folder_box.Text = folder;
            form.extension_box.Text = ".txt";
            form.find_button.PerformClick();

            // a.txt sorts before sub\b.txt, so b.txt is the file reported as the copy.
            Assert.Equal(new object[] { duplicate + "  =  " + original }, form.duplicate_box.Items.Cast<object>().ToArray());
            Assert.False(form.duplicate_box.GetItemChecked(0));
            Assert.Equal("1 duplicates found", form.result_label.Text);

            form.duplicate_box.SetItemChecked(0, true);
            form.delete_button.PerformClick();
            form.Close();

            Assert.Empty(form.duplicate_box.Items);
            Assert.False(File.Exists(duplicate));
            Assert.True(File.Exists(original) && File.Exists(other) && File.Exists(unchecked_extension));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RemembersTheExtensionsOnlyWhileTheBoxIsTicked()
        {
            string settings_file = Path.Combine(Application.StartupPath, "settings.ini");
            // Deleting first makes the constructor start without saved settings.
            File.Delete(settings_file);
            MainForm form = new MainForm();
            form.Show();
            form.remember_box.Checked = true;
            form.extension_box.Text = ".txt .md";
            // Closing raises FormClosing, which saves the extensions because the box is ticked.
            form.Close();

            // the static lists outlive a window, so they are emptied where a new run starts empty
            CheckExtension.persistent_check = false;
            CheckExtension.extensions_to_check.Clear();
            form = new MainForm();
            form.Show();
            Assert.Equal(".txt .md", form.extension_box.Text);
            Assert.True(form.remember_box.Checked);
            // Unticking before closing saves the flag as False.
            form.remember_box.Checked = false;
            form.Close();

            // With the flag now False, the constructor does not refill the box, so it stays empty.
            CheckExtension.extensions_to_check.Clear();
            form = new MainForm();
            form.Show();
            Assert.Equal("", form.extension_box.Text);
            Assert.False(form.remember_box.Checked);
            form.Close();
            File.Delete(settings_file);
        }
    }
}
