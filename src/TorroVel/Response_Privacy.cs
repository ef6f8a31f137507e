/*
 * Holds the privacy status returned to the privacy requests. PrivacyResponse holds a data dump
 * status and a data removal status, either of which may be null, as its Has properties report.
 * Each status keeps its state as a string and maps it to DataRequestState through GetState.
 */
namespace TorroVel
{
	public class DataDumpRequestStatus : Response {

		public DataDumpRequestStatus()
		{
		}

		public long userId {
			get;
			set;
		}

        public string email {
            get;
            set;
        }

		public string state {
			get;
			set;
		}

        public string password
        {
            get;
            set;
        }

        /// <summary>
        /// False for both null and empty passwords.
        /// </summary>
        public bool HasPassword
        {
            get
            {
                return !string.IsNullOrEmpty(password);
            }
        }

		/// <summary>
		/// Matching is exact and case-sensitive: "PENDING" gives Pending, while "pending", null or
		/// any unknown text falls to None.
		/// </summary>
		public DataRequestState GetState() {
			switch (state) {
				case "NONE":
					return DataRequestState.None;
                case "PENDING":
					return DataRequestState.Pending;
                case "READY":
					return DataRequestState.Ready;
                case "EXPIRED":
					return DataRequestState.Expired;
				default:
					return DataRequestState.None;
			}
		}

        /// <summary>
        /// Shows only whether a password is present, never the password text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[DataDumpRequestStatus] userId: {0}, email: {1}, state: {2}, hasPassword: {3}", userId, email, state, HasPassword);
        }
    }

	public class DataRemovalRequestStatus : Response {

		public DataRemovalRequestStatus()
		{
		}

		public long userId {
			get;
			set;
		}

		public string state {
			get;
			set;
		}

		/// <summary>
		/// Same mapping as the data dump status, with the same None fallback.
		/// </summary>
		public DataRequestState GetState() {
			switch (state) {
			case "NONE":
				return DataRequestState.None;
			case "PENDING":
				return DataRequestState.Pending;
			case "READY":
				return DataRequestState.Ready;
            case "EXPIRED":
                return DataRequestState.Expired;
			default:
				return DataRequestState.None;
			}
		}

        public override string ToString()
        {
            return string.Format("[DataRemovalRequestStatus] userId: {0}, state: {1}", userId, state);
        }
    }

	public class PrivacyResponse : Response {
		public PrivacyResponse ()
		{
		}

		public DataDumpRequestStatus dataRequestStatus {
			get;
			set;
		}

		public DataRemovalRequestStatus dataRemovalStatus {
			get;
			set;
		}

		public bool HasDataDumpStatus {
			get { return dataRequestStatus != null; }
		}

		public bool HasDataRemovalStatus {
            get { return dataRemovalStatus != null; }
		}
	}
}
