/*
 * Publishes the model version number in force, Current, set to 2.
 */
namespace Zentafen.Db.Common
{
	public class ModelVersion
	{
		public const int Current = 2;

		public ModelVersion()
		{
		}
	}
}
