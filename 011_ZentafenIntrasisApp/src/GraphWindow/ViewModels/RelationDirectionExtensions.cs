/*
 * Gives the direction seen from the other end of a relation: Parent and Child swap, and Equal or
 * any other value yields Equal.
 */
namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public static class RelationDirectionExtensions
    {
        public static RelationDirection Inverse(this RelationDirection relationDirection)
        {
            switch (relationDirection)
            {
                case RelationDirection.Parent:
                    return RelationDirection.Child;
                case RelationDirection.Child:
                    return RelationDirection.Parent;
                default:
                    return RelationDirection.Equal;
            }
        }
    }
}
