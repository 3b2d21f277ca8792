// Stand-in for NaughtyAttributes: src only imports the namespace, so it holds one placeholder type.
namespace NaughtyAttributes {
    public static class NaughtyPlaceholder { }
}
