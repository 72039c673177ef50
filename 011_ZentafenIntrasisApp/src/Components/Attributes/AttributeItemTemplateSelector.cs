/*
 * Picks the DataTemplate for one attribute grid row from the runtime type of its view model, using
 * templates assigned through the settable properties. Checks run top to bottom and the first match
 * wins. String rows are further split on IsPassword and date rows on IsDate. Null items and
 * unmatched types go to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Components.Attributes;

public class AttributeItemTemplateSelector : DataTemplateSelector
{
	public DataTemplate StringTemplate { get; set; }
	public DataTemplate ObjectTemplate { get; set; }
	public DataTemplate BooleanTemplate { get; set; }
	public DataTemplate DateTemplate { get; set; }
	public DataTemplate TimeTemplate { get; set; }
	public DataTemplate AlternativeTemplate { get; set; }
	public DataTemplate MultiAlternativeTemplate { get; set; }
	public DataTemplate PasswordTemplate { get; set; }
	public DataTemplate RelationTemplate { get; set; }
	public DataTemplate RelatedToTemplate { get; set; }
	public DataTemplate PublicIdTemplate { get; set; }
	public DataTemplate CounterTemplate { get; set; }
	public DataTemplate TextTemplate { get; set; }
	public DataTemplate PathTemplate { get; set; }

	#region Class def and SubClass templates only

	public DataTemplate ClassDefTemplate { get; set; }
	public DataTemplate SubClassDefTemplate { get; set; }

	#endregion

	/// <summary>
	/// Order matters: an item matching more than one check, such as a type deriving from a later
	/// listed one, gets the earliest template. New cases must go above any type they derive from.
	/// </summary>
	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		if (item == null)
		{
			return base.SelectTemplate(item, container);
		}

		if (item is MultiAlternativeStringAttributeItemViewModel)
		{
			return MultiAlternativeTemplate;
		}

		if (item is AlternativeStringAttributeItemViewModel or CoordinateAlternativeAttributeItemViewModel)
		{
			return AlternativeTemplate;
		}

		if (item is StringAttributeItemViewModel stringAttribute)
		{
			// Password rows get their own template. AttributeGrid copies the PasswordBox text to
			// the view model in code, because that control does not bind its password.
			if (stringAttribute.IsPassword)
			{
				return PasswordTemplate;
			}
			return StringTemplate;
		}

		if (item is PathAttributeItemViewModel)
		{
			return PathTemplate;
		}

		if (item is ObjectAttributeItemViewModel)
		{
			return ObjectTemplate;
		}

		if (item is BooleanAttributeItemViewModel)
		{
			return BooleanTemplate;
		}

		if (item is DateAttributeItemViewModel dateAttributeItemViewModel)
		{
			// A date row whose IsDate is false gets TimeTemplate instead.
			if (dateAttributeItemViewModel.IsDate)
			{
				return DateTemplate;
			}
			return TimeTemplate;
		}

		if (item is RelationRulesItemViewModel)
		{
			return RelationTemplate;
		}

		if (item is RelatedToItemViewModel)
		{
			return RelatedToTemplate;
		}

		if (item is PublicIdItemViewModel)
		{
			return PublicIdTemplate;
		}

		if (item is CounterItemViewModel)
		{
			return CounterTemplate;
		}

		if (item is TextItemViewModel)
		{
			return TextTemplate;
		}

		if (item is ClassItemViewModel)
		{
			return ClassDefTemplate;
		}

		if (item is SubClassItemViewModel)
		{
			return SubClassDefTemplate;
		}

		// Any type not listed above falls through here rather than throwing.
		return base.SelectTemplate(item, container);
	}
}
