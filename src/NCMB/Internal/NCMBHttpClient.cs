/*
 * Defines HTTP verbs for connections and two callback signatures that deliver a status code, byte
 * or string response data, and an error.
 */
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace NCMB.Internal
{
	internal enum ConnectType
	{
		GET,
		POST,
		PUT,
		DELETE
	};
}

namespace NCMB
{
	internal delegate void HttpClientFileDataCallback(int statusCode, byte[] responseData, NCMBException e);
	internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);	
}
