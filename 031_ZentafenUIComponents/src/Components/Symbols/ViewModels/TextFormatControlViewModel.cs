using System.Windows;
using HorizontalAlignment = Zentafen.Db.Common.HorizontalAlignment;
using VerticalAlignment = Zentafen.Db.Common.VerticalAlignment;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	/// <summary>
	/// Has no members.
	/// </summary>
	public class TextFormatControlViewModel
	{
	}
}
