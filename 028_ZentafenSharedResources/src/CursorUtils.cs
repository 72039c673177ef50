using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Resources;

namespace Zentafen.SharedResources
{
	#region STATIC CLASS: CursorUtils

	/// <summary>
	/// Provides simplified utilities for loading custom cursors from file and resource.
	/// </summary>
	public static class CursorUtils
	{
		#region METHODS: private static extern

		/// <summary>
		/// Load a file as a cursor.
		/// </summary>
		/// <param name="path">Path to the cursor file.</param>
		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern IntPtr LoadCursorFromFile(string path);

		#endregion METHODS: private static extern

		#region METHODS: public static

		/// <summary>
		/// Load cursor from resource.
		/// </summary>
		/// <param name="resourceUri">The URI base path.</param>
		public static System.Windows.Forms.Cursor LoadCursorFromResource(string resourceUri)
		{
			StreamResourceInfo sri = System.Windows.Application.GetResourceStream(new Uri(resourceUri));
			if (null == sri)
			{
				return null;
			}

			// The resource stream is disposed once the cursor has been built from it.
			using (Stream stream = sri.Stream)
			{
				return LoadCursorFromResourceStream(stream);
			}
		}

		/// <summary>
		/// Load cursor from stream.
		/// </summary>
		/// <param name="stream">The cursor data stream.</param>
        public static System.Windows.Forms.Cursor LoadCursorFromResourceStream(Stream stream)
		{
			// The buffer is sized from Length, so the stream must be seekable, and the cast to int
			// limits it to int.MaxValue bytes.
			byte[] data = new byte[stream.Length];
			stream.ReadExactly(data, 0, (int)stream.Length);

			// LoadCursorFromFile only accepts a file path, so the bytes are written to a temporary
			// file first.
			string path = Path.GetTempFileName();
			File.WriteAllBytes(path, data);
			// Win32 LoadCursorFromFile returns a zero handle on failure; nothing checks for that
			// before the Cursor is built.
			System.Windows.Forms.Cursor cur = new(LoadCursorFromFile(path));
			// The file is deleted as soon as the handle is loaded; an exception before this line
			// leaves the temporary file behind.
			File.Delete(path);
			return cur;
		}

		#endregion METHODS: public static
	}
	#endregion STATIC CLASS: CursorUtils
}
