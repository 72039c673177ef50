/*
 * Keeps one shared table, built when the type is first used, that maps words from the embedded
 * Reserved_Words resource to their reserved status, and answers lookups through a static method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zentafen.Converter.Lib.Properties;

namespace Zentafen.Converter.Lib
{
    public class PgReservedWords
    {
        public enum ReservedState
        {
            Unknown  = 0,
            NotReserved = 1,
            Reserved
        }

        private readonly SortedList<string, ReservedState> m_slReservedWords;

        private PgReservedWords()
        {
            this.m_slReservedWords = new SortedList<string, ReservedState>();
            TextReader tw = new StringReader(Resources.Reserved_Words);
            // skip first line (header)
            tw.ReadLine();
            string strLine;
            while ((strLine = tw.ReadLine()) != null)
            {
                // Each line after the header needs exactly four semicolon-separated fields; a bad
                // line throws inside the static initializer and surfaces as a
                // TypeInitializationException on first use.
                string[] ss = strLine.Split(';');
                if (ss.Length != 4)
                {
                    throw new ApplicationException("Invalid format of Reserved_Words file!");
                }
                
                // non-reserved is tested first because it also contains reserved; a category
                // matching neither and not empty leaves the word out.
                if (ss[1].ToLower().IndexOf("non-reserved") != -1)
                {
                    m_slReservedWords.Add(ss[0], ReservedState.NotReserved);
                }
                else if (ss[1].ToLower().IndexOf("reserved") != -1)
                {
                    m_slReservedWords.Add(ss[0], ReservedState.Reserved);
                }
                else if (ss[1].Length == 0)
                {
                    // Seems to be empty word, therefore non-reserved ....
                    m_slReservedWords.Add(ss[0], ReservedState.NotReserved);
                }
            }
        }

        public static Boolean IsWordReserved(String word)
        {
            // The word is uppercased before lookup, so only uppercase resource entries can match;
            // absent and non-reserved words both give false.
            if (m_instance.m_slReservedWords.ContainsKey(word.ToUpper()))
            {
                if (m_instance.m_slReservedWords[word.ToUpper()] == ReservedState.Reserved)
                {
                    return true;
                }
            }
            return false;
        }
        
        static readonly PgReservedWords m_instance = new PgReservedWords();
    }
}
