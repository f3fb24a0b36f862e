/*
 * Writes settings in the text format that INIReader parses: single values as name="value" lines,
 * and lists as a name:: line, one item per line, then a closing :: line. WriteSettings rewrites
 * matching value lines in place or appends a new one. WritePluralSettings drops any old list block
 * and writes the new block at the end of the file.
 */
using System;
using System.Linq;
using System.IO;

namespace DupliDelete
{
    class INIWriter
    {
        public static int WriteSettings(string filename, string setting, string value)
        {
            string[] readText = File.ReadAllLines(filename);
            int i;
            bool changed = false;
            string writeText;

            //Replace the lines of the setting in the configuration
            for (i = 0; i < readText.Length; i++ )
            {
                // Every line that starts with the setting is rewritten, so duplicates all get the
                // new value and any text after the value on that line is dropped.
                if (readText[i].StartsWith(setting+"=\""))
                {
                    readText[i] = setting + "=\"" + value + "\"";
                    changed = true;
                }
            }

            //Writes the file
            if (changed)
            {
                File.WriteAllLines(filename, readText);
                return 0;
            }
            else
            {
                // No line matched, so the setting is appended; for example, setting Mode to 2 adds
                // Mode="2" as the last line.
                writeText = setting + "=\"" + value + "\"";
                File.AppendAllLines(filename, new string[] { writeText });
                return 0;
            }

        }

        public static int WritePluralSettings(string filename, string setting, string[] values)
        {
            string[] readText = null;
            if (File.Exists(filename))
            {
                readText = File.ReadAllLines(filename);
            }
            //This is so we can reallocate and get all the data from the read location
            string[] writeText = new string[readText != null ? readText.Length+1 : 1];
            // The two extra slots hold the name:: header and the closing :: line around the
            // values.
            string[] additionalText = new string[values.Length+2];
            int i;

            // The writer is created only after the old lines are read, because creating it empties
            // the file.
            StreamWriter sw = new StreamWriter(filename);

            // With no existing file this loop runs once and does nothing, leaving writeText all
            // null.
            for (i = 0; i < (readText != null ? readText.Length : 1); i++)
            {
                if (readText != null)
                {
                    // Only a line exactly equal to name:: starts the old block, not merely one
                    // starting with it.
                    if (readText[i] != (setting + "::"))
                    {
                        writeText[i] = readText[i];
                    }
                    else
                    {
                        if (readText[i] != null)
                        {
                            // The old items are skipped and their slots stay null. The loop stops
                            // on the :: line, and the for loop's i++ then steps past it, so the
                            // old closing marker is dropped as well.
                            while (i < readText.Length && readText[i] != "::")
                            {
                                ++i;
                            }
                        }
                    }
                }
            }

            additionalText[0] = setting + "::";
            
            for (i = 0; i < values.Length; i++)
            {
                additionalText[i + 1] = values[i];
            }

            additionalText[additionalText.Length - 1] = "::";


            // Null slots, from a skipped block or the spare last slot, are not written.
            for (i = 0; i < writeText.Length; i++)
            {
                if (writeText[i] != null)
                {
                    sw.WriteLine(writeText[i]);
                }

            }

            for (i = 0; i < additionalText.Length; i++)
            {
                if (additionalText[i] != null)
                {
                    sw.WriteLine(additionalText[i]);
                }
            }

            sw.Close();
              
                return 0;
        }
    }
}
