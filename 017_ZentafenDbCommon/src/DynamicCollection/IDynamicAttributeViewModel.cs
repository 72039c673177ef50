/*
 * Declares an attribute view model that gives its static text, its full text, its value
 * (optionally keeping the data type) and its definition.
 */
namespace Zentafen.Db.Common.DynamicCollection
{
    public interface IDynamicAttributeViewModel
    {
        string StaticValue { get; }
        bool IsTextAttribute { get; }
        string GetFullText();

        object GetValue(bool keepDataType = false);

        IAttributeDef GetAttributeDef();

        void OnPropertyChanged(string name);
    }
}
