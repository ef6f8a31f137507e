/*
 * Response models that Json.NET maps to and from JSON: settings, users, user lists, uploads, user
 * state and account tokens. Several list properties use single-or-array converters. Two types hold
 * a nested JSON string that is deserialized on demand into a type the caller chooses, with a new
 * default instance when the string is null. User is a CachedResponse keyed by userId, and
 * SessionUser inherits that key along with its extra session fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using TorroVel;

namespace TorroVel {
/// <summary>
/// SettingProperty, BannerCampaign and their converters are nested inside this class, so outside
/// code names them as Settings.SettingProperty and so on.
/// </summary>
public class Settings:Response {
  [JsonConverter(typeof(SettingPropertySingleOrArrayConverter))]
  public List<SettingProperty> properties { get; set; }
  public Int64 timestamp { get; set; }
  public Double mainRefreshTime { get; set; }
  public Double chatRefreshTime { get; set; }
  public String adConfig { get; set; }
  [JsonConverter(typeof(BannerCampaignSingleOrArrayConverter))]
  public List<BannerCampaign> bannerCampaigns { get; set; }

  public SettingProperty GetProperty(String key) {

    // Returns the first entry with exactly that key, or null when none matches. properties must
    // not be null, because FirstOrDefault throws ArgumentNullException on a null source.
    return properties.FirstOrDefault(
      (setting) => setting.key == key
    );
  }


  public class SettingProperty {



  
    
      public String key { get; set; }
  
    
      public String value { get; set; }
  

  public Boolean ToBool() {
    // Convert.ToBoolean accepts "true" or "false" in any letter case and returns false for null;
    // any other text throws FormatException.
    return Convert.ToBoolean(value);
  }
}

  public class BannerCampaign {

    
      public String foreignKey { get; set; }
  
    
      public String name { get; set; }
  
    
      public Int32 frequency { get; set; }
  
    
      public String config { get; set; }
  
}


  public class SettingPropertySingleOrArrayConverter : SingleOrArrayConverter<SettingProperty> {
  }

  public class BannerCampaignSingleOrArrayConverter : SingleOrArrayConverter<BannerCampaign> {
  }

}


public class ShareTheLoveResponse:Response {



  
    
      public String link { get; set; }
  
}


public class InstallCountResponse:Response {



  
    
      public Int64 installCount { get; set; }
  
}


public class User:CachedResponse {



  
    
      public Int64 userId { get; set; }
  
    
      public String username { get; set; }
  

     
    public String usernameStripped {
      get {
        // Removes every CRLF, CR and LF; e.g. "Ann\r\nLee" becomes "AnnLee". A null username stays
        // null.
        return (username != null) ? Regex.Replace(username, @"\r\n?|\n", string.Empty) : username;
      }
    }
  
    
      public String userNameForTag { get; set; }
  
    
      public String userNameDigitTag { get; set; }
  
    
      public Int32 avatarId { get; set; }
  
    
      public String facebookId { get; set; }
  
    
      public Boolean useFacebookImage { get; set; }
  
    
      public String publicClientReadState { get; set; }
  

  public T GetPublicClientReadState<T>() {
    // Activator needs a parameterless constructor on T; a missing value yields a fresh default
    // instance rather than null.
    if (this.publicClientReadState == null) return Activator.CreateInstance<T>();
    return JsonConvert.DeserializeObject<T>(publicClientReadState); 
  }

  

  

  public String GetTag() {
    if (userNameDigitTag == null) {
      // A null tag yields "#0000". Otherwise the digits are prefixed as stored, e.g. "42" gives
      // "#42" with no zero padding, and an empty tag gives "#".
      return "#0000";
    } else {
      return "#"+userNameDigitTag;
    }
  }


    
      public Int32 avatarId2 { get; set; }
  
    
      public String applicationAvatarUrl { get; set; }
  

    /// <summary>
    /// Excluded from JSON; returns userId boxed as a long, and SessionUser inherits it unchanged.
    /// </summary>
    [JsonIgnore]
    public override Object CacheIdentifier {
      get { 
        return userId;
      }
    }
}


public class SessionUser:User {



  
    
      public String password { get; set; }
  
    
      public String email { get; set; }
  
    
      public String session { get; set; }
  
    
      public String deviceId { get; set; }
  
    
      public String facebookAccessToken { get; set; }
  
    
      public String facebookTokenForBusiness { get; set; }
  
    
      public String facebookName { get; set; }
  
    
      public String sex { get; set; }
  
    
      public String locale { get; set; }
  
    
      public String deviceToken { get; set; }
  
    
      public String firebaseToken { get; set; }
  
    
      [JsonConverter(typeof(StringSingleOrArrayConverter))]
      public List<String> velronoTags { get; set; }
  
    
      public Boolean payer { get; set; }
  
    
      [JsonConverter(typeof(SingleOrArrayConverter<FacebookIdsForBusiness>))]
      public List<FacebookIdsForBusiness> facebookIdsForBusiness { get; set; }
  
    
      [JsonConverter(typeof(SingleOrArrayConverter<Int32>))]
      public List<Int32> applications { get; set; }
  
    
      [JsonConverter(typeof(SingleOrArrayConverter<ABTest>))]
      public List<ABTest> abTests { get; set; }
  
    
      [JsonConverter(typeof(SingleOrArrayConverter<Item>))]
      public List<Item> inventory { get; set; }
  
}

  public class FacebookIdsForBusiness {
    /// <summary>
    /// These are public fields rather than properties, and Json.NET binds them by default just the
    /// same.
    /// </summary>
    public String appId;
    public String appScopedUserId;
  }


public class ABTest {



  
    
      public String data { get; set; }
  
    
      public String group { get; set; }
  
    
      public String name { get; set; }
  
}


public class Item {



  
    
      public String name { get; set; }
  
    
      public Int32 count { get; set; }
  
}


public class UserList:Response {



  
    
      [JsonConverter(typeof(UserSingleOrArrayConverter))]
      public List<User> user { get; set; }
  
}

  public class UserSingleOrArrayConverter : SingleOrArrayConverter<User> {
  }


public class UserImageUpload:Response {



  
    
      public String uploadId { get; set; }
  
    
      public String url { get; set; }
  
    
      public List<KeyValue> postParameters { get; set; }
  
}


public class UserStateResponse:Response {



  
    
      public String userStateData { get; set; }
  

  public T GetUserState<T>() {
    // Same fallback as User.GetPublicClientReadState: null data gives a new T from its
    // parameterless constructor.
    return userStateData != null
      ? JsonConvert.DeserializeObject<T>(userStateData)
      : Activator.CreateInstance<T>();
  }
  
}


public class AccountTokenResponse:Response {



  
    
      public String token { get; set; }
  
    
      public Int64 expiration { get; set; }
  
}
}
