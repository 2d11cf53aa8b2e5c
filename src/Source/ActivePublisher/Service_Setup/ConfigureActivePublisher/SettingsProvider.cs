/*
 * Contract for an object exposing the settings collection ActivePublisherConfigFile edits.
 */
using System.Collections.Specialized;

namespace Telrivio.ActivePublisher
{     
    public interface SettingsProvider
    {
        NameValueCollection Settings { get; set; }
    }
}
