/*
 * Names the three possible results of checking a license key.
 */
namespace Zentafen.LicenseEngine;

public enum LicenseKeyValidation
{
    Valid,
    IllegalCharacters,
    InternalError
}
