using System.Diagnostics.CodeAnalysis;

namespace Zentafen.LicenseEngine;

/// <summary>
/// Utilitary class that wraps the database settings stored in the registry and exposes functions to verify certain status: if service is availabe, managing get and set from and to the registry, etc.
/// </summary>
public class RegistryManagerSettings
{
    #region Keys

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Property")]
    public string DbServerKeyName
    {
        get
        {
            return "LicenseDBServer";
        }
    }

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Property")]
    public string DbPortKeyName
    {
        get
        {
            return "LicenseDBPort";
        }
    }

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Property")]
    public string DbKeyName
    {
        get
        {
            return "LicenseDB";
        }
    }

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Property")]
    public string UserKeyName
    {
        get
        {
            return "LicenseDBUser";
        }
    }

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Property")]
    public string PasswordKeyName
    {
        get
        {
            return "LicenseDBPassword";
        }
    }

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Property")]
    public string LicenseFilePathKeyName
    {
        get
        {
            return "LicenseFilePath";
        }
    }

    protected RegistryServices RegistryServices { get; set; }

    #endregion


    /// <summary>
    /// Constructor
    /// </summary>
    public RegistryManagerSettings(RegistryServices registryServices)
    {
        RegistryServices = registryServices;
    }


    /// <summary>
    /// Validates if database credentials are present in the registry
    /// </summary>
    /// <returns>true if database credentials are present, false otherwise</returns>
    public bool ValidDatabaseCredentials()
    {
        // Each check is a separate registry read; a null from a failed read and an empty unset
        // value both fail here.
        if (string.IsNullOrEmpty(DBServer())) { return false; }
        if (string.IsNullOrEmpty(DBPort())) { return false; }
        if (string.IsNullOrEmpty(DBUserName())) { return false; }
        if (string.IsNullOrEmpty(DBPassword())) { return false; }

        // The four values are read again here, so a change between the checks and this call is not
        // covered by the checks.
        return ValidDatabaseCredentials(DBServer(), DBPort(), DBUserName(), DBPassword());
    }

    /// <summary>
    /// Validates if database credentials are valid by attempting a connection
    /// </summary>
    /// <param name="server">server ip or name</param>
    /// <param name="port">port number</param>
    /// <param name="user">username</param>
    /// <param name="password">password</param>
    /// <returns>true if database credentials are valid, false otherwise</returns>
    public bool ValidDatabaseCredentials(string server, string port, string user, string password)
    {
        // DB() is not passed, so the stored database name plays no part in this check.
        return PostgreManagerStorage.ValidCredentials(server, port, user, password);
    }

    /// <summary>
    /// Validates if a license key is set
    /// </summary>
    /// <returns>true if license key exists, false otherwise</returns>
    public bool LicenseKeySet()
    {
        // A null path from a failed registry read is treated the same as an unset one.
        string path = LicenseKeyPath();
        if (string.IsNullOrEmpty(path)) { return false; }

        try
        {
            // Loading the key file throws on a missing or unreadable file, which the catch turns
            // into false.
            Zentafen3RsaKeySource source = new(path);
            // Encrypting a single byte proves the loaded key is usable; a working key gives output
            // longer than the one input byte.
            byte[] validationProbe = source.Key.Encrypt([0x37], true);
            return validationProbe is not null && validationProbe.Length > 1;
        }
        catch (Exception)
        {
            // Any failure while loading or encrypting means the key is not usable, so no exception
            // escapes.
            return false;
        }
    }


    /// <summary>
    /// Fetces the database server from the windows registry (null or empty if not set)
    /// </summary>
    /// <returns>the database server or null if not found</returns>
    public string DBServer()
    {
        // Empty when the value is missing and null when reading the registry failed, as with every
        // getter below.
        return RegistryServices.ReadReg(DbServerKeyName);
    }

    /// <summary>
    /// Sets the database server in the registry
    /// </summary>
    /// <param name="server">the database server</param>
    public void SetDBServer(string server)
    {
        RegistryServices.SaveReg(DbServerKeyName, server);
    }


    /// <summary>
    /// Fetces the database port from the windows registry (null or empty if not set)
    /// </summary>
    /// <returns>the database port or null if not found</returns>
    public string DBPort()
    {
        return RegistryServices.ReadReg(DbPortKeyName);
    }

    /// <summary>
    /// Sets the database port in the registry
    /// </summary>
    /// <param name="port">the database port</param>
    public void SetDBPort(string port)
    {
        RegistryServices.SaveReg(DbPortKeyName, port);
    }


    /// <summary>
    /// Fetces the database name from the windows registry (null or empty if not set)
    /// </summary>
    /// <returns>the database name or null if not found</returns>
    public string DB()
    {
        return RegistryServices.ReadReg(DbKeyName);
    }

    /// <summary>
    /// Sets the database name in the registry
    /// </summary>
    /// <param name="db">the database name</param>
    public void SetDB(string db)
    {
        RegistryServices.SaveReg(DbKeyName, db);
    }


    /// <summary>
    /// Fetces the database username from the windows registry (null or empty if not set)
    /// </summary>
    /// <returns>the database username or null if not found</returns>
    public string DBUserName()
    {
        return RegistryServices.ReadReg(UserKeyName);
    }

    /// <summary>
    /// Sets the database user in the registry
    /// </summary>
    /// <param name="user">the database user</param>
    public void SetDBUserName(string user)
    {
        RegistryServices.SaveReg(UserKeyName, user);
    }


    /// <summary>
    /// Fetces the database password from the windows registry (null or empty if not set)
    /// </summary>
    /// <returns>the database password or null if not found</returns>
    public string DBPassword()
    {
        return RegistryServices.ReadReg(PasswordKeyName);
    }

    /// <summary>
    /// Sets the database password in the registry
    /// </summary>
    /// <param name="password">the database password</param>
    public void SetDBPassword(string password)
    {
        RegistryServices.SaveReg(PasswordKeyName, password);
    }


    /// <summary>
    /// Fetces the license key path from the windows registry (null or empty if not set)
    /// </summary>
    /// <returns>the license key path or null if not found</returns>
    public string LicenseKeyPath()
    {
        // This path points to the key file that LicenseKeySet loads.
        return RegistryServices.ReadReg(LicenseFilePathKeyName);
    }

    /// <summary>
    /// Sets the license key path in the registry
    /// </summary>
    /// <param name="path">the license key path</param>
    public void SetLicenseKeyPath(string path)
    {
        RegistryServices.SaveReg(LicenseFilePathKeyName, path);
    }
}
