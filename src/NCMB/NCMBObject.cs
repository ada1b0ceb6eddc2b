/*
 * Callback signatures delivering an error together with nothing, one typed object, a query's list,
 * or a count.
 */
using System.Collections.Generic;

namespace NCMB
{
	public delegate void NCMBCallback(NCMBException error);
	public delegate void NCMBGetCallback<T>(T obj, NCMBException error);
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
	public delegate void NCMBCountCallback(int count, NCMBException error);
}
