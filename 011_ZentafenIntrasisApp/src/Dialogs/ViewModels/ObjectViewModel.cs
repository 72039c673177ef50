/*
 * Wraps one IObject as display text: its public id formatted with the invariant culture, its class
 * name, and its subclass name, or an empty string when it has no subclass.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;
using System.Globalization;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Project.Tables;

public class ObjectViewModel
{
    public ObjectViewModel(IObject obj)
    {
        this._object = obj;
    }

    private readonly IObject _object;

    public string Id => this._object.PublicId.ToString(CultureInfo.InvariantCulture);

    public string Class => this._object.Class.Name;

    public string SubClass => this._object.SubClass != null ? this._object.SubClass.Name : "";
}
