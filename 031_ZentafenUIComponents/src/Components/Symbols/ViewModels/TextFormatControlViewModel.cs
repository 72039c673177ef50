/*
 * Declares an empty view-model class with no members.
 */
using System.Windows;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	public class TextFormatControlViewModel
	{
	}
}
