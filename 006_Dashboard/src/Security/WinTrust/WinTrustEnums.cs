/*
 * Enums for the fields of the Windows WINTRUST_DATA structure passed to WinVerifyTrust, with
 * values from the Windows headers. They cover the union choice, provider flags, revocation checks,
 * state action, UI choice and context, and the result codes.
 */
using System;

namespace Security.WinTrust
{
    internal enum WinTrustDataChoice : uint
    {
        File = 1,
        Catalog = 2,
        Blob = 3,
        Signer = 4,
        Certificate = 5,
    }

    /// <summary>
    /// Flags combine with OR; for example, RevocationCheckChainExcludeRoot | CacheOnlyUrlRetrieval
    /// is 0x00001080.
    /// </summary>
    [Flags]
    internal enum WinTrustDataProvFlags : uint
    {
        UseIe4TrustFlag = 0x00000001,
        NoIe4ChainFlag = 0x00000002,
        NoPolicyUsageFlag = 0x00000004,
        RevocationCheckNone = 0x00000010,
        RevocationCheckEndCert = 0x00000020,
        RevocationCheckChain = 0x00000040,
        RevocationCheckChainExcludeRoot = 0x00000080,
        SaferFlag = 0x00000100,
        HashOnlyFlag = 0x00000200,
        UseDefaultOsverCheck = 0x00000400,
        LifetimeSigningFlag = 0x00000800,
        CacheOnlyUrlRetrieval = 0x00001000,
        DisableMD2andMD4 = 0x00002000,
    }

    internal enum WinTrustDataRevocationChecks : uint
    {
        None = 0,
        WholeChain = 1,
    }

    /// <summary>
    /// A Verify call keeps state data that a later call with Close releases, so the two come in
    /// pairs.
    /// </summary>
    internal enum WinTrustDataStateAction : uint
    {
        Ignore = 0,
        Verify = 1,
        Close = 2,
        AutoCache = 3,
        AutoCacheFlush = 4,
    }

    internal enum WinTrustDataUIChoice : uint
    {
        All = 1,
        None = 2,
        NoBad = 3,
        NoGood = 4,
    }

    internal enum WinTrustDataUIContext : uint
    {
        Execute = 0,
        Install = 1,
    }

    /// <summary>
    /// Success is 0, and the failures are HRESULTs with the top bit set. Values such as 0x800B0001
    /// exceed int's range, so the enum needs its uint base.
    /// </summary>
    internal enum WinVerifyTrustResult : uint
    {
        Success = 0,
        ProviderUnknown = 0x800B0001,
        ActionUnknown = 0x800B0002,
        SubjectFormUnknown = 0x800B0003,
        SubjectNotTrusted = 0x800B0004,
        FileNotSigned = 0x800B0100,
        SubjectExplicitlyDistrusted = 0x800B0111,
        SignatureOrFileCorrupt = 0x80096010,
        SubjectCertExpired = 0x800B0101,
        SubjectCertificateRevoked = 0x800B010C,
        UntrustedRoot = 0x800B0109,
    }
}
