/*
 * A Unity singleton that builds the SDK's shared services in Awake from SpitfireConfig.Instance.
 * These are an encrypted persistence store, a QueueExecutor stamped with device and app details
 * from Utils, and the commerce, common, user and event method groups. It then finds the types in
 * Assembly-CSharp assemblies marked with SpitfireMethodAttribute, creates one instance of each
 * into a type-keyed map, and calls Initialize on each. Start begins login or registration, and
 * OnLogin passes the new user id and session to the executor, replays persisted requests, and
 * initializes Common, Commerce and every discovered method for that user. Update advances the
 * executor once per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TorroVel;
using SpitfireApi.Singleton;
using UnityEngine;

namespace SpitfireApi
{
    /// <summary>
    /// The negative order makes Unity run this script's event functions earlier than those of
    /// scripts left at the default order 0.
    /// </summary>
    [DefaultExecutionOrder(-100)]
    public class Spitfire : Singleton<Spitfire>
    {
        // Use an AES (256-bit) encryption key of 32 hex-encoded bytes as a byte array
        static readonly byte[] SharedKey = Encryption.StringToByteArray("0000000000000000000000000000000000000000000000000000000000000000");

        /// <summary>
        /// Keyed by exact concrete type and filled only by CreateMethods during Awake, so
        /// Get&lt;T&gt; finds only types discovered there.
        /// </summary>
        readonly Dictionary<Type, ISpitfireMethod> _methodMap = new Dictionary<Type, ISpitfireMethod>();

        public QueueExecutor QueueExecutor { get; private set; }
        public IPersistence Persistence { get; private set; }
        public CommerceMethods Commerce { get; private set; }
        public CommonMethods Common { get; private set; }
        public UserMethods User { get; private set; }
        public EventMethods VelronoEvents { get; private set; }
        public Utils Utils { get; private set; }

        public bool HasPlayer
        {
            get { return User.HasPlayer; }
        }

        public SessionUser Player
        {
            get { return User.Player; }
        }

        /// <summary>
        /// True only once both a nonzero user id and a session are set. OnLogin sets both, while
        /// Awake sets at most the user id from a stored player, so a returning player still reads
        /// false until login completes.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return QueueExecutor != null && QueueExecutor.UserId != 0 && QueueExecutor.Session != null; }
        }

        void Awake()
        {
            // Persistence is created first because the QueueExecutor below takes it as a
            // constructor argument, together with the same shared key.
            Persistence = PersistenceFactory.Create(string.Format("{0}/spitfire/", Application.persistentDataPath), SharedKey);

            var spitfireConfig = SpitfireConfig.Instance;
            Utils = new Utils(spitfireConfig);
            // The server URL is the config's override when valid, otherwise the fixed URL for the
            // configured environment.
            QueueExecutor = new QueueExecutor(spitfireConfig.GetServerUrl(), spitfireConfig.GetApplicationKey(), Persistence, HttpExecutorFactory.Create(), SharedKey);
            // These header values are read once here, so a later change on the device, such as a
            // new locale, is not picked up until the next Awake.
            QueueExecutor.Locale = Utils.GetLocale();
            QueueExecutor.Version = Utils.GetVersion();
            QueueExecutor.DeviceModel = Utils.GetDeviceModel();
            QueueExecutor.OSVersion = Utils.GetOperatingSystem();
            QueueExecutor.Platform = Utils.GetPlatform();
            QueueExecutor.UserAgent = Utils.GetUserAgent();
            Debug.Log(QueueExecutor.Version);

            // User must exist before the HasPlayer check below, because HasPlayer and Player both
            // read through it.
            Commerce = new CommerceMethods(Instance, new CommerceRequests(Instance), spitfireConfig.GetCurrencies());
            Common = new CommonMethods(Instance, new CommonRequests(Instance), spitfireConfig.GetAdConfig());
            User = new UserMethods(Instance, new UserRequests(Instance), spitfireConfig.GetFacebookGamePageUrl());
            VelronoEvents = new EventMethods(Instance, new EventRequests(Instance));

            // Discovery has to come before InitalizeMethods, which loops over the map this fills.
            CreateMethods();
            InitalizeMethods();

            // A stored player lets the executor carry its user id before login; the session stays
            // null until OnLogin.
            if (HasPlayer)
            {
                QueueExecutor.UserId = Player.userId;
            }

            // Subscribed in Awake, while LoginOrRegister runs in Start, so the handler is attached
            // before any login attempt begins.
            User.OnLogin += OnLogin;
        }

        void Start()
        {
            User.LoginOrRegister();
        }

        void Update()
        {
            QueueExecutor.Update();
        }

        /// <summary>
        /// The id and session are stored before QueuePersistedRequests, so the replayed requests
        /// are queued after the executor already holds the new credentials. Common and Commerce are
        /// set up before the discovered methods.
        /// </summary>
        void OnLogin(SessionUser user, LoginType loginType)
        {
            QueueExecutor.UserId = user.userId;
            QueueExecutor.Session = user.session;
            QueueExecutor.QueuePersistedRequests();

            Common.InitializeOnLogin(user, loginType);
            Commerce.InitializeOnLogin(user, loginType);

            foreach (var method in _methodMap.Values)
            {
                method.InitializeOnLogin(user, loginType);
            }
        }

        void InitalizeMethods()
        {
            foreach (var method in _methodMap.Values)
            {
                method.Initialize(Instance);
            }
        }

        /// <summary>
        /// Only assemblies whose full name contains Assembly-CSharp are scanned. If some types fail
        /// to load, the exception's Types array still lists those that loaded, with nulls for the
        /// failures, hence the null filter. Each attribute on a type writes a new instance to the
        /// same key, so with several attributes only the last instance remains.
        /// </summary>
        private void CreateMethods()
        {
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in loadedAssemblies.Where(assembly => assembly.FullName.Contains("Assembly-CSharp")))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }

                foreach (Type type in types.Where(t => t != null))
                {
                    object[] customAttributes = type.GetCustomAttributes(typeof(SpitfireMethodAttribute), false);
                    if (customAttributes.Length > 0)
                    {
                        foreach (SpitfireMethodAttribute a in customAttributes.Cast<SpitfireMethodAttribute>())
                        {
                            _methodMap[type] = Activator.CreateInstance(type) as ISpitfireMethod;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The lookup uses the exact type T. Asking for an interface, a base class or an
        /// undiscovered type throws KeyNotFoundException.
        /// </summary>
        public T Get<T>() where T : ISpitfireMethod
        {
            var type = typeof(T);

            return (T) _methodMap[type];
        }
    }
}
