/*
 * Builds a customer-property update request as nested dictionaries under the update endpoint name.
 * It is shaped like the track request but has no type or timestamp, and it puts the ids under
 * "ids" rather than "customer_ids".
 */
using System.Collections.Generic;

namespace Infinario.Commands
{
    internal class UpdateCommand : Command
    {
        private Dictionary<string, object> properties;
        private string projectToken;
        private Dictionary<string, object> ids;

        public UpdateCommand(Dictionary<string, object> properties, string projectToken, Dictionary<string, object> ids)
        {
            this.properties = properties;
            this.projectToken = projectToken;
            this.ids = ids;
        }

        public object Execute()
        {
            // Null properties become an empty dictionary, so the data always carries a properties
            // key.
            var command = new Dictionary<string, object>
            {
                {"name", Constants.ENDPOINT_UPDATE},
                {"data", new Dictionary<string, object>
                    {
                        {"ids", ids},
                        {"project_id", projectToken},
                        {"properties", properties ?? new Dictionary<string, object>()}
                    }
                }
            };
            return command;
        }
    }
}
