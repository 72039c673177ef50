namespace Zentafen.Common
{
    /// <summary>
    /// What a class is grouped by in the database view (ClassGrouping): the old project model
    /// (027) groups by Classification; the project groups by the user group levels or the parent
    /// class, where the secondary group is the level 1 group.
    /// </summary>
    public enum GroupAttributeType
    {
        Classification,
        UserGroupLevel1,
        UserGroupLevel2,
        ParentClass
    }
}
