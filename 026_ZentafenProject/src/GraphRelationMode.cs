/*
 * Chooses whether graph relations are drawn per object or per class.
 */
namespace Zentafen.Project
{
    public enum GraphRelationMode
    {
        Object,
        Class
    }
}
