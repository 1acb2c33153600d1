// Stand-in for the NorleTro IEC 61131-3 code generator (SourceGenerator library, no registry serves it):
// it turns components into a C# class library project, one class per component, for the current target.
using SourceGenerator.Domain.Logger;
using UniformResourceName;

namespace SourceGenerator.Domain.Logger
{
    public class LogMessage(string text)
    {
        public string Text { get; } = text;

        public override string ToString() => Text;
    }

    public interface ISourceGenLogger
    {
        void Log(string text);
    }
}

namespace SourceGenerator
{
    public interface ISourceGeneratorLibrary
    {
        void ChangeTarget(string targetUId);
        IReadOnlyDictionary<string, string> Generate(IEnumerable<(Guid UniqueId, Urn PluginUrn)> components);
    }

    public class SourceGeneratorLibrary(ISourceGenLogger logger) : ISourceGeneratorLibrary
    {
        private string _targetUId;

        public void ChangeTarget(string targetUId) => _targetUId = targetUId;

        public IReadOnlyDictionary<string, string> Generate(IEnumerable<(Guid UniqueId, Urn PluginUrn)> components)
        {
            var target = Literal(_targetUId ?? throw new InvalidOperationException("No code generation target is set."));
            var files = components.ToDictionary(
                component => $"Component_{component.UniqueId:N}.cs",
                component => $"public static class Component_{component.UniqueId:N} {{ public const string Target = {target}; "
                    + $"public const string PluginUrn = {Literal(component.PluginUrn)}; }}");
            files["Project.csproj"] = "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup>"
                + "<TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>";
            logger.Log($"Generated {string.Join(", ", files.Keys)} for target {_targetUId}.");
            return files;
        }

        private static string Literal(object value) => $"@\"{value.ToString().Replace("\"", "\"\"")}\"";
    }
}
