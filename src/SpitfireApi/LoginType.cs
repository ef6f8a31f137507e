namespace SpitfireApi
{
    /// <summary>
    /// How the player logged in.
    /// </summary>
    public enum LoginType
    {
        Velrono
    }
}
