/*
 * Callback signature for file retrieval, receiving the file bytes and an error.
 */
using NCMB.Internal;

namespace NCMB
{	
	public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);
}
