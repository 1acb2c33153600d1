using System;
using UniformResourceName;

namespace ProjectBuilding.Messages
{
    /// <summary>
    /// A Program Organization Unit component which we would like to build
    /// </summary>
    public sealed class POUComponent
    {
      public Guid UniqueId { get; }
      public string TargetComponentId { get; }
      public Urn PluginUrn { get; }

      /// <summary>
      /// The id argument becomes TargetComponentId. Unlike BuildableProjectComponent there is no
      /// connector or parent.
      /// </summary>
      public POUComponent(Guid uniqueId, string id, Urn pluginUrn)
      {
        UniqueId = uniqueId;
        TargetComponentId = id;
        PluginUrn = pluginUrn;
      }
    }
}
