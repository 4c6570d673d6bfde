/*
 * Turns tracking calls into URLs and hands them to the sender's queue. Init must succeed with a
 * non-empty host name before Track does anything. On each Track call, every registered parameter
 * provider adds its entries to the data, in the order the providers were added. The URL is then
 * built from the call name and that data.
 */
using System.Collections.Generic;
using Alsanor.Tracking.Parameters;
using Alsanor.Tracking.Tools;

namespace Alsanor.Tracking
{
    public class TrackingCore
    {
        private Sender _sender;
        protected UrlBuilder _urlBuilder;

        protected List<IParameterProvider> _parameterProviders = new List<IParameterProvider>();

        public TrackingCore(Sender sender)
        {
            _sender = sender;
        }

        /// <summary>
        /// A null or empty host only logs an error and keeps any UrlBuilder made by an earlier
        /// Init.
        /// </summary>
        public virtual void Init(string hostName)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                Log.Error("TRACKING_CORE : HOSTNAME WAS NOT PROVIDED");
                return;
            }
            _urlBuilder = new UrlBuilder(hostName);
        }

        public virtual void Track(string callName, Dictionary<string, object> data)
        {
            if (_urlBuilder == null)
            {
                Log.Error("TRACKING : TRIED TO CALL TRACK WITHOUT INITIALIZATION");
                return;
            }

            // Providers write into the caller's dictionary, so a dictionary passed in comes back
            // with their keys added.
            if (data == null)
            {
                data = new Dictionary<string, object>();
            }

            AddParameters(data);

            string url = _urlBuilder.BuildUrl(callName, data);

            Log.Debug("TRACKING CORE : TRACK URL = " + url);

            _sender.Queue(url);
        }

        public virtual void AddParameterProvider(IParameterProvider provider)
        {
            _parameterProviders.Add(provider);
        }

        /// <summary>
        /// Removes the first matching provider; a provider that is not in the list only causes an
        /// error to be logged.
        /// </summary>
        public virtual void RemoveParameterProvider(IParameterProvider provider)
        {
            if (_parameterProviders.Contains(provider))
            {
                _parameterProviders.Remove(provider);
            }
            else
            {
                Log.Error("TRACKING : FAILED TO REMOVE PARAMETER PROVIDER -> NOT FOUND");
            }
        }

        private void AddParameters(Dictionary<string, object> data)
        {
            // The count is read once, so providers added during this loop are not called for this
            // Track.
            int count = _parameterProviders.Count;
            for (int i = 0; i < count; i++)
            {
                IParameterProvider provider = _parameterProviders[i];
                provider.AddParameters(data);
            }
        }
    }
}
