/*
 * Reads a small key=value file in code page 1252, expected to start with a [zentafen] line, into
 * connection fields plus a sorted list of other keys, and builds a SQL Server connection string
 * from those fields. Parsing runs once from the file-name constructor, and any failure is
 * swallowed, so callers check IsValid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Zentafen.Converter.Lib
{
    public class IsfFile
    {
        public string FileName { get; set; }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public bool IsValid { get; set; }

        public SortedList<string, string> OtherNameValues { get; set; }

        public IsfFile()
        {
            OtherNameValues = new SortedList<string, string>();
            IsValid = false;
        }

        /// <summary>
        /// Parsing runs before FileName is assigned, and a failed parse still yields an object.
        /// </summary>
        public IsfFile(string fileName)
        {
            this.AnalyzeIsfFile(fileName);
            this.FileName = fileName;
        }

        /// <summary>
        /// Values are inserted as they are, e.g. Server srv and Database db give "Data
        /// Source=srv;Initial Catalog=db;User Id=..." ending with TrustServerCertificate=True.
        /// </summary>
        public string MakeConnectionString()
        {
            return String.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};TrustServerCertificate=True;",
                Server, Database, User, Password);
        }

        private void AnalyzeIsfFile(string fileName)
        {
            try
            {
                OtherNameValues = new SortedList<string, string>();

                // analyze isf file ...
                FileInfo fi = new FileInfo(fileName);
                // An oversized file throws here and the catch below swallows it, so IsValid stays
                // false; a missing file fails the same way when Length is read.
                if (fi.Length > 8192)
                    throw new ApplicationException("File seems to be to big for an isf file.");
                string[] lines = File.ReadAllLines(fileName, Encoding.GetEncoding(1252));
                if (lines[0].ToLower() != "[zentafen]")
                {
                    // Not valid isf file
                    IsValid = false;
                }
                // Counts lines whose lowercased key is one of the six known ones; six or more set
                // IsValid.
                int i = 0;
                for (int r = 1; r < lines.Length; r++)
                {
                    if (lines[r].Trim().Length == 0)
                        continue;
                    string[] aa = lines[r].Split(new char[] { '=' }, 2);
                    // A line without '=' makes aa[1] throw, which ends parsing at that point; a
                    // value containing '=' is kept whole after the first '='.
                    switch (aa[0].ToLower())
                    {
                        case "id":
                            Id = aa[1];
                            i++;
                            break;
                        case "name":
                            Name = aa[1];
                            i++;
                            break;
                        case "server":
                            Server = aa[1];
                            i++;
                            break;
                        case "database":
                            Database = aa[1];
                            i++;
                            break;
                        case "user":
                            User = aa[1];
                            i++;
                            break;
                        case "password":
                            Password = aa[1];
                            i++;
                            break;
                        default:
                            // Unknown keys are stored lowercased; a repeat of the same unknown key
                            // makes Add throw, which ends parsing.
                            OtherNameValues.Add(aa[0].ToLower(), aa[1]);
                            break;
                    }
                }
                // Check if we have all necessary parts
                if (i >= 6)
                {
                    IsValid = true;
                }
            }
            catch (Exception)
            {
                // Any exception ends parsing silently: fields read so far are kept and IsValid
                // stays false.
                ;
            }
        }
    }
}
