/*
 * Holds the Wavefront OBJ keywords for referencing a material library and for switching the
 * current material.
 */
namespace Zentafen.IntrasisApp.Engine3D
{
    internal static class ObjFileDef
    {
        public static string MaterialLibrary => "mtllib";

        public static string UseMaterial => "usemtl";
    }
}
