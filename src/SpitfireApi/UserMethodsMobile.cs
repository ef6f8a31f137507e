/*
 * Runs the device-based login flow behind UserMethods: a device login with the device and
 * advertising ids, then a player login, with automatic registration available as a separate entry
 * point. User changes are reported through OnUserUpdate, which UserMethods persists, so each step
 * that updates the user saves it. A failed device login marks registration as required; if no
 * handler is attached yet, the signal is held and delivered to the first handler that subscribes.
 * A login rejected for an unknown username or wrong password resets the payer data and starts
 * device login again.
 */
using System;
using TorroVel;
using UnityEngine;

namespace SpitfireApi
{
    internal class UserMethodsMobile : IUserMethods
    {
        private readonly Spitfire _spitfire;
        private readonly UserRequests _userRequests;

        /// <summary>
        /// Set when registration is needed but may not yet have been delivered; cleared once a
        /// handler has received it.
        /// </summary>
        private bool _registrationRequired;

        public event Action<SessionUser, LoginType> OnLogin;
        public event Action<Exception> OnLoginFailed;
        public event Action<SessionUser> OnUserUpdate;

        private event Action OnRegistrationRequiredEvent;
        public event Action OnRegistrationRequired
        {
            add
            {
                OnRegistrationRequiredEvent += value;
                // A handler attached after the failure still learns that registration is required,
                // straight away on subscribing.
                if (_registrationRequired) TryRaiseOnRegistrationRequired();
            }
            remove
            {
                OnRegistrationRequiredEvent -= value;
            }
        }

        public UserMethodsMobile(Spitfire spitfire, UserRequests userRequests)
        {
            _spitfire = spitfire;
            _userRequests = userRequests;
        }

        public void LoginOrRegister()
        {
            DeviceLogin();
        }

        private void DeviceLogin()
        {
            Utils.Log(UserMethods.Tag, "Device login");

            var deviceId = _spitfire.Utils.GetDeviceId();
            var advertisingId = _spitfire.Utils.GetAdvertisingId();

            // The device user is reported as updated before anything else, so it is persisted
            // before Login runs.
            _userRequests.DeviceLogin(deviceId, advertisingId)
                .Then(deviceUser => { TriggerUserUpdate(deviceUser); })
                .Then(deviceUser => Utils.Log(UserMethods.Tag, "Saving device player"))
                .Catch(loginError =>
                {
                    // The flag is set first so the signal is not lost when no handler is attached
                    // yet.
                    _registrationRequired = true;
                    TryRaiseOnRegistrationRequired();
                })
                .Done(deviceUser => Login());

        }

        private void Login()
        {
            Utils.Log(UserMethods.Tag, "Login");

            var advertisingId = _spitfire.Utils.GetAdvertisingId();
            
            _userRequests.Login(_spitfire.Player, advertisingId)
                .Catch(error =>
                {
                    Utils.LogError(UserMethods.Tag, error);
                    TriggerOnLoginFailed(error);
                    // The error message is wrapped in an Error only to test it against the two
                    // server error codes.
                    if (TorroVel.Utils.IsServerError(new Error(error.Message), ServerError.UNKOWN_USERNAME) || TorroVel.Utils.IsServerError(new Error(error.Message), ServerError.WRONG_PASSWORD))
                    {
                        // Re-register if the username provided to login was invalid
                        UpdateUserData(new SessionUser());
                        DeviceLogin();
                    }
                })
                .Then(loggedInUser =>
                {
                    // Only the payer field is taken from the server's reply; the rest of the
                    // stored player stays as it was.
                    UpdateUserData(loggedInUser);
                })
                .Done(loggedInUser =>
                {
                    TriggerOnLogin(loggedInUser, LoginType.Velrono);
                });
        }

        private void UpdateUserData(SessionUser user)
        {
            // Copies payer onto the player held by _spitfire and reports that player as updated,
            // which persists it through UserMethods.
            var player = _spitfire.Player;
            player.payer = user.payer;
            TriggerUserUpdate(player);
        }

        public void AutoRegister(bool acceptedTermsOfService)
        {
            Utils.Log(UserMethods.Tag, "Auto Register");

            var deviceId = _spitfire.Utils.GetDeviceId();
            
            // On success the new user is reported as updated, and so persisted, before Login runs;
            // on failure the error is logged and OnLoginFailed raised.
            _userRequests.AutoRegister(deviceId, acceptedTermsOfService)
                .Then(newUser => Utils.Log(UserMethods.Tag, "Saving auto register player"))
                .Then(newUser => TriggerUserUpdate(newUser))
                .Catch(registrationError =>
                {
                    Utils.LogError(UserMethods.Tag, registrationError);
                    TriggerOnLoginFailed(registrationError);
                })
                .Done(newUser => Login());
        }

        private void TriggerOnLogin(SessionUser user, LoginType loginType)
        {
            if (OnLogin != null) OnLogin(user, loginType);
        }

        private void TriggerOnLoginFailed(Exception exception)
        {
            if (OnLoginFailed != null) OnLoginFailed(exception);
        }

        private void TriggerUserUpdate(SessionUser user)
        {
            if (OnUserUpdate != null) OnUserUpdate(user);
        }

        private void TryRaiseOnRegistrationRequired()
        {
            if (OnRegistrationRequiredEvent != null)
            {
                OnRegistrationRequiredEvent();
                // The flag is cleared only after handlers ran; with no handler attached it stays
                // set for the next subscriber.
                _registrationRequired = false;
            }
        }
    }
}
