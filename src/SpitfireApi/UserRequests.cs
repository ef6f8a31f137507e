/*
 * Wraps each user-account server call as a promise. Every method builds its request object, queues
 * it on the shared Spitfire QueueExecutor, and returns a promise at once. The executor's callback
 * later resolves it with the response, or rejects it with a new Exception carrying only the
 * error's message. Nothing is sent from here directly, so a promise settles only when the executor
 * invokes the callback. ResetPassword, UpdateUsername and RegisterPushId first overwrite the
 * caller's user deviceId with this device's id.
 */
using System;
using System.Collections.Generic;
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class UserRequests
    {
        /// <summary>
        /// Dereferenced on every call for QueueExecutor or Utils, so requests can only be made
        /// after Spitfire's Awake has created them.
        /// </summary>
        readonly Spitfire _spitfire;

        public UserRequests(Spitfire spitfire)
        {
            _spitfire = spitfire;
        }

        /// <summary>
        /// Sends a fresh user object holding only the device id, with applicationSpecific fixed to
        /// false and the terms flag passed through unchanged.
        /// </summary>
        public IPromise<SessionUser> AutoRegister(string deviceId, bool acceptedTermsOfService)
        {
            var userPromise = new Promise<SessionUser>();

            var user = new SessionUser {deviceId = deviceId};
            var autoRegisterRequest = new RequestAutoRegister()
            {
                applicationSpecific = false,
                user = user,
                acceptedTerms = acceptedTermsOfService
            };
            // On failure the original error object is reduced to its message, so promise handlers
            // cannot inspect its type or other fields.
            _spitfire.QueueExecutor.QueueRequest(autoRegisterRequest, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Unlike Login, this builds a new user object from the device id alone, so no other user
        /// fields are sent.
        /// </summary>
        public IPromise<SessionUser> DeviceLogin(string deviceId, string advertisingId)
        {
            var userPromise = new Promise<SessionUser>();

            var user = new SessionUser {deviceId = deviceId};
            var requestDeviceLogin = new RequestDeviceLogin {user = user, advertisingId = advertisingId};
            _spitfire.QueueExecutor.QueueRequest(requestDeviceLogin, (fetchedDeviceUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(fetchedDeviceUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// The caller's user object is sent as given. The error check is written in the reverse
        /// order from the sibling methods, but the outcome is the same.
        /// </summary>
        public IPromise<SessionUser> Login(SessionUser user, string advertisingId)
        {
            var userPromise = new Promise<SessionUser>();

            var loginRequest = new RequestLogin {user = user, advertisingId = advertisingId};

            _spitfire.QueueExecutor.QueueRequest(loginRequest, (retrievedUser, error) =>
            {
                if (error != null)
                {
                    userPromise.Reject(new Exception(error.Message));
                }
                else
                {
                    userPromise.Resolve(retrievedUser);
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Same shape as Login, using the Facebook login request with the caller's user and
        /// advertising id.
        /// </summary>
        public IPromise<SessionUser> LoginFacebook(SessionUser user, string advertisingId)
        {
            var userPromise = new Promise<SessionUser>();

            var requestFacebookLogin = new RequestFacebookLogin {user = user, advertisingId = advertisingId};
            _spitfire.QueueExecutor.QueueRequest(requestFacebookLogin, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Sends the caller's user unchanged, along with the advertising id and the terms flag.
        /// </summary>
        public IPromise<SessionUser> Register(SessionUser user, string advertisingId, bool acceptedTermsOfService)
        {
            var userPromise = new Promise<SessionUser>();

            var registerRequest = new RequestRegister {user = user, advertisingId = advertisingId, acceptedTerms = acceptedTermsOfService};

            _spitfire.QueueExecutor.QueueRequest(registerRequest, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Unlike the next three methods, this leaves the user's deviceId as the caller set it.
        /// </summary>
        public IPromise<SessionUser> UpdateUser(SessionUser user)
        {
            var userPromise = new Promise<SessionUser>();

            var updateUserRequest = new RequestUpdateUser {user = user};
            _spitfire.QueueExecutor.QueueRequest(updateUserRequest, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Setting deviceId changes the caller's own object, which keeps this device's id after the
        /// call whether or not the request succeeds.
        /// </summary>
        public IPromise<SessionUser> ResetPassword(SessionUser user)
        {
            var userPromise = new Promise<SessionUser>();

            user.deviceId = _spitfire.Utils.GetDeviceId();
            var resetPasswordRequest = new RequestResetPassword {user = user};
            _spitfire.QueueExecutor.QueueRequest(resetPasswordRequest, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Same device-id overwrite as ResetPassword, then the username update request is queued.
        /// </summary>
        public IPromise<SessionUser> UpdateUsername(SessionUser user)
        {
            var userPromise = new Promise<SessionUser>();

            user.deviceId = _spitfire.Utils.GetDeviceId();
            var updateUsernameRequest = new RequestUpdateUsername {user = user};
            _spitfire.QueueExecutor.QueueRequest(updateUsernameRequest, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Same device-id overwrite as ResetPassword, then the push-id registration request is
        /// queued.
        /// </summary>
        public IPromise<SessionUser> RegisterPushId(SessionUser user)
        {
            var userPromise = new Promise<SessionUser>();

            user.deviceId = _spitfire.Utils.GetDeviceId();
            var registerPushIdRequest = new RequestRegisterPushId {user = user};
            _spitfire.QueueExecutor.QueueRequest(registerPushIdRequest, (sessionUser, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(sessionUser);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Resolves to a UserList rather than a SessionUser; the id list is sent exactly as passed.
        /// </summary>
        public IPromise<UserList> ReadUsers(List<string> userIds)
        {
            var userPromise = new Promise<UserList>();

            var readUsersRequest = new RequestReadUsers {userIds = userIds};
            _spitfire.QueueExecutor.QueueRequest(readUsersRequest, (userList, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(userList);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }

        /// <summary>
        /// Like ReadUsers, but keyed by Facebook ids and sent as a separate request type.
        /// </summary>
        public IPromise<UserList> ReadUsersByFacebookIds(List<string> facebookIds)
        {
            var userPromise = new Promise<UserList>();

            var facebookUsersById = new RequestFacebookUsersById {facebookIds = facebookIds};
            _spitfire.QueueExecutor.QueueRequest(facebookUsersById, (userList, error) =>
            {
                if (error == null)
                {
                    userPromise.Resolve(userList);
                }
                else
                {
                    userPromise.Reject(new Exception(error.Message));
                }
            });

            return userPromise;
        }
    }
}
