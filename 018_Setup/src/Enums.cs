using System;
using System.Linq;

namespace Setup
{
    /// <summary>
    /// Negative members are the special install levels; zero is an ordinary default, so callers
    /// must not treat every non-positive value as special.
    /// </summary>
    public enum InstallMode
    {
        NoSourceResolution = -3,    /* INSTALLMODE_NOSOURCERESOLUTION   */
        NoDetection        = -2,    /* INSTALLMODE_NODETECTION          */
        Existing           = -1,    /* INSTALLMODE_EXISTING             */
        Default            =  0,    /* Default installation.            */
    }

    /// <summary>
    /// Members are distinct bits, so several conditions can be combined by OR even though the enum
    /// has no Flags attribute.
    /// </summary>
    public enum TransformError
    {
        AddExistingRow      = 0x1,
        DelMissingRow       = 0x2,
        AddExistingTable    = 0x4,
        DelMissingTable     = 0x8,
        UpdateMissingRow    = 0x10,
        ChangeCodePage      = 0x20,
        ViewTransform       = 0x100,
    }

    /// <summary>
    /// UI levels to pass to InstallUILevel property via MsiSetInternalUI function
    /// </summary>
    public enum InstallUILevel
    {
        /// <summary>
        /// Members 0 to 5 are exclusive levels, while 0x20, 0x40, 0x80 and 0x100 are bits meant to
        /// be ORed onto a level, e.g. BASIC | PROGRESSONLY gives 0x43.
        /// </summary>
        NOCHANGE = 0,       /* don't use MsiSetInternalUI for UI Level */
        DEFAULT = 1,        /* Always calls with Windows Modal Message function */
        NONE = 2,       /* Installs in Silent mode. See RESPONSE INSTALL Document */
        BASIC = 3,      /* Installs in Basic UI mode.*/
        REDUCED = 4,        /* Installs in Basic UI mode with Cancel option Disabled */
        FULL = 5,       /* Installs in Full UI Mode.*/
        ENDDIALOG = 0x80,   /* Informational message are suppressed */
        PROGRESSONLY = 0x40,    /* Progress bar is the only UI displayed */
        HIDECANCEL = 0x20,  /* Hides the cancel button and user cannot cancel installation */
        SOURCERESONLY = 0x100,  /* Displays Source Resolution UI and aborts installation immediately after */
    }

    /// <summary>
    /// Each member is one bit, so modes combine by OR; FatalExit | Error | Warning gives 7.
    /// </summary>
    public enum InstallLogMode
    {
        FatalExit = (1 << 0),           // log out-of-memory or fatal exit information
        Error = (1 << 1),           // log error messages
        Warning = (1 << 2),     // log warning messages
        User = (1 << 3),        // log user requests
        Info = (1 << 4),            // log status information
        ResolveSource = (1 << 5),      // log source usage
        OutOfDiskSpace = (1 << 6),     // log out-of-disk space messages
        ActionStart = (1 << 7),        // log start of each action
        ActionData = (1 << 8),     // log information for each action
        CommonData = (1 << 9),     // log common information
        PropertyDump = (1 << 10),       // log property values after each action
        Verbose = (1 << 11),        // log miscillaneous verbose debug output
        ExtraDebug = (1 << 12),     // log certain internal details for support debugging
        Progress = (1 << 13),       // log progress messages
        Initialize = (1 << 14),     // overwrite existing log file
        Terminate = (1 << 15),      // flush logging buffers after each message
        ShowDialog = (1 << 16),     // log uses POPUP (deprecated option)
    }

    /// <summary>
    /// Several names share a value (NO_ERROR, FILEOP_COPY and FILEOP_ABORT are 0; FILEOP_DOIT and
    /// FILEOP_RETRY are 1), so converting a value back to a name can yield any of them.
    /// </summary>
    public enum IterateAction
    {
        NO_ERROR = 0,   /* converted error return used by callbacks */
        FILEOP_COPY = 0,   /* perform SetupCopyOEMInf copy processing */
        FILEOP_RENAME = 1,   /* rename the source file to the target */
        FILEOP_DELETE = 2,   /* delete the existing target file with SetupDeleteError */
        FILEOP_BACKUP = 3,   /* backup the existing target file with SetupBackupError */

        FILEOP_ABORT = 0x0000,  /* abort the copy queue */
        FILEOP_DOIT = 0x0001,  /* continue performing the file queue operations */
        FILEOP_SKIP = 0x0002,  /* skip file queue operation */
        FILEOP_RETRY = 0x0001,  /* retry the SetupDeleteError operation */
        FILEOP_NEWPATH = 0x0004,  /* the notify's return buffer contains an alternate path */
    }

    public enum IterateState
    {
        /// <summary>
        /// Values run consecutively from 0x10 to 0x14; a notification outside this range has no
        /// named member.
        /// </summary>
        SPFILENOTIFY_CABINETINFO =    0x00000010,  /* query the source media for cabinet continuation */
        SPFILENOTIFY_FILEINCABINET = 0x00000011,  /* indicates that the specified file is contained within the reported cabinet */
        SPFILENOTIFY_NEEDNEWCABINET = 0x00000012,  /* examine the returned disk tag to determine whether the cabinet is suitable for continued installation */
        SPFILENOTIFY_FILEEXTRACTED  = 0x00000013,  /* specified file has been extracted, but not processed by the queue */
        SPFILENOTIFY_FILEOPDELAYED =  0x00000014,  /* file-oriented operations are complete, requesting delayed reboot */
    }

    /// <summary>
    /// Members are result codes in no numeric order; ERROR_SUCCESS is the only zero value, so any
    /// other value is a failure.
    /// </summary>
    public enum PackageOpen
    {
        ERROR_PRODUCT_VERSION = 1638,   /* another version of the product is installed */
        ERROR_BAD_CONFIGURATION = 1610, /* configuration data corrupt */
        ERROR_INSTALL_FAILURE = 1603,   /* fatal error during installation */
        ERROR_INSTALL_REMOTE_PROHIBITED = 1645, /* installation from a remote source is prohibited by system policy */
        ERROR_INVALID_PARAMETER = 87,   /* one of the parameters was invalid */
        ERROR_SUCCESS = 0,              /* success */
    }

    /// <summary>
    /// Only Absent and Present are non-negative; negative values report call problems rather than
    /// user data state.
    /// </summary>
    public enum UserInfoState
    {
        MoreData = -3,    /* shows required buffer size */
        InvalidArg = -2,  /* invalid function argument: NULL pointer, invalid handle */
        Unknown = -1,
        Absent = 0,       /* user data is not present */
        Present = 1,      /* user data is present */
    }

    [Flags]
    public enum ScriptFlags
    {
        CacheInfo               = 0x00000001,
        // reserved               0x00000002
        Shortcuts               = 0x00000004,
        MachineAssign           = 0x00000008,
        // reserved               0x00000010
        RegDataConfigInfo       = 0x00000020,
        ValidateTransformsList  = 0x00000040,
        RegDataClassInfo        = 0x00000080,
        RegDataExtensionInfo    = 0x00000100,
        /// <summary>
        /// This is the OR of RegDataClassInfo and RegDataExtensionInfo (0x80 | 0x100 = 0x180), not
        /// a separate bit.
        /// </summary>
        RegDataAppInfo          = 0x00000180,
        /// <summary>
        /// This is the OR of RegDataConfigInfo and RegDataAppInfo (0x20 | 0x180 = 0x1A0), so
        /// testing for RegData needs all of those bits set.
        /// </summary>
        RegData                 = 0x000001A0,

    }

    // Loosely derived from msi.h
    public enum ProductInfo
    {
        HELPLINK, // URL for support
        HELPTELEPHONE, // Support phone number
        INSTALLDATE, // Single-day date when product was last installed 
        INSTALLEDPRODUCTNAME, // Name of product as it appears in the Add/Remove Programs control panel item 
        INSTALLLOCATION, // Top-level folder for product installation
        INSTALLSOURCE, // Location of the source product files, ending with a semi-colon
        LOCALPACKAGE, // Local cached copy of the database (.msi) 
        PUBLISHER, // Name of the product's publisher
        URLINFOABOUT, // Product's web site URL
        URLUPDATEINFO, // URL to type in browser to obtain product information and updates
        VERSIONMINOR, // Minor version number 
        VERSIONMAJOR, // Major version number
        VERSIONSTRING, // Version string of the product
        PRODUCTID, // Product identifier of the product in GUID form
        REGCOMPANY, // Company name used during product registration
        REGOWNER, // User name used during product registration
        UPGRADECODE, // UpgradeCode GUID of the product       
    }

    public enum PersistenceMode
    {
        /// <summary>
        /// Values 0 through 4 are fixed and consecutive; the numeric value is what selects the open
        /// mode.
        /// </summary>
        MSIDBOPEN_READONLY = 0,
        MSIDBOPEN_TRANSACT = 1,
        MSIDBOPEN_DIRECT = 2,
        MSIDBOPEN_CREATE = 3,
        MSIDBOPEN_CREATEDIRECT = 4,
    }

    /// <summary>
    /// Implicit values from 0, so Default is 0 and is also what an uninitialized field holds.
    /// </summary>
    public enum InstallType
    {
        // Merge module or other general purpose module
        Default,
        // Admin image
        NetworkImage,
        // Usually an add/delete tool
        SingleInstance
    }
}
