/*
 * Scans a folder and all its subfolders for files whose extension is in
 * CheckExtension.extensions_to_check, groups them by size, and compares files of equal size byte
 * by byte. Each file that matches an earlier file is listed once. The list box entries and
 * duplicate_list are filled and emptied together, so an entry's index in the box is also the index
 * of its path, which is how DeleteChecked finds the file to delete. The extensions and the
 * remember flag live in CheckExtension's static fields: the constructor loads them from
 * settings.ini and SaveSettings writes them back when the window closes.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace DupliDelete
{
    /// <summary>
    /// The main window: finds files with equal contents in a folder and deletes the ticked ones.
    /// </summary>
    public class MainForm : Form
    {
        internal TextBox folder_box = new TextBox();
        internal TextBox extension_box = new TextBox();
        internal CheckBox remember_box = new CheckBox();
        internal Button find_button = new Button();
        internal Button delete_button = new Button();
        internal CheckedListBox duplicate_box = new CheckedListBox();
        internal Label result_label = new Label();
        // the duplicate file behind each entry of duplicate_box
        ArrayList duplicate_list = new ArrayList(1);
        /// <summary>
        /// The settings file sits in the executable's folder, and the same path is used for loading
        /// and saving.
        /// </summary>
        string settings_file = Path.Combine(Application.StartupPath, "settings.ini");

        public MainForm()
        {
            Text = "DupliDelete";
            Width = 620;
            Height = 440;
            Place(new Label(), "Folder:", 10, 12, 90, 20);
            Place(folder_box, "", 100, 10, 490, 20);
            Place(new Label(), "Extensions:", 10, 42, 90, 20);
            Place(extension_box, "", 100, 40, 300, 20);
            Place(remember_box, "Remember extensions", 410, 40, 180, 20);
            Place(find_button, "Find duplicates", 10, 70, 130, 25);
            Place(delete_button, "Delete checked", 150, 70, 130, 25);
            Place(result_label, "", 290, 75, 300, 20);
            Place(duplicate_box, "", 10, 105, 580, 285);
            duplicate_box.CheckOnClick = true;
            duplicate_box.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            find_button.Click += FindDuplicates;
            delete_button.Click += DeleteChecked;

            // the extensions are read back only when they were to be remembered
            if (File.Exists(settings_file))
            {
                // Any value other than the exact text "True" leaves remembering off, including an
                // absent entry, which the tests show reads as null.
                CheckExtension.persistent_check = INIReader.ReadSettings(settings_file, "persistent_check") == "True";
                // When the list is absent the result is null, so the box is left empty.
                string[] extensions = CheckExtension.persistent_check ? INIReader.ReadPluralSettings(settings_file, "extensions_to_check") : null;
                if (extensions != null)
                {
                    extension_box.Text = string.Join(" ", extensions);
                    // Fills the static list from the box so that it matches the text now shown.
                    ReadExtensionBox();
                }
            }
            remember_box.Checked = CheckExtension.persistent_check;
            // Keeps the static flag in step with the box, because SaveSettings reads the flag and
            // not the box.
            remember_box.CheckedChanged += delegate { CheckExtension.persistent_check = remember_box.Checked; };
            FormClosing += SaveSettings;
        }

        void Place(Control control, string text, int left, int top, int width, int height)
        {
            control.Text = text;
            control.SetBounds(left, top, width, height);
            Controls.Add(control);
        }

        // the entries of the extensions box replace the extensions to check
        void ReadExtensionBox()
        {
            // The list is cleared first so that no earlier extensions are kept. Splitting on
            // spaces with empty entries removed turns ".txt  .md" into two entries, and an empty
            // box gives an empty list. Entries are matched against Path.GetExtension with
            // ArrayList.Contains, which is an exact, case-sensitive match that includes the dot.
            CheckExtension.extensions_to_check.Clear();
            CheckExtension.extensions_to_check.AddRange(extension_box.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        void FindDuplicates(object sender, EventArgs e)
        {
            if (!Directory.Exists(folder_box.Text))
            {
                MessageBox.Show("Enter a folder that exists.", "DupliDelete");
                return;
            }
            ReadExtensionBox();
            // Sorting makes the earlier path in each size group the one the others are compared
            // against. For example, folder\a.txt sorts before folder\sub\b.txt, so b.txt is listed
            // as the copy.
            string[] file_names = Directory.GetFiles(folder_box.Text, "*", SearchOption.AllDirectories);
            Array.Sort(file_names);
            // size_table finds a size's group by its length, and size_list keeps the groups in the
            // order they were first seen.
            ArrayList size_list = new ArrayList(1);
            Hashtable size_table = new Hashtable();
            foreach (string file_name in file_names)
            {
                // with no extensions listed, every file is checked
                if (CheckExtension.extensions_to_check.Count > 0 && !CheckExtension.extensions_to_check.Contains(Path.GetExtension(file_name)))
                {
                    continue;
                }
                long file_size = new FileInfo(file_name).Length;
                SizeData size_data = (SizeData)size_table[file_size];
                if (size_data == null)
                {
                    size_data = new SizeData();
                    size_data.size = file_size;
                    size_table.Add(file_size, size_data);
                    size_list.Add(size_data);
                }
                size_data.file_list.Add(file_name);
            }

            // Both lists are cleared together so that their indexes stay in step.
            duplicate_box.Items.Clear();
            duplicate_list.Clear();
            foreach (SizeData size_data in size_list)
            {
                // each file is compared only with the earlier files of its size
                for (int i = 1; i < size_data.file_list.Count; i++)
                {
                    string file_name = (string)size_data.file_list[i];
                    // The break lists each file at most once, paired with the earliest file it
                    // equals. With three equal files A, B and C, both B and C are listed against
                    // A, and A itself is never listed, so one copy is kept.
                    for (int j = 0; j < i; j++)
                    {
                        string equal_file = (string)size_data.file_list[j];
                        if (SameContents(file_name, equal_file))
                        {
                            duplicate_list.Add(file_name);
                            // Entries are added unticked, in the form "copy  =  kept file".
                            duplicate_box.Items.Add(file_name + "  =  " + equal_file, false);
                            break;
                        }
                    }
                }
            }
            result_label.Text = duplicate_list.Count + " duplicates found";
        }

        /// <summary>
        /// Reads both files in lockstep and returns false at the first byte that differs. When the
        /// first stream returns -1 at its end, the second must also return -1, or the files differ
        /// in length. For example, "same" against "same" matches four bytes, then both return -1
        /// and the method returns true.
        /// </summary>
        static bool SameContents(string first_file, string second_file)
        {
            using (FileStream first = File.OpenRead(first_file))
            using (FileStream second = File.OpenRead(second_file))
            {
                int first_byte;
                do
                {
                    first_byte = first.ReadByte();
                    if (first_byte != second.ReadByte())
                    {
                        return false;
                    }
                } while (first_byte != -1);
            }
            return true;
        }

        void DeleteChecked(object sender, EventArgs e)
        {
            // from the end, so removing an entry does not move the ones still to come
            for (int i = duplicate_list.Count - 1; i >= 0; i--)
            {
                if (duplicate_box.GetItemChecked(i))
                {
                    // The file is deleted before its two entries at the same index are removed.
                    File.Delete((string)duplicate_list[i]);
                    duplicate_list.RemoveAt(i);
                    duplicate_box.Items.RemoveAt(i);
                }
            }
        }

        void SaveSettings(object sender, FormClosingEventArgs e)
        {
            if (CheckExtension.persistent_check)
            {
                // the plural write creates the file that WriteSettings reads first
                ReadExtensionBox();
                // The box is read again here, so the saved list is what the box shows at closing
                // time, even if Find was never clicked.
                INIWriter.WritePluralSettings(settings_file, "extensions_to_check", (string[])CheckExtension.extensions_to_check.ToArray(typeof(string)));
                INIWriter.WriteSettings(settings_file, "persistent_check", "True");
            }
            else if (File.Exists(settings_file))
            {
                // Only the flag is rewritten. Any extensions still in the file are ignored at the
                // next start, because the constructor reads them only when the flag is True. If
                // there is no settings file, nothing is written.
                INIWriter.WriteSettings(settings_file, "persistent_check", "False");
            }
        }
    }
}
