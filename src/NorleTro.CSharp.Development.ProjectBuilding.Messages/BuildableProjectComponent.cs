/*
 * Holds the identity of one separately buildable project component as read-only values, set once
 * in the constructor, including an optional link to a parent component.
 */
using System;
using UniformResourceName;

namespace ProjectBuilding.Messages
{
    /// <summary>
    /// Represents a project component which can be built individually (e.g. a library)
    /// </summary>
    public class BuildableProjectComponent
    {
        public Guid UniqueId { get; }
        public string TargetComponentId { get; }
        public string ConnectorId { get; }
        public Urn PluginUrn { get; }
        /// <summary>
        /// Null means no parent component is given.
        /// </summary>
        public Guid? ParentComponentUId { get; }

        /// <summary>
        /// The id parameter is stored as TargetComponentId.
        /// </summary>
        public BuildableProjectComponent(Guid uniqueId, string id, string connectorId, Urn pluginUrn, Guid? parentComponentUId)
        {
            UniqueId = uniqueId;
            TargetComponentId = id;
            ConnectorId = connectorId;
            PluginUrn = pluginUrn;
            ParentComponentUId = parentComponentUId;
        }
    }
}
