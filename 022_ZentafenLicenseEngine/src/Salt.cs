/*
 * Lists four salt identifiers, named for site, request and uninstall keys and mail.
 */
namespace Zentafen.LicenseEngine;

public enum Salt
{
    SiteKeySalt,
    RequestKeySalt,
    UninstallKeySalt,
    MailSalt
}
