/// <summary>
/// A line read by TextFileStream.ReadLine: its text and the bytes it was read from.
/// </summary>
public class StringByte
{
    public string out_string;
    public byte[] out_byte;
}
