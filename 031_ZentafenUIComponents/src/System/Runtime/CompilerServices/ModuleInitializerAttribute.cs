/*
 * Supplies the attribute that C# recognizes by full name to mark module initializer methods.
 */
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
