/*
 * Callback type returning a list of objects for an untyped parameter.
 */
using System.Collections.Generic;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

public delegate IList<IObject> GetTableObjectsDelegate(object param);
