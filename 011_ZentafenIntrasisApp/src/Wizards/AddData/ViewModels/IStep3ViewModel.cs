/*
 * Contract for a wizard step that lists class and subclass names, records chosen items and
 * describes the selection.
 */
namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
	public interface IStep3ViewModel
	{
		void UpdateSelectedClass(ClassItemViewModel item);
		void UpdateSelectedSubClass(SubClassItemViewModel item);
		void ListClassNames();
		void ListSubClassNames();
		string GetSelectionDescription();
	}
}
