using System;
using TorroVel;

namespace SpitfireApi
{
    /// <summary>
    /// The platform's way of logging the player in or registering them.
    /// </summary>
    internal interface IUserMethods
    {
        event Action<SessionUser, LoginType> OnLogin;
        event Action<Exception> OnLoginFailed;
        event Action OnRegistrationRequired;
        event Action<SessionUser> OnUserUpdate;

        void LoginOrRegister();
        void AutoRegister(bool acceptedTermsOfService);
    }
}
