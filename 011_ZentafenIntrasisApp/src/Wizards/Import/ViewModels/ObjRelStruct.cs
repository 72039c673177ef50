/*
 * Holds a child number, a parent number and the relation rule linking them, all settable after
 * construction.
 */
using Zentafen.Db.Common;



namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
	internal class ObjRelStruct
	{
		public int Child { get; set; }
		public int Parent { get; set; }
		public IRelationRule Rule { get; set; }
		public ObjRelStruct(int child, int parent, IRelationRule rule)
		{
			this.Child = child;
			this.Parent = parent;
			this.Rule = rule;
		}


	}

}
