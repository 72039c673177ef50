/*
 * Opens the user's mail program with a prefilled message through Simple MAPI so the user can edit
 * and send it. ShowSendDialog runs Send on a new STA thread and waits for it to finish. Send
 * marshals Recipients into one unmanaged array of recipient structures and builds the message
 * structure pointing at that array. It then calls MAPISendMail and releases the array afterwards.
 * The returned code is cast to MapiMailError, and GetMapiErrorString uses the enum name when the
 * code is known.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace Zentafen.LicenseEngine;

/// <summary>
/// Result codes of MAPISendMail.
/// </summary>
public enum MapiMailError
{
    Success = 0,
    UserAbort = 1,
    Failure = 2,
    LoginFailure = 3,
    DiskFull = 4,
    InsufficientMemory = 5,
    AccessDenied = 6,
    TooManySessions = 8,
    TooManyFiles = 9,
    TooManyRecipients = 10,
    UnknownRecipient = 14,
    BadRecipientType = 15,
    TextTooLarge = 18,
    AmbiguousRecipient = 21,
    NetworkFailure = 23,
    InvalidRecipients = 25,
    NotSupported = 26,
}

/// <summary>
/// A mail shown in the user's mail program through Simple MAPI, for the user to send.
/// </summary>
public class MapiMailMessage
{
    private const int MAPI_LOGON_UI = 0x1;
    private const int MAPI_DIALOG = 0x8;
    private const int MAPI_TO = 1;

    public MapiMailMessage(string subject, string body)
    {
        Subject = subject;
        Body = body;
    }

    public string Subject { get; }
    public string Body { get; }
    public List<string> Recipients { get; } = new();

    /// <summary>
    /// Shows the mail program's send dialog; MAPI needs a single-threaded apartment, so the call
    /// runs on a thread of its own.
    /// </summary>
    public MapiMailError ShowSendDialog()
    {
        // The lambda writes result and Join waits before it is read, so the caller sees the value
        // Send returned.
        MapiMailError result = MapiMailError.Failure;
        var thread = new Thread(() => result = Send());
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        return result;
    }

    public string GetMapiErrorString(MapiMailError error)
    {
        // A code outside the enum prints as its number. For example, 7 gives "MAPI error 7".
        return Enum.IsDefined(error) ? error.ToString() : "MAPI error " + (int)error;
    }

    private MapiMailError Send()
    {
        int size = Marshal.SizeOf<MapiRecipDesc>();
        // One block holds all recipient structures back to back, each at offset i * size. With no
        // recipients the block size is zero.
        IntPtr recipients = Marshal.AllocHGlobal(size * Recipients.Count);
        try
        {
            for (int i = 0; i < Recipients.Count; i++)
                Marshal.StructureToPtr(new MapiRecipDesc { recipClass = MAPI_TO, name = Recipients[i] }, recipients + i * size, false);
            var message = new MapiMessage { subject = Subject, noteText = Body, recipCount = Recipients.Count, recips = recipients };
            // MAPI_LOGON_UI lets MAPI ask for a logon, and MAPI_DIALOG shows the message to the
            // user instead of sending it directly. Both the session and the window handle are
            // null.
            return (MapiMailError)MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
        }
        finally
        {
            // DestroyStructure releases the ANSI strings that StructureToPtr allocated for each
            // name, and it must run before the block itself is freed.
            for (int i = 0; i < Recipients.Count; i++)
                Marshal.DestroyStructure<MapiRecipDesc>(recipients + i * size);
            Marshal.FreeHGlobal(recipients);
        }
    }

    [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
    private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private class MapiMessage
    {
        public int reserved;
        public string subject;
        public string noteText;
        public string messageType;
        public string dateReceived;
        public string conversationID;
        public int flags;
        public IntPtr originator;
        public int recipCount;
        public IntPtr recips;
        public int fileCount;
        public IntPtr files;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct MapiRecipDesc
    {
        public int reserved;
        public int recipClass;
        public string name;
        public string address;
        public int eIDSize;
        public IntPtr entryID;
    }
}
