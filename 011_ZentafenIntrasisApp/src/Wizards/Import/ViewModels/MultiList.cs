/*
 * Groups geo objects under integer keys in sorted key order; AddSingleObject appends to that key's
 * list, creating it first.
 */
using Zentafen.Db.Common;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
	internal class MultiList:SortedList<int, List<IGeoObject>>
	{
		public MultiList() : base()
		{

		}
		public void AddSingleObject(int key, IGeoObject value)
		{
			if (this.Keys.Contains(key))
			{
				this[key].Add(value);
			}
			else
			{
				List<IGeoObject> lstObjs = new List<IGeoObject>();
				lstObjs.Add(value);
				this.Add(key, lstObjs);
			}
		}
	}
}
