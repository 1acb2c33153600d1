using System;

using UniformResourceName;

namespace ProjectBuilding.Messages
{
    /// <summary>
    /// Represents a component which can be included inside the generated project.
    /// </summary>
    public class ProjectComponent
    {
        public Guid UniqueId { get; }
        public Urn PluginUrn { get; } 

        /// <summary>
        /// Only identity and plugin are carried, with no target component id like the other
        /// component types.
        /// </summary>
        public ProjectComponent(Guid uniqueId, Urn pluginUrn)
        {
            UniqueId = uniqueId;
            PluginUrn = pluginUrn;
        }
    }
}
