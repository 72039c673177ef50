using System.IO;
using System.Text;

namespace Zentafen.Map.Utils;

public static class MsgUtils
{
    /// <summary>
    /// The text in the bytes, read as UTF-8 unless a byte order mark names another encoding; the
    /// mark is not part of the text.
    /// </summary>
    public static string BytesToString(byte[] bytes)
    {
        using var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true);
        return reader.ReadToEnd();
    }
}
