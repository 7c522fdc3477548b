/*
 * Wraps a JObject payload. The parameterless constructor supplies an empty object, while the other
 * constructor stores whatever it gets, null included.
 */
using Newtonsoft.Json.Linq;

namespace TalvaZo.Plugin.EventArgs
{
    internal class ImportExportEventArgs
    {
        public ImportExportEventArgs()
        {
            this.Json = new JObject();
        }

        public ImportExportEventArgs(JObject json)
        {
            this.Json = json;
        }

        public JObject Json { get; }
    }
}
