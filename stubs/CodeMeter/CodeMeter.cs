// Stand-in for the CodeMeter .NET API (the licence dongle runtime, not served): only the members that
// Win911LicenseInfoProvider calls. There is no CodeMeter runtime and no dongle on this machine, so every
// access finds no licence entry; the licence checks built on it stay in force.
namespace CodeMeter
{
  public enum CmAccessOption : uint { LocalLan = 0 }

  public enum CmGetInfoOption : uint { BoxEntry2 = 0 }

  public enum CmCryptOption : uint { DirectEnc = 0 }

  public class CmAccess
  {
    [System.Flags]
    public enum Option : uint { UserLimit = 0x100, Force = 0x10000 }
  }

  public class CmAccess2
  {
    public CmAccess.Option Ctrl { get; set; }
    public uint FirmCode { get; set; }
    public uint ProductCode { get; set; }
  }

  public class CmBaseCrypt
  {
    [System.Flags]
    public enum Option : uint { None = 0 }
  }

  public class CmBaseCrypt2
  {
    public CmBaseCrypt.Option Ctrl { get; set; }
    public uint EncryptionCodeOptions { get; set; }
  }

  public class CmCrypt2
  {
    public CmBaseCrypt2 BaseCrypt { get; set; }
    public byte[] InitKey { get; set; }
    public byte[] DirectAesKey { get; set; }
  }

  public class CmTime
  {
    public uint Year { get; set; }
    public uint Month { get; set; }
    public uint Day { get; set; }
    public uint Hours { get; set; }
    public uint Minutes { get; set; }
    public uint Seconds { get; set; }
  }

  public class CmBoxEntry2
  {
    public uint FeatureMap { get; set; }
    public CmTime ExpirationTime { get; set; }
    public CmTime UsagePeriodStartTime { get; set; }
    public uint UsagePeriodLifeTime { get; set; }
  }

  /// <summary>Handle of an opened licence entry.</summary>
  public class HCMSysEntry
  {
  }

  public class Api
  {
    /// <summary>Opens the licence entry for a firm and product code. No runtime answers, so none is found.</summary>
    public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access) => null;

    /// <summary>Information on an opened entry: no runtime answers, so there is none.</summary>
    public object CmGetInfo(HCMSysEntry entry, CmGetInfoOption option) => null;

    /// <summary>Encrypts with the entry's key: no runtime answers, so it returns 0 (failure).</summary>
    public int CmCrypt2(HCMSysEntry entry, CmCryptOption option, CmCrypt2 crypt, byte[] data) => 0;

    /// <summary>Releases an entry: no runtime answers, so it returns 0 (failure).</summary>
    public int CmRelease(HCMSysEntry entry) => 0;
  }
}
