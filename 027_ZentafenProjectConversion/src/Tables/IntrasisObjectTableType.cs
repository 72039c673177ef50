/*
 * Object table kinds with explicit values from zero through eight.
 */
namespace Zentafen.ProjectConversion.Tables;

public enum ZentafenObjectTableType
{
	Root = 0,
	Class = 1,
	SubClass = 2,
	Group = 3,
	Selection = 4,
	Object = 5,
	ChildRelationWizard = 6,
	SummationWizard = 7,
	SummationObjectWizard = 8,
}
