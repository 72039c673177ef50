/*
 * Reads the paper sizes a printer offers from Print Schema XML and builds a print ticket that
 * selects one of them. Parse finds the PageMediaSize feature and passes each part down through
 * nested subtree readers: ParseAllPaperSizes handles each option, ParsePaperSize reads that
 * option's properties, and ParsePaperValue returns the text of a Value element. Each level catches
 * and logs its own exceptions and returns what it has gathered so far, so malformed input gives
 * partial results instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Zentafen.SystemUtils;

namespace Zentafen.UIComponents.Components.Printing
{
	public class XmlPaperSize
	{
		private const string FeatureNode        = "psf:Feature";
		private const string Papersizeattribute = "psk:PageMediaSize";
		private const string PaperOptionNode    = "psf:Option";
		private const string ScoredPropertyNode = "psf:ScoredProperty";
		private const string WidthAttribute     = "psk:MediaSizeWidth";
		private const string HeightAttribute    = "psk:MediaSizeHeight";
		private const string ValueNode          = "psf:Value";
		private const string PropertyNode       = "psf:Property";
		private const string DisplayNameAttribute = "psk:DisplayName";
		private const string NameAttribute        = "name";

		public XmlPaperSize(string key, string displayName, int? width, int? height)
		{
			Key    = key;
			Name   = displayName;
			Width  = width;
			Height = height;
		}

		/// <summary>
		/// Only the name is set; Key, Width and Height stay null.
		/// </summary>
		public XmlPaperSize(string displayName)
		{
			Name = displayName;
		}

		public string Key { get; private set; }

		public string Name { get; private set; }

		public int? Width { get; private set; }

		public int? Height { get; private set; }

		/// <summary>
		/// Each entry in refs is appended as-is inside the PrintTicket start tag, so it must be a
		/// complete attribute such as an extra xmlns declaration. Key is inserted without escaping
		/// as the option name, and the option carries no scored properties.
		/// </summary>
		public string GetXmlSource(List<string> refs)
		{
			string xmlSource =
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
				"<psf:PrintTicket " +
					"xmlns:psf=\"http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework\" " +
					"xmlns:psk=\"http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords\" " +
					"xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
					"xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"";

			foreach (string r in refs)
			{
				xmlSource += " " + r;
			}

			xmlSource += " version=\"1\">" +
						"<psf:Feature name=\"psk:PageMediaSize\">" + "<psf:Option name=\"" + Key + "\">";

			xmlSource += "</psf:Option>" +
						"</psf:Feature>" +
						"</psf:PrintTicket>";

			return xmlSource;
		}

		public static List<XmlPaperSize> Parse(XmlReader xmlString)
		{
			var paperSizes = new List<XmlPaperSize>();

			try
			{
				while (xmlString.Read())
				{
					// The Feature element must have exactly one attribute, so a PageMediaSize
					// feature with extra attributes is skipped.
					if (xmlString.NodeType == XmlNodeType.Element && xmlString.Name == FeatureNode && xmlString.AttributeCount == 1 &&
						xmlString.GetAttribute(NameAttribute) == Papersizeattribute)
					{
						paperSizes.AddRange(ParseAllPaperSizes(xmlString.ReadSubtree()));
					}
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.Message);
			}

			return paperSizes;
		}

		private static List<XmlPaperSize> ParseAllPaperSizes(XmlReader xmlString)
		{
			var paperOptions = new List<XmlPaperSize>();

			try
			{
				while (xmlString.Read())
				{
					if (xmlString.NodeType == XmlNodeType.Element && xmlString.Name == PaperOptionNode)
					{
						string key = xmlString.GetAttribute(NameAttribute);
						// Key is null when the Option has no name attribute.
						paperOptions.Add(ParsePaperSize(key, xmlString.ReadSubtree()));
					}
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.Message);
			}

			return paperOptions;
		}

		private static XmlPaperSize ParsePaperSize(string key, XmlReader xmlString)
		{
			int? width  = null;
			int? height = null;
			string name = string.Empty;

			try
			{
				while (xmlString.Read())
				{
					// Only elements with exactly one attribute are examined, so a ScoredProperty
					// or Property with extra attributes is ignored.
					if (xmlString.NodeType == XmlNodeType.Element && xmlString.AttributeCount == 1)
					{
						if (xmlString.Name == ScoredPropertyNode)
						{
							string attributeName = xmlString.GetAttribute(NameAttribute);

							if (attributeName == WidthAttribute)
							{
								string widthString = ParsePaperValue(xmlString.ReadSubtree());
								// A value such as "210.5" makes int.Parse throw. The catch below
								// logs it, and the option keeps any values read before that point.
								width = string.IsNullOrEmpty(widthString) ? null : int.Parse(widthString);
							}
							else if (attributeName == HeightAttribute)
							{
								string heightString = ParsePaperValue(xmlString.ReadSubtree());
								height = string.IsNullOrEmpty(heightString) ? null : int.Parse(heightString);
							}
						}
						else if (xmlString.Name == PropertyNode && xmlString.GetAttribute(NameAttribute) == DisplayNameAttribute)
						{
							name = ParsePaperValue(xmlString.ReadSubtree());
						}

					}
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.Message);
			}

			// A missing display name gives an empty string, and a missing size gives null.
			return new XmlPaperSize(key, name, width, height);
		}

		private static string ParsePaperValue(XmlReader xmlString)
		{
			try
			{
				while (xmlString.Read())
				{
					if (xmlString.NodeType == XmlNodeType.Element && xmlString.Name == ValueNode)
					{
						// Returns the trimmed text of the first Value element only. If that
						// element has child elements, the read throws, which is logged, and an
						// empty string is returned.
						return xmlString.ReadElementContentAsString().Trim();
					}
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.Message);
			}

			return string.Empty;
		}
	}
}
