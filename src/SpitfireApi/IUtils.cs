namespace SpitfireApi
{
    /// <summary>
    /// Device details that each platform reads its own way.
    /// </summary>
    public interface IUtils
    {
        string GetDeviceId();
        string GetLocale();
        string GetAdvertisingId();
        string GetPlatform();
    }
}
