/*
 * Describes one project task by its identifier, plugin URN and linked program names.
 */
using System;
using System.Collections.Immutable;
using UniformResourceName;

namespace ProjectBuilding.Messages
{
    /// <summary>
    /// Represents a specific task within a project.
    /// </summary>
    public sealed class TaskComponent
    {
        public Guid UniqueId { get; }
        public string TargetComponentId { get; }
        public Urn PluginUrn { get; }
        /// <summary>
        /// Unlike the other properties, this list can be replaced after construction; the
        /// constructor stores whatever list is passed, null included.
        /// </summary>
        public IImmutableList<string> LinkedPrograms { get; set; }

        public TaskComponent(Guid uniqueId, string id, Urn pluginUrn, IImmutableList<string> linkedPrograms)
        {
            UniqueId = uniqueId;
            TargetComponentId = id;
            PluginUrn = pluginUrn;
            LinkedPrograms = linkedPrograms;
        }
    }
}
