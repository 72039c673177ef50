namespace Zentafen.Db.Common.DAO
{
    public enum DataSessionType
    {
        /// <summary>
        /// Explicit values may be persisted; append new kinds rather than renumbering.
        /// </summary>
        CreateDBSession = 0,
        DocumentImport = 1,
        ObjectImport = 2,
        SurveyImport = 3,
        RasterImport = 4,
        UISession = 5,
        ExternalIntegration = 6,
        // Other names callers use for sessions of the user interface.
        Update = UISession, CreateObject = UISession
    }

    public enum RelationDirection
    {
        /// <summary>
        /// Any is 0, the default, meaning either direction matches.
        /// </summary>
        Any = 0,
        ParentChild = 1,
        ChildParent = 2,
        // Other names callers use for the directions above.
        NoDirection = Any,
        ParentToChild = ParentChild, Down = ParentChild, IsParent = ParentChild,
        ChildToParent = ChildParent, Up = ChildParent, IsChild = ChildParent,
        // The side whose text names the selection: Parent goes with ParentText, Child with ChildText.
        Parent = ParentChild, parentType = ParentChild,
        Child = ChildParent, childType = ChildParent,
    }
}
