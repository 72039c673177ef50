namespace Zentafen.Project.Serialization
{
    /// <summary>
    /// The XML namespace of the project file's data contracts (the .ipf file is written by
    /// DataContractSerializer, see ZentafenProject.SaveAs).
    /// </summary>
    public static class ZentafenSerializer
    {
        public const string IntrasisNamespace = "http://www.zalmerex.se/Intrasis";
    }
}

namespace Zentafen.Project
{
    using Zentafen.Project.Serialization;

    /// <summary>The project file's contract namespace, under the names the scene styles use.</summary>
    public static class GlobalConsts
    {
        public const string INTRASISNAMESPACE = ZentafenSerializer.IntrasisNamespace;
    }

    /// <summary>The project file's contract namespace, under the names the table data use.</summary>
    public static class Defines
    {
        public const string IntrasisNamespace = ZentafenSerializer.IntrasisNamespace;
    }

    /// <summary>The project file's contract namespace, under the names the summation layer uses.</summary>
    public static class ProjectConsts
    {
        public const string ProjectNameSpace = ZentafenSerializer.IntrasisNamespace;
    }
}
