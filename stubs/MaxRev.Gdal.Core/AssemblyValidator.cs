// Stand-in for MaxRev.Gdal.Core: AssemblyValidator, named only for its assembly's version.
namespace MaxRev.Gdal.Core
{
    public static class AssemblyValidator
    {
    }
}
