/*
 * A map layout item. Both constructors name it with the localized layout text, because
 * GetDefaultName returns that text whatever view name it is given.
 */
using System.Xml.Serialization;
using Zentafen.Translations;

namespace Zentafen.ProjectConversion.Project;

[Serializable]
public class LayoutContent : ProjectContent
{
	public LayoutContent() : base(Strings.Layout)
	{
	}
	public LayoutContent(GISViewContent gc) : base(GetDefaultName(gc.Name))
	{
	}

	internal static string GetDefaultName(string? gcName)
	{
		return Strings.Layout;
	}

	[XmlIgnore]
	public bool TemplateIsSet { get; set; }
}
