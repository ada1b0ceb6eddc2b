/*
 * Callback signature for script execution, receiving raw result bytes and an error.
 */
using NCMB.Internal;

namespace NCMB
{
	public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);
}
