/*
 * Sends HTTP POSTs through UnityWebRequest without waiting. Request starts the transfer and
 * returns a wrapper whose properties read the live request, so callers poll Done before reading
 * Status or Body.
 */
using UnityEngine.Networking;
using System.Collections.Generic;

namespace TorroVel {
  public class UnityRequestHttpExecutor : HttpExecutor {
    public HttpResponse Request(string url, byte[] body, Dictionary<string, string> headers) {
      var downloadHandler = new DownloadHandlerBuffer();
      var uploadHandler = new UploadHandlerRaw(body);

      // Every request is a POST; the body is uploaded raw and the reply is buffered in memory.
      var request = new UnityWebRequest(url, "POST", downloadHandler, uploadHandler);
      foreach (var keyValue in headers) {
        request.SetRequestHeader(keyValue.Key, keyValue.Value);
      }

      request.Send();
      return new UnityRequestHttpResponse(request, downloadHandler);
    }

    public class UnityRequestHttpResponse : HttpResponse {
      private readonly UnityWebRequest _unityWebRequest;
      private readonly DownloadHandlerBuffer _downloadHandlerBuffer;

      public UnityRequestHttpResponse(UnityWebRequest unityWebRequest, DownloadHandlerBuffer downloadHandlerBuffer) {
        _unityWebRequest = unityWebRequest;
        _downloadHandlerBuffer = downloadHandlerBuffer;
      }

      public bool Done {
        get { return _unityWebRequest.isDone; }
      }

      public bool Error {
        // True only for network-level failures; an HTTP error status leaves it false and shows up
        // in Status.
        get { return _unityWebRequest.isNetworkError; }
      }

      public string ErrorMessage {
        get { return _unityWebRequest.error; }
      }

      public int Status {
        // responseCode is a long and is narrowed to int here.
        get { return (int)_unityWebRequest.responseCode; }
      }

      public byte[] Body {
        get { return _downloadHandlerBuffer.data; }
      }

      public string GetHeader(string name) {
        return _unityWebRequest.GetResponseHeader(name);
      }
    }
  }


}
