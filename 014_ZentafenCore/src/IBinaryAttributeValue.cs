namespace Zentafen.Db.Common;

/// <summary>
/// A binary attribute value.
/// </summary>
public interface IBinaryAttributeValue
{
    /// <summary>
    /// The primary key for the IAttribute the IBinaryAttributeValue is related to.
    /// </summary>
    int AttributeId { get; }

    /// <summary>
    /// The mimetype for the binary.
    /// </summary>
    string? MimeType { get; }

    /// <summary>
    /// The reference for the binary, ex. the filename.
    /// </summary>
    string? Reference { get; }

    /// <summary>
    /// True if the binary contains a value.
    /// </summary>
    bool HasValue { get; }

    /// <summary>
    /// The IAttribute this IBinaryAttributeValue is related to.
    /// </summary>
    IAttribute Attribute { get; set; }

    /// <summary>
    /// Check if two IBinaryAttributeValues are the same, by comparing MimeType and Reference.
    /// </summary>
    /// <param name="binaryAttributeValue"></param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IBinaryAttributeValue binaryAttributeValue);
}
