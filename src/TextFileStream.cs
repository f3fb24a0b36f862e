/*
 * A FileStream subclass that writes ASCII text lines ending in CR LF and reads them back as
 * name="value" settings or as lists under a name: header. The write methods write to the stream
 * passed in, ReadLine reads from this stream, and the lookups call ReadLine on tfs1 until a line
 * starts with the wanted prefix. The single-value lookups first rewind this stream to position 0.
 * The list overload searches onward from the current position.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.IO;


public class TextFileStream : System.IO.FileStream
{

    //Constructor
    public TextFileStream(string in_file, System.IO.FileMode fm1, System.IO.FileAccess fa1)
        : base(in_file, fm1, fa1)
    {

    }

    /// <summary>
    /// Writes a line of the form setting="value" to the stream passed in, which need not be this
    /// one; ReadSettings and ReadSettingsQOO with quote set parse that form back.
    /// </summary>
    public void WriteSetting(TextFileStream file, string setting, string value)
    {
        string write_text = setting + "=\"" + value + "\"";
        WriteLine(file, write_text);
    }
    /// <summary>
    /// write a line to a txt file
    /// </summary>
    /// <param name="file">TextFileStream</param>
    /// <param name="in_string">string</param>
    public void WriteLine(TextFileStream file, string in_string)
    {
        // ASCIIEncoding turns characters outside ASCII into question marks, so such text comes
        // back altered when read.
        System.Text.ASCIIEncoding AsciiEncoding = new System.Text.ASCIIEncoding();
        byte[] outbyte;
        // add a CR, LF
        string write_text = in_string + "\r\n";
        outbyte = AsciiEncoding.GetBytes(write_text);
        file.Write(outbyte, 0, outbyte.Length);
    }
    /// <summary>
    /// Same as WriteLine, but no CR LF is added, so the next write continues on the same line.
    /// </summary>
    public void WriteText(TextFileStream file, string in_string)
    {
        System.Text.ASCIIEncoding AsciiEncoding = new System.Text.ASCIIEncoding();
        byte[] outbyte = AsciiEncoding.GetBytes(in_string);
        file.Write(outbyte, 0, outbyte.Length);
    }
    /// <summary>
    /// read a line from a txt file
    /// </summary>
    /// <returns>String, Byte</returns>
    public StringByte ReadLine()
    {
        string outstring;
        // The buffer is one byte larger than the 1000 bytes read, so a cut after a CR at index 999
        // stays in range. A line with no CR in its first 1000 bytes yields null.
        byte[] outbyte = new byte[1001];
        StringByte ret_dat = new StringByte();
        // store position
        long temp_pos = this.Position;
        this.Read(outbyte, 0, 1000);
        ret_dat.out_byte = outbyte;
        // A zero first byte is treated as no line, as when the read returns nothing at the end of
        // the file and the buffer stays zeroed.
        if (ret_dat.out_byte[0] == 0)
        {
            return null;
        }
        for (int i = 0; i < 1000; i++)
        {
            if (outbyte[i] == 0x0d)
            {
                // Cuts the buffer after the CR so the decoded text ends there; the spare last byte
                // takes the cut for a CR at index 999.
                ret_dat.out_byte[i + 1] = 0;
                outstring = System.Text.Encoding.ASCII.GetString(outbyte);
                outstring = outstring.Substring(0, i);
                ret_dat.out_string = outstring;
                // Skips the CR and the byte after it, which is taken to be LF, so the next call
                // starts at the following line.
                this.Seek(temp_pos + i + 2, System.IO.SeekOrigin.Begin); // a CR and a LF
                return ret_dat;
            }
        }
        return null;
    }
    public string ReadSettings(TextFileStream tfs1, string setting)
    {
        string read_text = setting + "=\"";
        string ret_string;
        StringByte stb1;
        // Rewinds this stream before scanning lines from tfs1. When tfs1 is this stream, the
        // search starts from the top.
        this.Position = 0;
        while (tfs1.Position < tfs1.Length)
        {
            stb1 = tfs1.ReadLine();
            if (stb1 != null && stb1.out_string.IndexOf(read_text) == 0)
            {
                // Drops the prefix and the last character, the closing quote. For name="abc" the
                // line has 10 characters and the prefix 6, so len1 is 3 and Substring(6, 3) gives
                // abc.
                int len1 = stb1.out_string.Length - read_text.Length - 1;
                ret_string = stb1.out_string.Substring(read_text.Length, len1);
                return ret_string;
            }
        }
        return null;
    }
    public bool ReadSettingsAsBool(TextFileStream tfs1, string setting)
    {
        string read_text = setting + "=\"";
        string ret_string;
        StringByte stb1;
        this.Position = 0;
        while (tfs1.Position < tfs1.Length)
        {
            stb1 = tfs1.ReadLine();
            if (stb1 != null && stb1.out_string.IndexOf(read_text) == 0)
            {
                int len1 = stb1.out_string.Length - read_text.Length - 1;
                ret_string = stb1.out_string.Substring(read_text.Length, len1);
                bool ret_val = false;
                // Only a value of 1 gives true, and any other number gives false. Text that is not
                // a number makes Convert throw a FormatException.
                if (Convert.ToInt16(ret_string) == 1)
                {
                    ret_val = true;
                }
                return ret_val;
            }
        }
        // A missing setting reads as false.
        return false;
    }
    public int ReadSettingsAsInt(TextFileStream tfs1, string setting)
    {
        string read_text = setting + "=\"";
        string ret_string;
        StringByte stb1;
        this.Position = 0;
        while (tfs1.Position < tfs1.Length)
        {
            stb1 = tfs1.ReadLine();
            if (stb1 != null && stb1.out_string.IndexOf(read_text) == 0)
            {
                int len1 = stb1.out_string.Length - read_text.Length - 1;
                ret_string = stb1.out_string.Substring(read_text.Length, len1);
                return Convert.ToInt32(ret_string);
            }
        }
        // A missing setting returns -1, which a caller cannot tell apart from a stored -1.
        return -1;
    }
    public string ReadSettingsQOO(TextFileStream tfs1, string setting, bool quote)
    {
        string read_text;
        string ret_string;
        StringByte stb1;
        this.Position = 0;
        if (quote == true)
        {
            read_text = setting + "=\"";
        }
        else
        {
            // Without quotes, name=abc returns everything after the equals sign.
            read_text = setting + "=";
        }
        while (tfs1.Position < tfs1.Length)
        {
            stb1 = tfs1.ReadLine();
            if (stb1 != null && stb1.out_string.IndexOf(read_text) == 0)
            {
                // With quote set the closing quote is dropped, so name="abc" returns abc.
                int len1 = stb1.out_string.Length - read_text.Length - (quote ? 1 : 0);
                ret_string = stb1.out_string.Substring(read_text.Length, len1);
                return ret_string;
            }
        }
        return null;
    }
    public ArrayList ReadSettings(TextFileStream tfs1, string setting, int member_count)
    {
        // Expects a header line setting: followed by member_count lines, each holding a quoted
        // value.
        string read_text = setting + ":";
        StringByte stb1;
        ArrayList ret_array = new ArrayList();
        // Unlike the single-value lookups, this one does not rewind, so it searches onward from
        // the current position.
        while (tfs1.Position < tfs1.Length)
        {
            stb1 = tfs1.ReadLine();
            if (stb1 != null && stb1.out_string.IndexOf(read_text) == 0)
            {
                for (int ii = 0; ii < member_count; ii++)
                {
                    stb1 = tfs1.ReadLine();
                    // Keeps the text between the first character and the last quote. For "abc",
                    // LastIndexOf gives 4 and Substring(1, 3) gives abc.
                    ret_array.Add(stb1.out_string.Substring(1, stb1.out_string.LastIndexOf("\"") - 1));
                }
                return ret_array;
            }
        }
        // Returns null when no header is found before the end of the stream.
        return null;
    }

}
