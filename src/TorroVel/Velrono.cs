/*
 * Static serialization hub for requests and responses. SerializeRequest<T> adds every global track
 * variable and copies the route attributes into a RawRequest. SignRequest stamps a RawRequest with
 * a timestamp and hash. SerializeRequest(RawRequest, key) encrypts the JSON with a fresh salt.
 * Replies are decrypted by DeserializeResponseToString, then parsed by DeserializeResponse or
 * DeserializeErrorResponse. The typeTransition map records, per response type, a subtype
 * registered to replace it.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace TorroVel {
  class Velrono {
    /// <summary>
    /// Keyed by response type; registering the same type again replaces its subtype.
    /// </summary>
    private static Dictionary<System.Type, System.Type> typeTransition = new Dictionary<System.Type, System.Type>();

    private static SingleOrArrayConverterGlobal singleOrArrayConverterGlobal = new SingleOrArrayConverterGlobal();
    private static TypeTransitionConverter typeTransitionConverter = new TypeTransitionConverter();

    /// <summary>
    /// Off by default. When on, every response is also parsed with the global single-or-array
    /// converter.
    /// </summary>
    public static bool AutoSingleOrArrayConverter { get; set; }

    public static void AddTypeTransition<T, R>() where T : Response where R : T {
      typeTransition[typeof(T)] = typeof(R);
    }

    public static bool HasTypeTransition(System.Type type) {
      return typeTransition.ContainsKey(type);
    }

    public static System.Type TypeTransition(System.Type type) {
      if (typeTransition.ContainsKey(type)) {
        return typeTransition[type];
      } else {
        return type;
      }
    }

    static Dictionary<string, GlobalTrackVar> globalTrackVars = new Dictionary<string, GlobalTrackVar>();

    public static void AddGlobalTrackVar(GlobalTrackVar globalTrackVar) {
      // Keyed by Key, so adding a second variable with the same key replaces the first.
      globalTrackVars[globalTrackVar.Key] = globalTrackVar;
    }

    internal static SerializedRequest SerializeRequest(RawRequest rawRequest, byte[] encryptionKey) {
      SerializedRequest serializedRequest = new SerializedRequest();

      serializedRequest.URI = rawRequest.URI;
      serializedRequest.Description = rawRequest.Description;
      serializedRequest.Persisted = rawRequest.Persisted;
      serializedRequest.Body = rawRequest.Json;
      var json = Encoding.UTF8.GetBytes(rawRequest.Json);
      serializedRequest.EncryptionKey = encryptionKey;
      // A fresh 16-byte random salt per request means identical bodies encrypt differently, so the
      // salt is kept in SerializedRequest for the matching decrypt.
      var salt = Encryption.SecuredRandom(16);
      serializedRequest.EncryptionSalt = salt;
      var encrypted = Encryption.Encrypt(json, encryptionKey, salt);

      serializedRequest.EncryptedBody = encrypted;

      return serializedRequest;
    }


    internal static RawRequest SerializeRequest<T>(Request<T> request) where T : Response{
      // The variables are added to the request object before serialization, so they become part of
      // its JSON.
      foreach(var globalTrackVar in globalTrackVars.Values) {
        request.AddGlobalTrackVar(globalTrackVar);
      }

      RawRequest rawRequest = new RawRequest();

      var attribue = request.GetAttribute();
      rawRequest.URI = attribue.uri;
      rawRequest.Description = attribue.description;
      rawRequest.Persisted = attribue.persisted;
      rawRequest.RequiresLogin = attribue.requiresLogin;
      rawRequest.RequestType = request.GetType();

      var json = SerializeObjectToJson(request);
      rawRequest.Json = json;

      return rawRequest;
    }

    internal static string DeserializeResponseToString(byte[] encryptionKey, byte[] encryptionSalt, byte[] responseBody) {

      var decrypted = Encryption.Decrypt(responseBody, encryptionKey, encryptionSalt);
      return Encoding.UTF8.GetString(decrypted);
    }

    public static T DeserializeResponse<T>(string responseBody) where T : Response {

      if (AutoSingleOrArrayConverter) {
        return JsonConvert.DeserializeObject<T>(responseBody,
          new JsonConverter[] { typeTransitionConverter, singleOrArrayConverterGlobal });
      }
      else {
        return JsonConvert.DeserializeObject<T>(responseBody, typeTransitionConverter);
      }
    }

    internal static ServerError DeserializeErrorResponse(string responseBody) {
      ServerError.ServerErrorResponse serverErrorResponse = JsonConvert.DeserializeObject<ServerError.ServerErrorResponse>(responseBody);
      return new ServerError(serverErrorResponse);
    }


    internal static string SerializeObjectToJson(object serializeObject) {
      return JsonConvert.SerializeObject(serializeObject);
    }

    internal static void SignRequest(RawRequest request) {
      long timestamp = Utils.GetEpochTimestamp();

      var commandPath = request.URI.Split('/');
      // The hash input joins a fixed string, the version, the last URI segment, the session (or a
      // fixed fallback when there is none) and the timestamp; e.g. URI "api/user/login"
      // contributes "login". The lower-cased SHA-1 is stored in ticket, and the same timestamp is
      // stored as a string.
      string ticketString = "SIGNING_SECRET_PLACEHOLDER" + request.version + commandPath[commandPath.Length-1] + (request.session == null ? "rumble" : request.session) + timestamp;
      request.ticket = Encryption.sha1(ticketString).ToLower();
      request.timestamp = System.Convert.ToString(timestamp);
    }
  }
}
