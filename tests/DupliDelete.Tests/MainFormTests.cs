using System.IO;
using System.Linq;
using Xunit;

namespace DupliDelete.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void ListsDuplicatesWithTheFileTheyEqualAndDeletesOnlyTheTickedOnes()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            string original = Path.Combine(folder, "a.txt");
            string duplicate = Path.Combine(folder, "sub", "b.txt");
            string other = Path.Combine(folder, "c.txt");
            string unchecked_extension = Path.Combine(folder, "d.md");
            File.WriteAllText(original, "same");
            File.WriteAllText(duplicate, "same");
            File.WriteAllText(other, "diff");
            File.WriteAllText(unchecked_extension, "same");

            MainForm form = new MainForm();
            form.Show();
            form.folder_box.Text = folder;
            form.extension_box.Text = ".txt";
            form.find_button.PerformClick();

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
    }
}
