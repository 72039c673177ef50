using System.Windows.Controls;

namespace Zentafen.DatabaseAdmin
{
	/// <summary>
	/// Interaction logic for MetaSettingsList.xaml
	/// </summary>
	public partial class MetaSettingsList : ListView
	{
		/// <summary>
		/// The list's markup is loaded from MetaSettingsList.xaml by InitializeComponent.
		/// </summary>
		public MetaSettingsList()
		{
			InitializeComponent();
		}
	}
}
