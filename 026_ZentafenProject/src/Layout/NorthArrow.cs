/*
 * Layout settings for a north arrow image, identified by file name, on top of the inherited paper
 * position and size.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Zentafen.SystemUtils;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "NorthArrow",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class NorthArrow : LayoutControlSettings
    {
        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// Drops the folder and extension before formatting. For example, "arrows/north_arrow.png"
        /// reaches ToInitialUppercase as "north_arrow", with '_' passed as the separator character.
        /// </summary>
        public string GetDescription( )
        {
            return Functions.ToInitialUppercase( Path.GetFileNameWithoutExtension( FileName ), new[] { '_' } );
        }
    }
}
