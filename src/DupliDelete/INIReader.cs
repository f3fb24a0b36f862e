using System;
using System.IO;
using System.Collections;

namespace DupliDelete
{
    /// <summary>
    /// Settings are found by the start of each line, so a longer name that ends in the name does
    /// not match.
    /// </summary>
    public static class INIReader
    {
        #region Public Methods
        public static string ReadSettings(string in_file, string setting)
        {
            string[] readText = File.ReadAllLines(in_file); //read our input file into string array
            int i, valueStart, valueLength;
            string searchVar = setting + "=\"";

            for (i = 0; i < readText.Length; i++)
            {
                if (readText[i].StartsWith(searchVar))
                {
                    //We have found the text; we can break out of the loop and return the value we need
                    valueStart = readText[i].IndexOf(searchVar) + searchVar.Length;
                    // The value runs to the last quote on the line, so quotes inside the value are
                    // kept; e.g. a="x"y" gives x"y.
                    valueLength = readText[i].LastIndexOf("\"") - valueStart;
                    string was_found = readText[i].Substring(valueStart, valueLength);
                    return was_found;

                }
            }

            // Callers must handle null, since an absent setting is not an error here.
            return null; //the setting was not found

        }
        #endregion
        public static int ReadSettingsInt(string in_file, string setting)
        {
            string[] readText = File.ReadAllLines(in_file); //read our input file into string array
            int i, valueStart, valueLength;
            string searchVar = setting + "=\"";

            for (i = 0; i < readText.Length; i++)
            {
                if (readText[i].StartsWith(searchVar))
                {
                    //We have found the text; we can break out of the loop and return the value we need
                    valueStart = readText[i].IndexOf(searchVar) + searchVar.Length;
                    valueLength = readText[i].LastIndexOf("\"") - valueStart;
                    string was_found = readText[i].Substring(valueStart, valueLength);

                    // A value that is not a whole number, or is empty, throws FormatException.
                    return Convert.ToInt32(was_found);

                }
            }

            // -1 means not found, so a stored -1 cannot be told apart from a missing setting.
            return -1; //the setting was not found

        }

        public static string[] ReadPluralSettings(string in_file, string setting)
        {
            string[] readText = File.ReadAllLines(in_file); //read our input file into string array
            int i;
            string[] to_ret;
            ArrayList to_ret2 = new ArrayList(1);

            for (i = 0; i < readText.Length; i++)
            {
                // Any line starting with name:: starts the list, and the first such line wins.
                if (readText[i].StartsWith(setting+"::"))
                {
                    i++;
                    // A list with no closing :: line runs to the end of the file rather than
                    // failing.
                    while (i < readText.Length && readText[i] != "::")
                    {
                        to_ret2.Add(readText[i]);
                        ++i;
                    }

                    to_ret = new string[to_ret2.Count];
                    to_ret2.CopyTo(to_ret);

                    // An empty list returns an empty array, not null; null only means the name
                    // never appears.
                    return to_ret;

                }
            }

            return null; //the setting was not found;
        }
    }
}
