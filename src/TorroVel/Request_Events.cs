/*
 * Two event-reporting requests, both typed to the plain Response and marked persisted: one names a
 * single custom event, the other sends a header with a list of event strings.
 */
using System.Collections.Generic;

namespace TorroVel
{
    [API("game/common/registerCustomEvent", description = "Registers an custom event with the specified eventName, should be used with tracks.", persisted = true)]
    public class RequestRegisterCustomEvent : Request<Response>
	{
		public RequestRegisterCustomEvent ()
		{
		}

		public string eventName {
			get; set;
		}
    }

	[API("game/common/events", description = "Register gui events. [GuiStartup, GuiShown, GuiInteraction, GuiLeft, GuiError]", persisted = true)]
    public class RequestRegisterEvents : Request<Response>
    {
        public RequestRegisterEvents()
        {
        }

        public string header
        {
            get;set;
        }

        /// <summary>
        /// The constructor leaves this list null.
        /// </summary>
        public List<string> events
        {
            get; set;
        }
    }
}
