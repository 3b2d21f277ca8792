// Stand-in for Vectrosity: src only imports the namespace, so it holds one placeholder type.
namespace Vectrosity {
    public static class VectrosityPlaceholder { }
}
