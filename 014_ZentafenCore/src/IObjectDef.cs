/*
 * The definition behind a class or subclass, with code, color, visibility and public id, its geo
 * object definitions and its attribute members. ConnectAttributeDef's addAlternatives flag
 * defaults to true.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
	public interface IObjectDef
	{
		int MetaId { get; }
		bool CanAddAttribute { get; set; }
		string Code { get; set; }
		int Color { get; set; }
		bool IsVisible { get; set; }
		int PublicId { get; set; }

		IDefinition Definition { get; }
		IClassDef ClassDef { get; }
		ISubClassDef SubClassDef { get; }
		IList<IGeoObjectDef> GeoObjectDefs { get; }
		IList<IAttributeMember> AttributeMembers { get; }

		bool IsEqual(IObjectDef objectDef);
        IEnumerable<IAttributeDef> GetConnectedAttributeDefs();
        IAttributeMember ConnectAttributeDef(IAttributeDef attributeDef, bool addAlternatives = true);
        void DisconnectAttributeDef(IAttributeDef attributeDef);
    }
}
