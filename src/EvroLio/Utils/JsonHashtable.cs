/*
 * A Hashtable that also remembers the order in which its keys were first set through the indexer,
 * so ValueList gives the values of a decoded JSON object in document order.
 */
using System.Collections;

namespace EvroLio.Utils
{
	public class JsonHashtable : Hashtable
	{
		private ArrayList _keys = new ArrayList();

		public ArrayList ValueList
		{
			get
			{
				ArrayList values = new ArrayList();
				foreach (object key in _keys)
				{
					values.Add(base[key]);
				}
				return values;
			}
		}

		public override object this[object key]
		{
			get { return base[key]; }
			set
			{
				if (!ContainsKey(key))
				{
					_keys.Add(key);
				}
				base[key] = value;
			}
		}
	}
}
