namespace Zentafen.Db.Common;

/// <summary>
/// An attribute attaches to an Object (IObject). This attribute is definened by an AttributeDef (<see cref="IAttributeDef"/>)
/// The attrubute is attached through an AttributeMember (<see cref="IAttributeMember"/>).
/// </summary>
public interface IAttribute
{
    /// <summary>
    /// The primary key for this Attribute.
    /// </summary>
    int AttributeId { get; }

    /// <summary>
    /// The labei fo the attribute.
    /// </summary>
    string Label { get; }

    /// <summary>
    /// The Primary key from the AttributeDef/AttributeMamber (must match both).
    /// </summary>
    int? MetaId { get; }

    /// <summary>
    /// The Primary key from the object.
    /// </summary>
    int ObjectId { get; }

    /// <summary>
    /// True if the first AttrubuteValue og the attribute has a value.
    /// </summary>
    bool HasValue { get; }

    /// <summary>
    /// The AttributeDef for the attribute in questions.
    /// </summary>
    IAttributeDef AttributeDef { get; }

    /// <summary>
    /// Tje Object for this attribute
    /// </summary>
    IObject Object { get; }

    /// <summary>
    /// All AttributeValueies for this attribute.
    /// </summary>
    IList<IAttributeValue> AttributeValues { get; }

    /// <summary>
    /// All BinaryAttributeValueies for this attribute.
    /// </summary>
    IList<IBinaryAttributeValue> BinaryAttributeValues { get; }

    /// <summary>
    /// All FreeText fora this attrubute.
    /// </summary>
    IList<IFreeText> FreeTexts { get; }

    /// <summary>
    /// Check if the Attribute og one if it's AttributeValue is of the specifeid AlternativeDef
    /// </summary>
    bool IsValueSetToAlternative(IAlternativeDef alternativeDef);

    /// <summary>
    /// This is most for (Html) view
    /// Override the base equals method to check for equality between two attributes.
    /// NOTE: This logic differs in two ways from regular equality testing....
    /// (1) The test does not compare all attribute properties, just the meta id and object id.
    /// (2) In this test, two objects can be equal and still be reported as Not-Equal.  This 
    /// scenario will occur when comparing two identical attributes of different objects.  Since
    /// the attributes have the same values for their meta data and object ids, this test will 
    /// return true, but to a regular equality test, these objects would not equal since they
    /// are attached to different Intrasis Objects.
    /// </summary>
    bool Equals(object? obj);

    /// <summary>
    /// Separate from Equals above, whose contract compares only MetaId and ObjectId. Use Equals
    /// when that narrower test is wanted.
    /// </summary>
    bool IsEqual(IAttribute attribute);
}
