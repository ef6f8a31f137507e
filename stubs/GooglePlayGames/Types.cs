// Stand-in for the Google Play Games plugin and its Java bindings: type names only. Nothing in the project calls them.
namespace GooglePlayGames {
    public class PlatformConfiguration { }
    public class TokenClient { }
}
namespace GooglePlayGames.Native.PInvoke {
    /// <summary>Marks the namespace that IClientImpl imports; the plugin's native calls are not here.</summary>
    public static class NativeStandIn { }
}
namespace GooglePlayGames.BasicApi {
    public class PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
}
namespace GooglePlayGames.BasicApi.Events {
    public enum ResponseStatus { Success = 1 }
    public interface IEvent { }
}
namespace GooglePlayGames.BasicApi.Multiplayer {
    public class Invitation { }
    public class TurnBasedMatch { }
}
namespace GooglePlayGames.BasicApi.Nearby {
    public struct EndpointDetails { }
}
namespace GooglePlayGames.BasicApi.SavedGame {
    public interface IConflictResolver { }
    public interface ISavedGameMetadata { }
}
namespace Com.Google.Android.Gms.Common.Api {
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<T> { }
}
namespace Com.Google.Android.Gms.Games.Stats {
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
