/*
 * Groups the fixed English captions of each property view into its own static class. Each get-only
 * property returns a literal, so there is no state and nothing to load.
 */
namespace Zentafen.DatabaseAdmin.Resources
{
	// The texts the property views take by x:Static.
	public static class PropertyViews_Alternatives
	{
		public static string HeaderVisible => "Visible";
		public static string HeaderId => "Id";
		public static string HeaderValue => "Value";
		public static string HeaderAttribute => "Attribute";
		public static string HeaderRestrictionValue => "Restriction value";
	}

	public static class PropertyViews_AttributeConnections
	{
		public static string HeaderClass => "Class";
		public static string HeaderSubclass => "Subclass";
	}

	public static class PropertyViews_AttributeOrder
	{
		/// <summary>
		/// Id and Name also appear in the class-order and info-group-order classes, and each copy
		/// must be changed on its own.
		/// </summary>
		public static string HeaderId => "Id";
		public static string HeaderName => "Name";
	}

	public static class PropertyViews_ChangeClassOrder
	{
		public static string HeaderId => "Id";
		public static string HeaderName => "Name";
	}

	public static class PropertyViews_ChangeInfoGroupOrder
	{
		public static string HeaderId => "Id";
		public static string HeaderName => "Name";
	}

	public static class PropertyViews_ClassConnections
	{
		/// <summary>
		/// This is a button caption, unlike the column headers around it.
		/// </summary>
		public static string AddButton => "Add";
		public static string HeaderType => "Type";
		public static string HeaderRelation => "Relation";
		public static string HeaderClass => "Class";
	}

	public static class PropertyViews_Colour
	{
		public static string Red => "Red";
		public static string Green => "Green";
		public static string Blue => "Blue";
		/// <summary>
		/// This is a label shown beside the other colour components, and changing it changes only
		/// the displayed text.
		/// </summary>
		public static string HexHtmlRgb => "Hex (HTML RGB)";
		public static string Hue => "Hue";
		public static string HueType => "Hue type";
		public static string Saturation => "Saturation";
		public static string Value => "Value";
		public static string Coolness => "Coolness";
	}
}
