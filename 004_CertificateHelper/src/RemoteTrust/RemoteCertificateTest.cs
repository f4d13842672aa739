/*
 * Makes a gRPC test call over TLS to a remote host, using the local machine certificate as the
 * client certificate. The server's certificate is captured during the handshake. If the call
 * completes, the user is asked to trust that certificate, and it is recorded through
 * MachineCertificateManager. A TaskCompletionSource links the background call with a timeout
 * dialog, which receives the same source. Because the source and the captured certificate are
 * instance fields, each instance supports a single Test call.
 */
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using CertificateHelper.Resources;
using Grpc.Net.Client;
using ProtoBuf.Grpc.Client;

namespace CertificateHelper.RemoteTrust;

public class RemoteCertificateTest
{
	/// <summary>
	/// Stays null until the server presents a certificate in the validation callback.
	/// </summary>
	private CertificateInformation? _remoteCertificate;
    private readonly TaskCompletionSource<TrustingCertificateResultType> _testCompletionSource = new ();
    private readonly CryptoHelper _cryptoHelper = new ();
	/// <summary>
	/// Uses a 15-minute timeout by default. If the local PFX or its secret cannot be loaded, the
	/// method returns before contacting the host.
	/// </summary>
	public async Task<GenericResult> Test(string host, int port, TimeSpan? timeout = null, Window owner = null)
	{
		var localCertificateResult = GetLocalCertificate();
		
		if (!localCertificateResult.Succeeded)
		{
			Logger.WriteLogEntry($"Unable to execute test call, failed to load local certificate:\n" + localCertificateResult.Error);
			return localCertificateResult;
		}

		try
		{
			var trustingCertificateTimeoutDialog = new TrustingCertificateTimeoutDialog
            (host, localCertificateResult.Result!.Thumbprint, timeout ?? TimeSpan.FromMinutes(15), owner, _testCompletionSource);
			// Started without awaiting. Its outcome arrives through _testCompletionSource, which
			// the dialog may complete first with Timeout or UserCancelled.
			ExecuteTestCall(host, port, localCertificateResult.Result, trustingCertificateTimeoutDialog);
			// An exception set by ExecuteTestCall is rethrown here and handled by the catch below.
			var testResult = await _testCompletionSource.Task;
			return await HandleResult(testResult, host, owner);
		}
		catch (Exception e)
		{
			Logger.WriteLogEntry($"Test call failed for {host}:{port}.\n\n{e}");
			return new GenericResult(e);
		}
    }

    /// <summary>
    /// Only Completed leads to the trust step. Timeout and UserCancelled throw, and Test returns
    /// those exceptions as failed results.
    /// </summary>
    async Task<GenericResult> HandleResult(TrustingCertificateResultType testResult, string host, Window owner)
    {
        switch (testResult)
        {
            case TrustingCertificateResultType.Completed:
                return await TrustRemoteCertificate(owner, host);
            case TrustingCertificateResultType.Timeout:
                throw new TimeoutException("User did not accept trust certificate in " + host);
            case TrustingCertificateResultType.UserCancelled:
                throw new TaskCanceledException(
                    "User closed the trusting certificate window, thus cancelling the trust certificate process");
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    async Task<GenericResult> TrustRemoteCertificate(Window owner, string host)
    {
        if (_remoteCertificate == null)
        {
            return new GenericResult("Server did not provide a certificate, can not continue with remote trust certificate process");
        }

        var machineCertificateManager = new MachineCertificateManager();
        var trustResult = machineCertificateManager.GetTrustedCertificates(_cryptoHelper, true);

        if (!trustResult.Succeeded)
        {
            return new GenericResult($"Unable to verify if certificate {_remoteCertificate.Thumbprint} is already trusted, failed to load list of certificates already trusted: {trustResult.Error}");
        }

        // A certificate already listed as trusted returns success without showing a dialog.
        if (trustResult.Result!.Exists(c => string.Equals(c.Thumbprint, _remoteCertificate.Thumbprint, StringComparison.OrdinalIgnoreCase) && c.IsTrusted))
        {
            return new GenericResult(true);
        }

        var message =
            $"Subject {_remoteCertificate.Name}\nValid to {_remoteCertificate.ExpireDate}\nThumbprint {_remoteCertificate.Thumbprint}";

        var trustCertificateWindow = new TrustCertificateDialog(host, message, owner);
        
        // ShowDialog returns bool?, so both null and false count as declining.
        var showResult = trustCertificateWindow.ShowDialog();
        var userClickedTrust = showResult == true;

        if (!userClickedTrust)
        {
            return new GenericResult("User did not accept certificate from " + host);
        }

        return await machineCertificateManager.TrustCertificates(new List<CertificateInformation> { _remoteCertificate });
    }

    /// <summary>
    /// TrySetResult leaves an outcome already set by the dialog unchanged. The finally block stops
    /// the countdown and disposes the client certificate on every path.
    /// </summary>
    private async Task ExecuteTestCall(string host, int port, X509Certificate clientCertificate, TrustingCertificateTimeoutDialog trustTimeoutWindow)
    {
	    try
        {
            using var channel = GrpcChannel.ForAddress($"https://{host}:{port}", new GrpcChannelOptions
            {
                HttpHandler = GetMessageHandler(clientCertificate, trustTimeoutWindow, host)
            });
            var client = channel.CreateGrpcService<ICertificateTestService>();
            await client.Test();
           _testCompletionSource.TrySetResult(TrustingCertificateResultType.Completed);
        }
        catch (Exception e)
        {
            if (!_testCompletionSource.Task.IsCompleted)
            {
	            _testCompletionSource.TrySetException(e);
            }
        }
	    finally
	    {
		    trustTimeoutWindow.Stop();
		    clientCertificate.Dispose();
	    }
    }

    /// <summary>
    /// The callback starts the trust countdown when the server certificate arrives and records its
    /// details. It returns true for any non-null certificate, so the call proceeds and trust is
    /// decided afterwards by the user.
    /// </summary>
    private HttpMessageHandler GetMessageHandler(X509Certificate clientCertificate, TrustingCertificateTimeoutDialog trustTimeoutWindow, string host)
    {
	    var httpHandler = new SocketsHttpHandler
	    {
		    EnableMultipleHttp2Connections = true,
		    SslOptions = new SslClientAuthenticationOptions
		    {
			    ClientCertificates = new X509CertificateCollection(new[] { clientCertificate }),
			    RemoteCertificateValidationCallback = (_, certificate, _, _) =>
			    {
				    trustTimeoutWindow.StartTimeoutCountdown();
				    if (certificate == null)
				    {
					    // Throwing here fails the handshake, and the error surfaces as an
					    // exception in ExecuteTestCall.
					    throw new Exception($"Can not execute test call to '{host}', Server did not provide a certificate");
				    }
				    _remoteCertificate = new CertificateInformation()
				    {
					    ExpireDate = certificate.GetExpirationDateString(),
					    IsLocal = false,
					    IsTrusted = false,
					    Name = certificate.Subject,
					    Thumbprint = certificate.GetCertHashString()
				    };
				    return true;
			    }
		    }
	    };
	    
	    return httpHandler;
    }

    /// <summary>
    /// Opens the PFX with the password decrypted from the .sec file; exceptions from loading become
    /// a failed result.
    /// </summary>
    private GenericResult<X509Certificate2> GetLocalCertificate()
    {
	    try
	    {
		    var secretResult = LoadSecrete();

		    if (!secretResult.Succeeded)
		    {
			    return new GenericResult<X509Certificate2>(false, secretResult.Error);
		    }
		    
		    return new GenericResult<X509Certificate2>(
			    new X509Certificate2(MachineCertificateManager.CertificateFilePath, secretResult.Result));

	    }
	    catch (Exception e)
	    {
		    return new GenericResult<X509Certificate2>(e);
	    }
    }
    
    /// <summary>
    /// A missing file gets its own short message, other read errors include the exception text, and
    /// decryption failures come back from DecryptString.
    /// </summary>
    private GenericResult<string> LoadSecrete()
	{
		var secretPath = MachineCertificateManager.CertificateSecreteFilePath;
	
		string encryptedText;
		try
		{
			encryptedText = File.ReadAllText(secretPath);
		}
		catch (FileNotFoundException)
		{
			return new GenericResult<string>(false, $"File not found: {secretPath}");
		}
		catch (Exception ex)
		{
			return new GenericResult<string>(false, $"Exception reading file from '{secretPath}'\n\n{ex}");
		}
		
		return _cryptoHelper.DecryptString(encryptedText);
	}
}
