/*
 * Holds a settable scratch folder path, which defaults to a "temp" folder under the current user's
 * desktop.
 */
using System;
using System.IO;

namespace Zentafen.Core.Db
{
    public abstract class SessionFactoryCachePath
    {
        public static string ScratchPath { get; set; } = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "temp");
    }

}
