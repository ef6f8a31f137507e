/*
 * Combines a privacy response with an optional error into one read-only result whose status
 * getters read straight from the response.
 */
using System;
using TorroVel;

namespace JalveLix
{
    public class PrivacyResponseModel
    {
        private readonly String _errorMessage;
        private readonly PrivacyResponse _privacyResponse;
        
        public PrivacyResponseModel(PrivacyResponse privacyResponse, Error error)
        {
            _privacyResponse = privacyResponse;

            // With no error the message stays null, which Success reads as success.
            if (error != null)
            {
                _errorMessage = error.Message;
            }
        }

        public Boolean Success
        {
            // Success depends only on the message, so an error whose message is empty also reports
            // true.
            get { return String.IsNullOrEmpty(_errorMessage); }
        }
        
        public Boolean HasDataRemovalStatus
        {
            get { return _privacyResponse.HasDataRemovalStatus; }
        }
        
        public DataRemovalRequestStatus DataRemovalStatus
        {
            get { return _privacyResponse.dataRemovalStatus; }
        }

        public Boolean HasDataDumpStatus
        {
            get { return _privacyResponse.HasDataDumpStatus; }
        }

        public DataDumpRequestStatus DataDumpStatus
        {
            get { return _privacyResponse.dataRequestStatus; }
        }
        
        public String ErrorMessage
        {
            get { return _errorMessage; }
        }        
    }
}
