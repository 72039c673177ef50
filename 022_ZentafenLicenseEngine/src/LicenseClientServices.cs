/*
 * Checks licensing for the running client and stores its registration data. Stored email, license
 * key and installation key are read and written through the injected storage, cryptographic checks
 * go to the key service, and hardware keys come from the hardware service. Installation-key
 * validation first compares the system clock against recent timestamps of a few system files, then
 * hands site keys, email, version and today's date to the key service. Using a key goes further:
 * multi-seat keys borrow a seat from a license service and renew it on a background thread, while
 * single-seat keys refuse to run beside processes of another account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.LicenseEngine;

#pragma warning disable CA1416

public class LicenseClientServices
{
	/// <summary>
	/// All collaborators are required; none are null-checked here, and LicensedType is only tested
	/// for null in ClientVersion.
	/// </summary>
	public LicenseClientServices(HardwareServices hardwareService, LicenseKeyServices keyServices, RegisterLicenseStorage storage, Type licensedType)
	{
		HardwareService = hardwareService;
		KeyServices = keyServices;
		Storage = storage;
		LicensedType = licensedType;
	}

	protected HardwareServices HardwareService { get; }
	protected LicenseKeyServices KeyServices { get; }
	protected RegisterLicenseStorage Storage { get; }

	protected Type LicensedType { get; }

	public bool ValidateLicenseKey(string email, string licenseKey)
	{
		email = email.Trim().ToLower();

		return KeyServices.ValidateLicenseKey(email, licenseKey) == LicenseKeyValidation.Valid;
	}

	/// <summary>
	/// Missing registration data throws rather than returning false, so callers can tell "not
	/// registered" apart from "invalid key".
	/// </summary>
	public bool ValidateStoredLicenseKey()
	{
		string email = Storage.ReadEmail();
		if (string.IsNullOrEmpty(email))
			throw new ApplicationException(Strings.MissingRegisteredLicenseEmail);

		string licenseKey = Storage.ReadLicenseKey();
		if (string.IsNullOrEmpty(licenseKey))
			throw new ApplicationException(Strings.MissingRegisteredLicenseKey);

		return ValidateLicenseKey(email, licenseKey);
	}

	/// <summary>
	/// The license key and email come from storage; the overload below does the work.
	/// </summary>
	public InstallValidation ValidateInstallationKey(string installationKey, bool validateForInstallation, out InstallationKeyComposite key)
	{
		string licenseKey = GetLicenseKey();
		string email = Storage.ReadEmail();

		return ValidateInstallationKey(installationKey, licenseKey, email, validateForInstallation, out key);
	}

	public InstallValidation ValidateInstallationKey(string installationKey, string licenseKey, string email, bool validateForInstallation, out InstallationKeyComposite key)
	{
		email = email.Trim().ToLower();
		// Every hardware key of the machine is turned into a site key and all of them are passed
		// on, not just the one used in CalcInstallationRequest.
		List<string> computerHWKeys = HardwareService.GetAllComputerHWKeys();
		if (computerHWKeys == null)
		{
			Kernel32.DebugLog("Could not determine a hardware key.");
			throw new ApplicationException(Strings.FailedToDetermineHardwareKey);
		}

		List<string> siteKeys = computerHWKeys.Select(k => KeyServices.CalcSiteKey(k)).ToList();

		DateTime latestFileTime = GetLatestFileDateTime();
		// MinValue means no timestamp was found; it is kept as is because subtracting two hours
		// from DateTime.MinValue would throw. Otherwise two hours of slack are allowed, e.g.
		// latest file time 10:00 gives a check of 08:00, so a clock reading 07:30 returns Expired.
		DateTime dtCheck = latestFileTime == DateTime.MinValue ? latestFileTime : latestFileTime - new TimeSpan(2, 0, 0);
		DateTime dtNow = DateTime.Now;
		if (dtNow < dtCheck)
		{
			key = null;
			Kernel32.DebugLog("DateTime.Now older than safety check. (now '{0}' vs check '{1}').", dtNow, dtCheck);
			return InstallValidation.Expired;
		}

		// Only the date part is passed, so expiry is judged per day rather than per hour.
		DateTime now = dtNow.Date;

		return KeyServices.ValidateInstallationKey(installationKey, licenseKey, siteKeys, email, ClientVersion(), now, validateForInstallation, out key);
	}

	public InstallValidation ValidateStoredInstallationKey(out InstallationKeyComposite key)
	{
		string installationKey = GetInstallationKey();
		// A null key and a blank key both map to MissingInstallationKey; they are logged
		// differently only.
		if (installationKey == null)
		{
			key = null;
			Kernel32.DebugLog("Intrasis Installation key is missing.");
			return InstallValidation.MissingInstallationKey;
		}

		if (string.IsNullOrWhiteSpace(installationKey))
		{
			key = null;
			Kernel32.DebugLog("Intrasis Installation key is missing (empty).");
			return InstallValidation.MissingInstallationKey;
		}

		// false asks the key service for a usage check rather than an installation check.
		return ValidateInstallationKey(installationKey, false, out key);
	}

	public InstallValidation UseInstallationKey(ILicenseServiceConsumer licenseServiceConsumer, out InstallationKeyComposite key, out bool licenseIsBorrowed)
	{
		licenseIsBorrowed = false;
		// On any non-Valid result the out key is returned as the validator left it and nothing is
		// borrowed.
		InstallValidation validation = ValidateStoredInstallationKey(out key);
		if (validation != InstallValidation.Valid)
		{
			return validation;
		}
		// More than one seat means seats are shared through the license service; one seat (or
		// fewer) falls through to the local process check.
		if (key.NumberOfLicenses > 1)
		{
			Kernel32.DebugLog("Using multi license: " + key.NumberOfLicenses + " users.");
			try
			{
				// A false answer means the service is reachable but has no free seat, while an
				// exception means it could not be asked; the two map to different results.
				if (!licenseServiceConsumer.GetLicense())
				{
					return InstallValidation.AllInstancesTaken;
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog("UseInstallationKey - failure from service: " + e.Message, e);
				return InstallValidation.LicenseServiceUnavailable;
			}
			
			// The renewal thread is a background thread so it never keeps the process alive on
			// exit; licenseIsBorrowed is set only after the seat was granted.
			new Thread(() => { Renew(licenseServiceConsumer); }) { IsBackground = true }.Start();
			licenseIsBorrowed = true;
		}
		else
		{
			Kernel32.DebugLog("Using single license.");
			// Both process names are checked; either one owned by another account blocks use of a
			// single-seat key.
			if (!CheckSingleProcessInstance("Zentafen"))
			{
				return InstallValidation.AllInstancesTaken;
			}
			if (!CheckSingleProcessInstance("DatabaseAdmin"))
			{
				return InstallValidation.AllInstancesTaken;
			}
		}

		return InstallValidation.Valid;
	}

	/// <summary>
	/// Returns true when no other process has this name, or when every other one reports the same
	/// account SID as the current user; the comparison ignores case. Any process whose information
	/// cannot be read counts as a conflict.
	/// </summary>
	private bool CheckSingleProcessInstance(string processName)
	{
		System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
		string? sid = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;
		var others = System.Diagnostics.Process.GetProcessesByName(processName).Where(p => p.Id != currentProcess.Id).ToList();
		Kernel32.DebugLog("CheckSingleProcessInstance({0}) - Found {1} other processes.", processName, others.Count);
		foreach (var process in others)
		{
			bool ret = false;
			string? userName = null;
			int retryCount = 10;
			// Up to ten attempts are made back to back with no delay; ret keeps the last outcome
			// for the check below.
			while (retryCount > 0 && !(ret = ProcessInfo.ExGetProcessInfoByPID(process.Id, out userName)))
			{
				Kernel32.DebugLog("Retrying ExGetProcessInfoByPID()");
				retryCount--;
			}
			if (!ret)
			{
				Kernel32.DebugLog("CheckSingleProcessInstance({0}) - Can not get process information for pId {1}.", processName, process.Id);
				return false;
			}

			if (string.Compare(userName, sid, StringComparison.OrdinalIgnoreCase) != 0)
			{
				Kernel32.DebugLog("CheckSingleProcessInstance({0}) - Other process with different SID ({1}) already present.", processName, userName);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Runs for the life of the process, calling KeepLicenseAlive once a minute; a failed call is
	/// logged and the loop keeps going, so one service outage does not end renewal.
	/// </summary>
	private void Renew(ILicenseServiceConsumer licenseServiceConsumer)
	{
		while (true)
		{
			try
			{
				Thread.Sleep(60000);
				licenseServiceConsumer.KeepLicenseAlive();
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.Message, e);
			}
		}
	}

	public string CalcValidationMessage(InstallValidation validation)
	{
		switch (validation)
		{
			case InstallValidation.Valid:
				return Strings.InstallationKeyIsValid;
			case InstallValidation.InvalidLicenseKey:
				return Strings.LicenseKeyIsNotValid;
			case InstallValidation.InvalidSiteKey:
				return Strings.TheLicenseIsNotValidForThisHardware;
			case InstallValidation.MissingInstallationKey:
				return Strings.InstallationKeyIsMissing;
			case InstallValidation.InvalidEmail:
				return Strings.TheLicenseIsNotValidForRegisteredEmail;
			case InstallValidation.InvalidVersion:
				return Strings.TheLicenseIsNotValidForThisVersion;
			case InstallValidation.Expired:
				return Strings.TheLicenseHasExpired;
			case InstallValidation.KeyExpired:
				return Strings.TheLicenseKeyHasExpired;
			case InstallValidation.LicenseServiceUnavailable:
				return Strings.TheLocalLicenseServiceIsNotAvailable;
			case InstallValidation.AllInstancesTaken:
				return Strings.AllLicensesOnThisMachineAreCurrentlyTaken;
			case InstallValidation.Unexpected:
				return Strings.UnknownErrorAtValidation;
			// Values not listed above, including any added to the enum later, fall back to the
			// internal-error text.
			default:
				return Strings.InternalErrorAtValidation;
		}
	}

	/// <summary>
	/// LicensedType is only used as a switch here: when it is null the version is empty, otherwise
	/// the version comes from VersionInfo regardless of the type.
	/// </summary>
	public string ClientVersion()
	{
		if (LicensedType == null)
		{
			return string.Empty;
		}

		return VersionInfo.GetVersion();
	}

	public LicenseBaseInfo? GetLicenseInformation()
	{
		string email = Storage.ReadEmail();
		string installationKey = Storage.ReadInstallationKey();

		// Either value missing, or a key that does not decrypt, yields null rather than an
		// exception.
		if (string.IsNullOrEmpty(installationKey) || string.IsNullOrEmpty(email))
		{
			return null;
		}

		InstallationKeyComposite composite = KeyServices.DecryptInstallationKey(installationKey);
		if (composite == null)
		{
			return null;
		}

		// Name and organization are filled with empty strings, not read from storage.
		LicenseBaseInfo info = new(string.Empty, string.Empty, email, composite.Version, composite.LicenseExpirationDate, composite.LicenseKey, composite.NumberOfLicenses, composite.Have3DSupport);

		return info;
	}

	/// <summary>
	/// Both request builders need a stored license key and use the single hardware key of
	/// GetComputerHWKey; they differ only in the request kind built from it.
	/// </summary>
	public string CalcInstallationRequest()
	{
		string licenseKey = GetLicenseKey();
		if (string.IsNullOrEmpty(licenseKey))
		{
			throw new ApplicationException(Strings.LicenseNotSet);
		}

		string hwKey = HardwareService.GetComputerHWKey();

		RequestAndSiteKey rsKey = KeyServices.CalcRequestAndSiteKey(licenseKey, hwKey);

		string request = KeyServices.CombineRequestAndSiteKey(rsKey);

		return request;
	}

	public string CalcUninstallRequest()
	{
		string licenseKey = GetLicenseKey();
		if (string.IsNullOrEmpty(licenseKey))
		{
			throw new ApplicationException(Strings.LicenseNotSet);
		}

		string hwKey = HardwareService.GetComputerHWKey();

		UninstallAndSiteKey rsKey = KeyServices.CalcUninstallAndSiteKey(licenseKey, hwKey);

		string request = KeyServices.CombineUninstallAndSiteKey(rsKey);

		return request;
	}

	public void SetUserInfo(string email, string name, string organization)
	{
		// Name and organization are stored as given; only the email is normalised.
		email = email.Trim().ToLower();

		Storage.SaveEmail(email);
		Storage.SaveName(name);
		Storage.SaveOrganization(organization);
	}

	public void RemoveUserInfo()
	{
		Storage.DeleteEmail();
		Storage.DeleteName();
		Storage.DeleteOrganization();
	}

	public void SetEmail(string email)
	{
		email = email.Trim().ToLower();

		Storage.SaveEmail(email);
	}

	public string GetEmail()
	{
		return Storage.ReadEmail();
	}

	public void RemoveEmail()
	{
		Storage.DeleteEmail();
	}

	public void SetLicenseKey(string licenseKey)
	{
		Storage.SaveLicenseKey(licenseKey);
	}

	public string GetLicenseKey()
	{
		return Storage.ReadLicenseKey();
	}

	public void RemoveLicenseKey()
	{
		Storage.DeleteLicenseKey();
	}

	public void SetInstallationKey(string installationKey)
	{
		Storage.SaveInstallationKey(installationKey);
	}

	public string GetInstallationKey()
	{
		return Storage.ReadInstallationKey();
	}

	public void RemoveInstallationKey()
	{
		Storage.DeleteInstallationKey();
	}

	/// <summary>
	/// Returns the latest write or access time among four system files, or DateTime.MinValue when
	/// none exists or can be read, which ValidateInstallationKey treats as "no check".
	/// </summary>
	private static DateTime GetLatestFileDateTime()
	{
		DateTime? latest = null;

		var files = new List<FileDesc>();

		// Each entry names a file either under a fixed root or under a special folder.
		files.Add(new FileDesc(@"C:\", null, "pagefile.sys"));
		files.Add(new FileDesc(@"C:\", null, "hiberfil.sys"));
		files.Add(new FileDesc(null, Environment.SpecialFolder.Windows, "bootstat.dat"));
		files.Add(new FileDesc(null, Environment.SpecialFolder.UserProfile, "NTUSER.DAT"));

		foreach (FileDesc file in files)
		{
			DateTime? dt = GetLastDateTime(file.FullFileName);
			if (dt != null && (latest == null || dt > latest))
			{
				latest = dt;
			}
		}

		if (latest == null)
		{
			return DateTime.MinValue;
		}

		return latest.GetValueOrDefault();
	}

	/// <summary>
	/// Takes the later of last-write and last-access time; a missing file or any error reading the
	/// times gives null, so that file is skipped.
	/// </summary>
	private static DateTime? GetLastDateTime(string fileName)
	{
		if (!File.Exists(fileName))
		{
			return null;
		}

		try
		{
			DateTime dtLastWrite = File.GetLastWriteTime(fileName);
			DateTime dtLastAccess = File.GetLastAccessTime(fileName);

			return dtLastWrite > dtLastAccess ? dtLastWrite : dtLastAccess;
		}
		catch (Exception)
		{
			return null;
		}
	}
}
