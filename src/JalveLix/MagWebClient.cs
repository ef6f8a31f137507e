/*
 * WebClient subclass that gives each request a timeout taken from a float number of seconds and
 * installs its own server-certificate check before the request is built. Callers create one per
 * download inside a using block.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using JalveLix;
 
namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     Helper class to send http requests with a defined timeout time.
	/// </summary> 
	public class MagWebClient : WebClient
	{
		/// <summary>
		/// Converted to milliseconds for each request, so the default 10 seconds becomes a 10000 ms
		/// timeout.
		/// </summary>
		public float TimeOutSeconds = 10.0f;
		
		protected override WebRequest GetWebRequest(Uri uri)
		{
			// ServicePointManager holds one process-wide callback, so assigning it here affects
			// every later HTTPS request in the process, not just this client's.
			ServicePointManager.ServerCertificateValidationCallback = CertificateValidationCallback;
			
			WebRequest webRequest = base.GetWebRequest(uri);
			webRequest.Timeout = (int) (TimeOutSeconds * 1000.0f);
			return webRequest;
		}

		private bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain,
			SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == SslPolicyErrors.None)
				return true;

			// A host name mismatch or a missing certificate is rejected, even when other error
			// flags are set too.
			if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != 0)
				return false;
 
			bool isValid = true;
			// Each chain status other than unknown revocation triggers a rebuild with offline
			// revocation checking that ignores unknown revocation, stopping at the first failed
			// build. An empty status list, or one holding only unknown revocation, returns true.
			foreach (var chainElement in chain.ChainStatus)
			{
				if (chainElement.Status != X509ChainStatusFlags.RevocationStatusUnknown)
				{
					chain.ChainPolicy.RevocationFlag  = X509RevocationFlag.EntireChain;
					chain.ChainPolicy.RevocationMode  = X509RevocationMode.Offline;
					chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
					chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreEndRevocationUnknown
						| X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown
						| X509VerificationFlags.IgnoreRootRevocationUnknown
						| X509VerificationFlags.IgnoreCtlSignerRevocationUnknown;
 
					isValid = chain.Build((X509Certificate2) certificate);
					if (!isValid) break;
				}
			}
			return isValid;
		}
	}
}
