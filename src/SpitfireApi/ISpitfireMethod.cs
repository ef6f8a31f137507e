using TorroVel;

namespace SpitfireApi
{
    public interface ISpitfireMethod
    {
        /// <summary>
        /// Gets the Spitfire instance that MyGameMethods later uses for requests.
        /// </summary>
        void Initialize(Spitfire spitfire);

        // call to initialize at login
        // when the user is logged in, the session user data becomes available
        void InitializeOnLogin(SessionUser sessionUser, LoginType loginType);
    }
}
