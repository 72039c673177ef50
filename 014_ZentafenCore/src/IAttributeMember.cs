namespace Zentafen.Db.Common;

/// <summary>
/// A member controlls the Attribute - AttributeDef relation. This control how an attribute 
/// looks will look and behaves as well as several perfomance issues. This class is cached internal in Intrasis.
/// </summary>
public interface IAttributeMember
{
    /// <summary>
    /// The primary key for this AttributeMember.
    /// </summary>
    int AttributeMemberId { get; }

    /// <summary>
    /// The primary key for the ObjectDef the AttributeMember is connected to.
    /// </summary>
    int ObjectDefId { get; }

    /// <summary>
    /// THe primary key for the AttributeDef the attributeMember is connected to.
    /// </summary>
    int AttributeDefId { get; }

    /// <summary>
    /// The order the AttributeMembers in the ObjectDef, descibed by ObjectDefId.
    /// </summary>
    short AttributeOrder { get; set; }

    /// <summary>
    /// True if the AttributeMember (and there for the AttributeDef) is visible - othewise fakse.
    /// </summary>
    bool IsVisible { get; set; }

    /// <summary>
    /// The default value (not used i database now)
    /// </summary>
    string? DefaultValue { get; set; }

    /// <summary>
    /// Primary key til Control-AttributeDef.
    /// </summary>
    int? ControlAttributeId { get; }

    /// <summary>
    /// The objectdef the AttributeMember is related to.
    /// </summary>
    IObjectDef ObjectDef { get; }

    /// <summary>
    /// The AttributeDef this AttributeMember is related to.
    /// </summary>
    IAttributeDef AttributeDef { get; }

    /// <summary>
    /// The controll-attributeDef the AttributeMember is related to,
    /// This controlls the visualation and behaveour of the underlining AttributeDef,
    /// Defined in AttributeDef .
    /// </summary>
    IAttributeDef? ControlAttributeDef { get; set; }

    /// <summary>
    /// The AlternativeMembers for this AttributeMember.
    /// </summary>
    IList<IAlternativeMember> AlternativeMembers { get; }

    /// <summary>
    /// Is a selection of (code)list is active the selected alternative is disconnected (and the releated selection are set to false) to
    /// this attributemember by this call.
    /// </summary>
    /// <param name="alternativeDef">The AlternativeDef (code) to be connected</param>
    /// <returns>The connected IAlternativeMember</returns>
    IAlternativeMember ConnectAlternativeDef(IAlternativeDef alternativeDef);

    /// <summary>
    /// Dicconnect a alternative define from this AItternativeMember.
    /// </summary>
    /// <param name="alternativeDef">The AlternativeDef (code) to be disconnected.</param>
    void DisconnectAlternativeDef(IAlternativeDef alternativeDef);

    /// <summary>
    /// The answer is per object, not per member. It is decided against the given object, because
    /// the control attribute's value belongs to that object. GetAvailableAlternatives below also
    /// takes the object for the same reason.
    /// </summary>
    bool IsDisabledByControlAttribute(IObject obj);

    /// <summary>
    /// Get the available alternatives for this AttributeMember, depending its controlattribut settings.
    /// If this is not a code-value's AttributeMember, a null reference exception will be thrown.
    /// </summary>
    IList<IAlternativeMember> GetAvailableAlternatives(IObject obj);

    /// <summary>
    /// Compare an attributemember with this attributemember.
    /// </summary>
    /// <param name="attributeMember">An Attributemember</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IAttributeMember attributeMember);
}
