// Stand-in for the NorleTro environment's UniformResourceName library (no registry serves it).
namespace UniformResourceName;

public sealed class Urn(string value)
{
    private readonly string _value = value?.StartsWith("urn:") == true
        ? value
        : throw new ArgumentException($"'{value}' is not a URN.", nameof(value));

    public override string ToString() => _value;
}
