namespace SpitfireApi.Singleton
{
    /// <summary>
    /// The Spitfire components' name for ZalviZo's singleton: Instance finds the component on first use.
    /// </summary>
    public class Singleton<T> : ZalviZo.Singleton<T> where T : UnityEngine.Object
    {
    }
}
