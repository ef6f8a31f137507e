/*
 * Sends API requests one at a time from a frame-driven queue, with backoff, retries and optional
 * persistence. QueueRequest copies client fields onto a typed request and serializes it to a
 * RawRequest. It then either holds the request until login or wraps it in a QueueJob. Update,
 * called each frame, starts the front job when none is running and the network is reachable, and
 * runs the job's end step once its HTTP response is done. The end step sorts the outcome into
 * network error, 500, 200 or other, re-queues failures at the front, and passes results to the
 * receiver and then to listeners for that request type. A successful login, Facebook login or
 * register response flushes the held requests.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using System.Text.RegularExpressions;


namespace TorroVel
{
    public class QueueExecutor
    {
        /// <summary>
        /// Raised when a 500 response carries ServerError.FORCE_UPGRADE. The executor also sets
        /// Stop at that point, so Update does nothing afterwards.
        /// </summary>
        public event FuncVoid ForceUpgradeReceivedEvent;

        /// <summary>
        /// Persistence key under which the whole list of persisted RawRequests is stored as one
        /// object.
        /// </summary>
        private const string PersistedRequestKey = "persisted_requests";

        public bool Premium;

        /// <summary>
        /// Passed to Velrono.SerializeRequest in ExecuteRequest to produce the encrypted body and
        /// its salt.
        /// </summary>
        byte[] sharedKey;

        /// <summary>
        /// jobQueue holds the send order, and currentJob is the single job in flight. The next job
        /// starts only after the current one's end step has run.
        /// </summary>
        private LinkedList<QueueJob> jobQueue = new LinkedList<QueueJob>();
        /// <summary>
        /// Holds login-required requests that were queued while logged out, each with its receiving
        /// delegate. They are flushed in order on a login-type response.
        /// </summary>
        private LinkedList<WaitingForLoginRequest> waitingForLoginQueue = new LinkedList<WaitingForLoginRequest>();
        /// <summary>
        /// Listeners keyed by request type. A listener added twice for the same type is called
        /// twice.
        /// </summary>
        private Dictionary<Type, List<ResponseListener>> listeners = new Dictionary<Type, List<ResponseListener>>();
        private QueueJob currentJob;

        /// <summary>
        /// Seconds left before Update may touch the queue again. QueueWait sets this value, and
        /// Update counts it down with Time.deltaTime.
        /// </summary>
        private double queueWait = 0;
        /// <summary>
        /// Exponent of the backoff. Each QueueWait call doubles the next wait until QueueWaitReset
        /// runs on a 200 or 500 response or after the last limited retry.
        /// </summary>
        private int queueWaitMultiplier = 0;

        /// <summary>
        /// Copied into each request when it is queued, not when it is sent.
        /// </summary>
        private ApplicationActivityStatus applicationActivityStatus;

        public QueueExecutor(string apiUrl, int applicationId, IPersistence persistence, HttpExecutor executor, byte[] sharedKey)
        {
            this.ApiUrl = apiUrl;
            this.ApplicationID = applicationId;
            this.Persistence = persistence;
            this.Executor = executor;
            this.sharedKey = sharedKey;
            // Registered first, so this login handler runs before any listener added later for the
            // same request types.
            SetupOnLoginQueueProcessor();
        }

        /// <summary>
        /// Sets ApplicationKey instead of ApplicationID, which stays 0. As a result, the URL
        /// rewrite in GetURL does not apply.
        /// </summary>
        public QueueExecutor(string apiUrl, string applicationKey, IPersistence persistence, HttpExecutor executor, byte[] sharedKey)
        {
            this.ApiUrl = apiUrl;
            this.ApplicationKey = applicationKey;
            this.Persistence = persistence;
            this.Executor = executor;
            this.sharedKey = sharedKey;
            SetupOnLoginQueueProcessor();
        }

        /// <summary>
        /// Listeners run only for successful responses, so a failed login leaves LoggedIn and the
        /// held requests unchanged.
        /// </summary>
        private void SetupOnLoginQueueProcessor()
        {
            this.ListenToRequests((type, response) =>
                        {
                            // LoggedIn is never set back to false in this class. It is separate
                            // from IsLoggedOut, which checks UserId and Session instead.
                            this.LoggedIn = true;
                            if (this.waitingForLoginQueue.Count > 0)
                            {
                                while (this.waitingForLoginQueue.Count > 0)
                                {
                                    WaitingForLoginRequest pendingRequest = this.waitingForLoginQueue.First.Value;
                                    this.waitingForLoginQueue.RemoveFirst();

                                    // These go through the raw overload with addFirstInQueue
                                    // false. They skip the login check and line up, in their held
                                    // order, behind jobs already queued. The stored delegate gets
                                    // the body and error as the original receiver would.
                                    QueueRequest(pendingRequest._rawRequest, (body, error) =>
                                        {
                                            if (pendingRequest._receiveDelegate != null)
                                                pendingRequest._receiveDelegate.DynamicInvoke(body, error);
                                        }, false);
                                }
                            }
                        }, typeof(RequestLogin), typeof(RequestFacebookLogin), typeof(RequestRegister));
        }

        /// <summary>
        /// Requests already queued keep the old status. A presence update is queued only after a
        /// login-type response has set LoggedIn.
        /// </summary>
        public void UpdateApplicationActivity(ApplicationActivityStatus newApplicationActivityStatus, bool sendRequestChange)
        {
            this.applicationActivityStatus = newApplicationActivityStatus;
            if (LoggedIn && sendRequestChange)
                QueueRequest(new RequestUpdateOnlinePresence());
        }

        /// <summary>
        /// With ApplicationID 1, any /common/ segment in the URI is replaced before ApiUrl is
        /// prefixed. URIs ending in listExternalInvites or registerCustomEvent are left unchanged.
        /// </summary>
        private string GetURL(string uri)
        {
            if (ApplicationID == 1 && !uri.EndsWith("listExternalInvites") && !uri.EndsWith("registerCustomEvent"))
            {
                uri = uri.Replace("/common/", "/rumble/");
            }
            return this.ApiUrl + uri;
        }

        public string ApiUrl { get; private set; }

        public long UserId { get; set; }

        public string Session { get; set; }

        public string Platform { get; set; }

        public string OSVersion { get; set; }

        public string DeviceModel { get; set; }

        public string Version { get; set; }

        public string Locale { get; set; }

        public int ApplicationID { get; private set; }

        public string ApplicationKey { get; private set; }

        public HttpExecutor Executor { get; private set; }

        public string UserAgent { get; set; }

        public IPersistence Persistence { get; private set; }

        /// <summary>
        /// Once true, Update returns at once, so no job starts or finishes, including the one
        /// already in flight.
        /// </summary>
        public bool Stop { get; set; }

        public ApplicationActivityStatus ApplicationActivityStatus
        {
            get { return this.applicationActivityStatus; }
        }

        public bool LoggedIn { get; private set; }

        /// <summary>
        /// Each call does at most one thing: count down the backoff, start the front job, or finish
        /// the current job. A job started on this call is checked for Done only on a later call.
        /// </summary>
        public void Update()
        {
            if (this.Stop)
            {
                return;
            }

            // Example: after QueueWait sets 5 seconds, at 60 frames per second about 300 calls
            // return here before the queue moves.
            if (queueWait > 0)
            {
                queueWait -= Time.deltaTime;
                return;
            }
            else
            {
                queueWait = 0;
            }

            // No new job starts while the device reports no network, but a job already running can
            // still finish.
            if (this.currentJob == null && this.jobQueue.Count > 0 && Application.internetReachability != NetworkReachability.NotReachable)
            {
                this.currentJob = this.jobQueue.First.Value;
                this.jobQueue.RemoveFirst();
                try
                {
                    this.currentJob.InvokeStartMethod();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    // A job whose start method throws is dropped, not retried. Its end step, and
                    // so its receiver, never runs.
                    this.currentJob = null;
                }
            }
            else if (this.currentJob != null && this.currentJob.Done)
            {
                try
                {
                    // The end step may re-queue this same request at the front. currentJob is
                    // cleared either way so that the next call can pick up the front job.
                    currentJob.InvokeEndMethod();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                this.currentJob = null;
            }
        }

        /// <summary>
        /// Each listener is called with the request type and the deserialized response. This
        /// happens only after a successful response, and after the request's own receiver.
        /// </summary>
        public void ListenToRequests(ResponseListener listener, params Type[] requestTypes)
        {
            foreach (Type requestType in requestTypes)
            {
                List<ResponseListener> list;
                if (!this.listeners.ContainsKey(requestType))
                {
                    list = new List<ResponseListener>();
                    this.listeners.Add(requestType, list);
                }
                else list = this.listeners[requestType];
                list.Add(listener);
            }
        }

        public void QueueRequest<T>(Request<T> request) where T : Response
        {
            this.QueueRequest<T>(request, null);
        }

        public void QueueRequest<T>(Request<T> request, RequestReceiver<T> receiver) where T : Response
        {
            // Defaults are: append to the back, unlimited retries, and a limit of 3, which is
            // ignored while retries are unlimited.
            this.QueueRequest<T>(request, receiver, false, false, 3);
        }

        public void QueueRequest<T>(Request<T> request, RequestReceiver<T> receiver, bool limitedRetries, int retryLimit = 3) where T : Response
        {
            this.QueueRequest<T>(request, receiver, false, limitedRetries, retryLimit);
        }

        public void QueueRequestFirst<T>(Request<T> request, RequestReceiver<T> receiver) where T : Response
        {
            // Puts the request at the front of jobQueue, or at the front of the login wait list if
            // it has to wait.
            this.QueueRequest<T>(request, receiver, true, false, 3);
        }

        /// <summary>
        /// Client fields are copied here at queue time. userId and session are filled in later,
        /// when the job starts, so held requests pick up the credentials current at send time.
        /// </summary>
        private void QueueRequest<T>(Request<T> request, RequestReceiver<T> receiver, bool addFirstInQueue, bool limitedRetries, int retryLimit = 3) where T : Response
        {
            request.platform = Platform;
            request.deviceModel = DeviceModel;
            request.osVersion = OSVersion;
            request.version = Version;
            request.locale = Locale;
            request.premium = this.Premium;
            request.applicationId = this.ApplicationID;
            request.applicationKey = this.ApplicationKey;
            request.applicationActivityStatus = this.ApplicationActivityStatus;
            // From here on, the RawRequest is what is sent, retried and persisted. Later changes
            // to the typed request have no effect.
            RawRequest rawRequest = Velrono.SerializeRequest(request);
            rawRequest.LimitedRetries = limitedRetries;
            rawRequest.RetryLimit = retryLimit;

            // Saved before sending. The request stays saved until removed by a 200, an invalid
            // status, an exhausted retry limit, or a 500 that is not a forced upgrade.
            if (rawRequest.Persisted)
            {

                PersistRequest(rawRequest);
            }

            // On success, this deserializes the body to T and calls the receiver, then each
            // listener for the request type. Exceptions from any of them are logged and swallowed.
            // On error only the receiver is called, and listeners are skipped.
            InternalRequestReceiver receivingDelegate = (responseBody, error) =>
            {
                if (error == null)
                {
                    T response = Velrono.DeserializeResponse<T>(responseBody);

                    if (receiver != null)
                    {
                        try
                        {
                            receiver(response, null);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("An error occured when executing a request receiver (" + receiver + ")");
                            Debug.LogException(e);
                        }
                    }

                    if (rawRequest.RequestType != null && this.listeners.ContainsKey(rawRequest.RequestType))
                    {
                        foreach (Delegate listener in this.listeners[rawRequest.RequestType])
                        {
                            try
                            {
                                listener.DynamicInvoke(rawRequest.RequestType, response);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError("An error occured when executing a request listener (" + listener + ")");
                                Debug.LogException(e);
                            }
                        }
                    }
                }
                else if (receiver != null) receiver(null, error);
            };

            // Requests that need login wait while UserId is 0 or Session is empty. They stay out
            // of jobQueue until a login-type response flushes them.
            if (this.IsLoggedOut && rawRequest.RequiresLogin)
            {
                if (addFirstInQueue) this.waitingForLoginQueue.AddFirst(new WaitingForLoginRequest { _rawRequest = rawRequest, _receiveDelegate = receivingDelegate });
                else this.waitingForLoginQueue.AddLast(new WaitingForLoginRequest { _rawRequest = rawRequest, _receiveDelegate = receivingDelegate });
                // A held request counts as queued, so QueuePersistedRequests does not send a persisted
                // one again beside the flush at login.
                rawRequest.Queued = true;

            }
            else
            {
                QueueRequest(rawRequest, receivingDelegate, addFirstInQueue);
            }
        }

        /// <summary>
        /// Lets callers put their own QueueJob into the same one-at-a-time queue that requests use.
        /// </summary>
        public void QueueJob(QueueJob queueJob, bool addFirstInQueue)
        {
            if (addFirstInQueue)
                this.jobQueue.AddFirst(queueJob);
            else
                this.jobQueue.AddLast(queueJob);
        }

        /// <summary>
        /// The job's start method stamps userId, session and local time, signs the request and
        /// sends it. Its end step handles the outcome. Every retry reuses this same rawRequest,
        /// including its Retries count.
        /// </summary>
        private void QueueRequest(RawRequest rawRequest, InternalRequestReceiver receiver, bool addFirstInQueue)
        {
            QueueJob queueJob = new QueueJob(() =>
            {
                rawRequest.userId = UserId;
                rawRequest.session = Session;
                rawRequest.localTimestamp = Convert.ToString(Utils.GetLocalEpochTimestamp());

                Velrono.SignRequest(rawRequest);
                // The job's Done check polls the HttpResponse returned here.
                ExecuteResponse response = ExecuteRequest(rawRequest);

                return new QueueJob.QueueJobStartMethodReturn(
                    () => { return response.Response.Done; },
                    () =>
                    {
                        // Cleared before the branches, so a retry queued below stays marked as queued.
                        rawRequest.Queued = false;
                        String url = GetURL(response.Request.URI);
                        // Error means the HTTP call itself failed, not that the server returned an
                        // error status.
                        if (response.Response.Error)
                        {
                            if (rawRequest.LimitedRetries)
                            {
                                // Example with RetryLimit 3: failures at Retries 0, 1 and 2 are
                                // retried, and the next failure, at Retries 3, aborts. That makes
                                // at most four attempts.
                                if (rawRequest.Retries < rawRequest.RetryLimit)
                                {
                                    // QueueWait is called inside this log message and sets the
                                    // backoff as a side effect. Dropping the log call would also
                                    // drop the delay.
                                    Debug.Log(string.Format("Request({0}): Failed to connect, retry attempts: {1} - Next retry in {2} seconds", url, rawRequest.Retries, QueueWait()));
                                    rawRequest.Retries++;
                                    // Added at the front so the retry goes before requests queued
                                    // in the meantime.
                                    QueueRequest(rawRequest, receiver, true);                                
                                }
                                else
                                {
                                    // Ends the backoff series, so the next network failure waits 5
                                    // seconds again.
                                    QueueWaitReset();
                                    if(rawRequest.Persisted) RemovePersistedRequest(rawRequest);


                                    Debug.Log(string.Format("max ({0}) retries reached for {1}, aborting!!", rawRequest.RetryLimit, url));
                                    if (receiver != null)
                                        receiver(null,  new ConnectorError(string.Format("max ({0}) retries reached for {1}, aborting!!", rawRequest.RetryLimit, url),ConnectorErrorReason.ConnectionLost));
                                }
                            }
                            
                            else
                            {
                                // With unlimited retries, the request is retried forever, waiting
                                // 5, 10, 20, 40, 80 and then 120 seconds. A persisted request
                                // stays saved meanwhile.
                                Debug.Log(string.Format("Request({0}): Failed to connect, retrying in {1} sec, reason={2}", url, QueueWait(), response.Response.ErrorMessage));
                                QueueRequest(rawRequest, receiver, true);
                            }
                        }
                        else if (response.Response.Status == 500)
                        {
                            QueueWaitReset();
                            // The 500 body is encrypted. It is decrypted with the key and salt
                            // kept from the serialized request.
                            string responseBody = Velrono.DeserializeResponseToString(response.Request.EncryptionKey, response.Request.EncryptionSalt, response.Response.Body);
                            Debug.LogWarning("Received Response(" + url + "): " + Regex.Unescape(responseBody));
                            ServerError serverError = Velrono.DeserializeErrorResponse(responseBody);
                            // A forced upgrade stops the whole queue and leaves a persisted
                            // request saved. Any other server error removes the request from
                            // persistence.
                            if (ServerError.FORCE_UPGRADE.Equals(serverError.ServerMessage))
                            {
                                if (this.ForceUpgradeReceivedEvent != null)
                                    this.ForceUpgradeReceivedEvent();
                                this.Stop = true;
                            }
                            else
                            {
                                if (rawRequest.Persisted) RemovePersistedRequest(rawRequest);
                            }
                            if (receiver != null)
                                receiver(null, Velrono.DeserializeErrorResponse(responseBody));
                        }
                        else if (response.Response.Status == 200)
                        {
                            // On success, the body is decrypted, logged and dropped from
                            // persistence. The plain text then goes to the internal receiver,
                            // which deserializes it to T.
                            QueueWaitReset();

                            string responseBody = Velrono.DeserializeResponseToString(response.Request.EncryptionKey, response.Request.EncryptionSalt, response.Response.Body);
                            Debug.Log("Received Response(" + url + "): " + Regex.Unescape(responseBody));
                            if (rawRequest.Persisted) RemovePersistedRequest(rawRequest);
                            if (receiver != null)
                                receiver(responseBody, null);
                        }
                        else
                        {
                            // Any other status is final: there is no retry and no backoff reset,
                            // and the receiver gets an InvalidHTTPStatusCode error.
                            Debug.LogWarning(string.Format("server returned an invalid status code ({0})", response.Response.Status));
                            if (rawRequest.Persisted) RemovePersistedRequest(rawRequest);
                            if (receiver != null)
                                receiver(null, new ConnectorError(string.Format("invalid status code ({0}", response.Response.Status), ConnectorErrorReason.InvalidHTTPStatusCode));
                        }
                    }
                    );
            });
            if (addFirstInQueue)
                this.jobQueue.AddFirst(queueJob);
            else
                this.jobQueue.AddLast(queueJob);
            // Marks the request so QueuePersistedRequests does not queue it a second time.
            rawRequest.Queued = true;
        }

        /// <summary>
        /// Keeps the serialized request next to its response, because its encryption key and salt
        /// are needed to decrypt the body.
        /// </summary>
        private class ExecuteResponse
        {
            public HttpResponse Response { get; set; }

            public SerializedRequest Request { get; set; }
        }

        /// <summary>
        /// Refreshes the session and local time, signs the request, encrypts it with sharedKey, and
        /// starts the HTTP call. The salt is sent as hex in the payload-session header. The JSON is
        /// logged before encryption.
        /// </summary>
        private ExecuteResponse ExecuteRequest(RawRequest request)
        {
            request.session = Session;
            request.localTimestamp = Convert.ToString(Utils.GetLocalEpochTimestamp());

            Velrono.SignRequest(request);
            SerializedRequest serializedRequest = Velrono.SerializeRequest(request, sharedKey);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            headers.Add("User-Agent", UserAgent);
            headers.Add("payload-session", Encryption.ByteArrayToHexString(serializedRequest.EncryptionSalt));

            String url = GetURL(request.URI);
            Debug.Log("Request(" + url + "):" + request.Json);

            HttpResponse response = Executor.Request(url, serializedRequest.EncryptedBody, headers);


            return new ExecuteResponse { Request = serializedRequest, Response = response };
        }

        /// <summary>
        /// The wait is 5 × 2^multiplier seconds, capped at 120, after which the multiplier grows.
        /// The series runs 5, 10, 20, 40, 80, 120, 120 and so on.
        /// </summary>
        private double QueueWait()
        {
            this.queueWait = 5 * Math.Pow(2, this.queueWaitMultiplier);
            if (this.queueWait > 120) this.queueWait = 120;
            this.queueWaitMultiplier++;

            return this.queueWait;
        }

        private void QueueWaitReset()
        {
            this.queueWaitMultiplier = 0;
        }

        private bool IsLoggedOut
        {
            get
            {
                // Uses UserId and Session, so it can disagree with LoggedIn, which only a
                // login-type response sets.
                return UserId == 0 || string.IsNullOrEmpty(Session);
            }
        }

        /// <summary>
        /// Wrapper stored under PersistedRequestKey. A fresh, empty one is the default when nothing
        /// is stored yet.
        /// </summary>
        private class PersistedRequests
        {
            public PersistedRequests()
            {
                Requests = new List<RawRequest>();
            }

            public List<RawRequest> Requests { get; set; }
        }

        private void PersistRequest(RawRequest request)
        {
            // Without Persistence nothing is saved, and persisted requests behave like ordinary
            // ones.
            if (Persistence == null) return;

            // Reads, modifies and writes back the whole list on every call.
            PersistedRequests requests = Persistence.Get(PersistedRequestKey, new PersistedRequests());
            requests.Requests.Add(request);
            Persistence.Put(PersistedRequestKey, requests);
        }

        private void RemovePersistedRequest(RawRequest request)
        {
            if (Persistence == null) return;

            PersistedRequests requests = Persistence.Get(PersistedRequestKey, new PersistedRequests());
            // Removes the first entry that Equals the request. With no match the list is unchanged
            // but is still written back.
            requests.Requests.Remove(request);
            Persistence.Put(PersistedRequestKey, requests);
        }

        /// <summary>
        /// Appends each stored request that is not already queued, with no receiver. Their results
        /// reach neither a receiver nor listeners, and this path skips the login wait.
        /// </summary>
        public void QueuePersistedRequests()
        {
            if (Persistence == null) return;

            PersistedRequests requests = Persistence.Get(PersistedRequestKey, new PersistedRequests());
            foreach (RawRequest r in requests.Requests)
            {
                if (!r.Queued)
                    QueueRequest(r, null, false);
            }
        }

        /// <summary>
        /// Counts only jobs waiting in jobQueue. The job in flight and requests held for login are
        /// not included.
        /// </summary>
        public int GetRequestsOut()
        {
            return this.jobQueue.Count;
        }

        /// <summary>
        /// The delegate is the InternalRequestReceiver built in QueueRequest. It is stored untyped
        /// and called through DynamicInvoke with the body and error.
        /// </summary>
        private class WaitingForLoginRequest
        {
            public RawRequest _rawRequest;
            public Delegate _receiveDelegate;
        }
    }
}
