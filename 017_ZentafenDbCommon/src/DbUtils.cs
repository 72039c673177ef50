/*
 * Static helpers for the database layer: converting between RTF and plain text, building display
 * strings that describe a database source, creating Npgsql parameters, and converting hex strings
 * to and from byte arrays. The RTF methods share one cached RichTextBox; DisposeRTFDecoder frees
 * it, and the next RTF call creates a new one.
 */
using System;
using Npgsql;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Zentafen.SystemUtils;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Zentafen.Translations;

namespace Zentafen.Db.Common
{
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  public static class DbUtils
  {
    public static string DecodeRTF(this IFreeText freeText, bool disposeConverter, bool removeLineBreaks, int limit = -1)
    {
      return freeText != null ? DecodeRTF(freeText.Text, disposeConverter, removeLineBreaks, limit) : string.Empty;
    }

    public static string DecodeRTF(string freeTextString, bool disposeConverter = false, bool removeLineBreaks = false, int limit = -1)
    {
      // Whitespace input returns empty; any exception is logged and the original input is returned
      // unchanged, so text that fails to load as RTF passes through as it is.
      try
      {
        if (String.IsNullOrWhiteSpace(freeTextString))
          return String.Empty;

        if (_rtfDecoderControl == null)
          _rtfDecoderControl = new RichTextBox();

        _rtfDecoderControl.Rtf = freeTextString;

        var decodedText = _rtfDecoderControl.Text;

        if (disposeConverter)
          DisposeRTFDecoder();

        if (removeLineBreaks)
        {
          // Each break character becomes its own space, so \r\n turns into two spaces.
          decodedText = decodedText.Replace("\n", " ");
          decodedText = decodedText.Replace("\r", " ");
        }

        // -1 means no limit; otherwise the limit becomes the format string, e.g. 40 gives
        // "{0:40}", which StringLimiter handles.
        if (limit != -1)
          decodedText = string.Format(new StringLimiter(), "{0:" + limit.ToString() + "}", decodedText);

        return decodedText;
      }
      catch (Exception e)
      {
        Kernel32.DebugLog(e.ToString());
        return freeTextString;
      }
    }

    /// <summary>
    /// Works in the reverse direction to DecodeRTF but has no catch, so exceptions from the control
    /// reach the caller.
    /// </summary>
    public static string CodeRTF(this string text, bool disposeConverter)
    {
      if (String.IsNullOrWhiteSpace(text))
        return String.Empty;

      if (_rtfDecoderControl == null)
        _rtfDecoderControl = new RichTextBox();

      _rtfDecoderControl.Text = text;

      var encodedText = _rtfDecoderControl.Rtf;

      if (disposeConverter)
        DisposeRTFDecoder();

      return encodedText;
    }

    public static void DisposeRTFDecoder()
    {
      if (_rtfDecoderControl == null)
        return;
      _rtfDecoderControl.Dispose();
      _rtfDecoderControl = null;
    }

    /// <summary>
    /// Make SlList of database session info keyed on id, session name and path
    /// </summary>
    /// <param name="idfFile"></param>
    /// <returns></returns>
    public static SortedList<string, string> MakeDbSessionInfo(IdfFile idfFile)
    {
      // A null idfFile throws NullReferenceException here; the sorted keys come out as Id, Name,
      // Path, Server.
      var sessionInfo = new SortedList<string, string>
      {
        { "Id", idfFile.Id },
        { "Name", idfFile.Name },
        { "Path", idfFile.SitePath },
        { "Server", idfFile.Server }
      };
      return sessionInfo;
    }

    public static string BuildDataSourceString(IdfFile idfFile)
    {
      SortedList<string, string> sessionInfo = MakeDbSessionInfo(idfFile);
      if (sessionInfo == null || sessionInfo.Count != 4)
        return string.Empty;

      StringBuilder sb = new StringBuilder();
      // Labels come from Strings; id and name are joined by two spaces.
      if (sessionInfo.TryGetValue("Id", out string id) && sessionInfo.TryGetValue("Name", out string name))
        sb.Append($"{Strings.Database}: {id}  {name}");
      if (sessionInfo.TryGetValue("Path", out string path) && sessionInfo.TryGetValue("Server", out string server))
        sb.Append($" {Strings.Path}: {path} {Strings.Server}: {server}");
      return sb.ToString();
    }

    public static string BuildDataSourceString(IDbSession dbSession)
    {
      if (dbSession == null)
        return string.Empty;

      StringBuilder sb = new StringBuilder();
      // Lines are separated by a bare carriage return, not \r\n.
      sb.Append($"{Strings.Database}: {dbSession.IdfFile.Id} {dbSession.IdfFile.Name}\r");
      sb.Append($"{Strings.Path}: {dbSession.IdfFile.SitePath}\r");
      sb.Append($"{Strings.Server}: {dbSession.IdfFile.Server}");
      return sb.ToString();
    }

    ///<summary>
    ///Creates a new NpgsqlParameter on the command object
    ///</summary>
    public static NpgsqlParameter CreateParameter(string name, System.Data.DbType dbType, Object value)
    {
      NpgsqlParameter parameter;

      parameter = new NpgsqlParameter(name, dbType);
      parameter.Value = value;

      // DbType.DateTime is mapped explicitly to the PostgreSQL timestamp type, which carries no
      // time zone; other types keep the DbType mapping.
      if (dbType == DbType.DateTime)
        parameter.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Timestamp;

      return parameter;
    }

    public static byte[]? StringToByteArray(string hexString)
    {
      if (hexString == null)
        return null;
      // Parity is checked before "0x" is stripped, which is two characters and leaves it
      // unchanged. Example: "0x0A1f" becomes {0x0A, 0x1F}.
      if (hexString.Length % 2 == 1)
        throw new Exception("Hex string length is not even");

      if (hexString.StartsWith(@"0x"))
        hexString = hexString[2..];

      byte[] b = new byte[hexString.Length >> 1];

      int numberChars = hexString.Length >> 1;
      for (int i = 0; i < numberChars; ++i)
        b[i] = (byte)((GetHexVal(hexString[i << 1]) << 4) + (GetHexVal(hexString[(i << 1) + 1])));

      return b;
    }

    public static string ByteArrayToString(byte[] bytes)
    {
      // Each byte gives two upper-case hex digits, high nibble first; example: 0x3C gives "3C", so
      // the output is twice the input length.
      char[] theChars = new char[bytes.Length * 2];
      int c = 0;
      for (int index = 0; index < bytes.Length; index++)
      {
        byte aByte = (byte)(bytes[index] >> 4);
        theChars[c++] = (char)(aByte > 9 ? aByte + 0x37 : aByte + 0x30);
        aByte = (byte)(bytes[index] & 0x0F);
        theChars[c++] = (char)(aByte > 9 ? aByte + 0x37 : aByte + 0x30);
      }
      return new string(theChars);
    }

    private static int GetHexVal(char hex)
    {
      int val = hex;
      // Maps '0'-'9', 'A'-'F' and 'a'-'f' to 0-15 by subtracting 48, 55 or 87; example: 'b' is 98,
      // and minus 87 gives 11.
      return val - (val < 58 ? 48 : val < 97 ? 55 : 87);
    }

    /// <summary>
    /// Shared by DecodeRTF and CodeRTF; null until first use and after DisposeRTFDecoder.
    /// </summary>
    private static RichTextBox? _rtfDecoderControl;
  }
}
