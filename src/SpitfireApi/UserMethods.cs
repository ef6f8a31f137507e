/*
 * Exposes the player's session and login flow, delegating login and registration to a
 * UserMethodsMobile instance. Its login events are forwarded straight to that instance, so
 * handlers attach there. Whenever the instance reports an updated user, the user is stored under
 * "player", and Player reads it back from persistence on every access. RegisterPushId sends new
 * push tokens and stores them only after the server accepts them.
 */
using System;
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class UserMethods
    {
        public const string Tag = "UserMethods";

        private readonly Spitfire _spitfire;
        private readonly UserRequests _userRequests;
        private readonly IUserMethods _implementation;

        private const string PersistencePlayer = "player";

        /// <summary>
        /// Adding or removing a handler here attaches it to or detaches it from the
        /// UserMethodsMobile instance.
        /// </summary>
        public event Action<SessionUser, LoginType> OnLogin
        {
            add { _implementation.OnLogin += value; }
            remove { _implementation.OnLogin -= value; }
        }

        public event Action<Exception> OnLoginFailed
        {
            add { _implementation.OnLoginFailed += value; }
            remove { _implementation.OnLoginFailed -= value; }
        }

        public event Action OnRegistrationRequired
        {
            add { _implementation.OnRegistrationRequired += value; }
            remove { _implementation.OnRegistrationRequired -= value; }
        }

        public UserMethods(Spitfire spitfire, UserRequests userRequests, string facebookGamePageUrl)
        {
            _spitfire = spitfire;
            _userRequests = userRequests;
            _implementation = new UserMethodsMobile(spitfire, userRequests);
            
            // Every user update from the login flow passes through here and is persisted as
            // Player.
            _implementation.OnUserUpdate += OnUserUpdate;
        }

        private void OnUserUpdate(SessionUser user)
        {
            Player = user;
        }

        public SessionUser Player
        {
            get
            {
                // A new empty SessionUser is passed as the fallback when no player is stored, so a
                // missing player shows up as userId 0.
                return _spitfire.Persistence.Get(PersistencePlayer, new SessionUser());
            }
            private set
            {
                _spitfire.Persistence.Put(PersistencePlayer, value);
            }
        }

        public bool HasPlayer
        {
            get
            {
                // Each use of Player reads persistence again, so this check makes two reads;
                // userId 0 counts as no player.
                return (Player != null && Player.userId != 0);
            }
        }

        public void LoginOrRegister()
        {
            _implementation.LoginOrRegister();
        }

        public void AutoRegister(bool acceptedTermsOfService = false)
        {
            _implementation.AutoRegister(acceptedTermsOfService);
        }

        public IPromise<SessionUser> RegisterPushId(string deviceToken, string firebaseToken)
        {
            var user = Player;
            user.deviceToken = deviceToken;
            user.firebaseToken = firebaseToken;

            // The tokens are set on the user read above, but are written back to persistence only
            // after the request succeeds; if it fails, the stored player keeps its old tokens.
            return _userRequests.RegisterPushId(user).Then(response =>
            {
                Player = user;
                return user;
            });
        }

        public IPromise<SessionUser> RegisterPushId(string firebaseToken)
        {
            // The Firebase token is sent as both device token and Firebase token.
            return RegisterPushId(firebaseToken, firebaseToken);
        }
    }
}
