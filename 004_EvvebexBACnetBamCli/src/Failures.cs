/*
 * These classes turn the outcomes reported by the BACnet layer into managed objects that share the
 * IFailure contract. There is one class for each kind of outcome: an error class with an error
 * code, a reject reason, an abort reason, a stack status, a utility result code, or a managed
 * exception. Most classes can be built from a raw native struct pointer, from an existing
 * instance, from an enum value, or with a default. Callers read Type to learn the kind, IsOk to
 * test for success, and Copy to get a detached instance. ToString casts the stored number to the
 * matching native enum, asks Module1 for its text, and marshals the returned ANSI pointer into a
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace Evvebex {
namespace BACnet {
namespace BamCli {
/// <summary>
/// Holds a byte array that stays null until a caller assigns Data.
/// </summary>
internal class CWrapBuffer
{
	public CWrapBuffer ()
	{
		Data = null;
	}

	public byte[] Data;
}
} // BamCli
} // BACnet
} // Evvebex

namespace Evvebex {
namespace BACnet {
namespace BamCli {
public class CErrorType : IFailure
{
	/// <summary>
	/// Members count up from 0. ASHRAE_MAX, FIRST_PROPRIETARY and MAX only mark range bounds. The
	/// constructors cast raw numbers without checking them, so a value with no name, such as 100,
	/// is kept as is.
	/// </summary>
	public enum E_ERROR_CLASS : uint
	{
		DEVICE,
		OBJECT,
		PROPERTY,
		RESOURCES,
		SECURITY,
		SERVICES,
		VT,
		ASHRAE_MAX = 63,
		FIRST_PROPRIETARY = 64,
		MAX = 65535,
	};

	public enum E_ERROR_CODE : uint
	{
		OTHER,
		AUTHENTICATION_FAILED,
		CONFIGURATION_IN_PROGRESS,
		DEVICE_BUSY,
		DYNAMIC_CREATION_NOT_SUPPORTED,
		FILE_ACCESS_DENIED,
		INCOMPATIBLE_SECURITY_LEVELS,
		INCONSISTENT_PARAMETERS,
		INCONSISTENT_SELECTION_CRITERION,
		INVALID_DATA_TYPE,
		INVALID_FILE_ACCESS_METHOD,
		INVALID_FILE_START_POSITION,
		INVALID_OPERATOR_NAME,
		INVALID_PARAMETER_DATA_TYPE,
		INVALID_TIME_STAMP,
		KEY_GENERATION_ERROR,
		MISSING_REQUIRED_PARAMETER,
		NO_OBJECTS_OF_SPECIFIED_TYPE,
		NO_SPACE_FOR_OBJECT,
		NO_SPACE_TO_ADD_LIST_ELEMENT,
		NO_SPACE_TO_WRITE_PROPERTY,
		NO_VT_SESSIONS_AVAILABLE,
		PROPERTY_IS_NOT_A_LIST,
		OBJECT_DELETION_NOT_PERMITTED,
		OBJECT_IDENTIFIER_ALREADY_EXISTS,
		OPERATIONAL_PROBLEM,
		PASSWORD_FAILURE,
		READ_ACCESS_DENIED,
		SECURITY_NOT_SUPPORTED,
		SERVICE_REQUEST_DENIED,
		TIMEOUT,
		UNKNOWN_OBJECT,
		UNKNOWN_PROPERTY,
		/// <summary>
		/// UNKNOWN_PROPERTY is 32 by counting up from OTHER = 0, and this member jumps to 34. So 33
		/// has no name, and the members after it take the values 35, 36 and so on.
		/// </summary>
		UNKNOWN_VT_CLASS = 34,
		UNKNOWN_VT_SESSION,
		UNSUPPORTED_OBJECT_TYPE,
		VALUE_OUT_OF_RANGE,
		VT_SESSION_ALREADY_CLOSED,
		VT_SESSION_TERMINATION_FAILURE,
		WRITE_ACCESS_DENIED,
		CHARACTER_SET_NOT_SUPPORTED,
		INVALID_ARRAY_INDEX,
		COV_SUBSCRIPTION_FAILED,
		NOT_COV_PROPERTY,
		OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED,
		INVALID_CONFIGURATION_DATA,
		DATATYPE_NOT_SUPPORTED,
		DUPLICATE_NAME,
		DUPLICATE_OBJECT_ID,
		PROPERTY_IS_NOT_AN_ARRAY,
		ASHRAE_MAX = 255,
		FIRST_PROPRIETARY = 256,
		MAX = 65535,
	};

	private E_ERROR_CLASS errClass;
	private E_ERROR_CODE errCode;

	/// <summary>
	/// Reads the class and code out of the native struct once and keeps no reference to it. The
	/// pointer must be non-null and valid for the length of the call.
	/// </summary>
	public unsafe CErrorType (tagBACSTAC_ERROR* err)
	{
		this.errClass = (CErrorType.E_ERROR_CLASS)err->errorClass;
		this.errCode  = (CErrorType.E_ERROR_CODE)err->errorCode;
	}
	public unsafe CErrorType (Evvebex.BACnet.Bam.CResultErr* a_rawError)
	{
		this.errClass = (CErrorType.E_ERROR_CLASS)a_rawError->errorClass;
		this.errCode  = (CErrorType.E_ERROR_CODE)a_rawError->errorCode;
	}
	public CErrorType (CErrorType err)
	{
		errClass = err.errClass;
		errCode  = err.errCode;
	}
	public CErrorType (CErrorType.E_ERROR_CLASS errClass, CErrorType.E_ERROR_CODE errCode)
	{
		this.errClass = errClass;
		this.errCode  = errCode;
	}
	public CErrorType ()
	{
		errClass = E_ERROR_CLASS.DEVICE;
		errCode  = E_ERROR_CODE.OTHER;
	}

	/// <summary>
	/// Goes through the copy constructor. Because Class and Code have setters, changes made to the
	/// copy do not reach this instance.
	/// </summary>
	public virtual IFailure Copy ()
	{
		return new CErrorType (this);
	}

	/// <summary>
	/// Builds "class text, code text" from two separate lookups. If a lookup returns a null
	/// pointer, PtrToStringAnsi yields null, and string concatenation treats it as empty, leaving
	/// for example ", code text".
	/// </summary>
	public override unsafe string ToString ()
	{
		string s;
		s = Marshal.PtrToStringAnsi(
			(IntPtr)Module1.bacstr_error_class ((BACSTAC_ERROR_CLASS)errClass)) + ", " +
			Marshal.PtrToStringAnsi(
			(IntPtr)Module1.bacstr_error_code ((BACSTAC_ERROR_CODE)errCode));
		return s;
	}

    public virtual IFailure.E_TYPE Type
    {
        get
        {
            return  IFailure.E_TYPE.ERROR_TYPE;
        }
    }

	public CErrorType.E_ERROR_CLASS Class
	{
		get
		{
			return errClass;
		}
		set
		{
			errClass = value;
		}
	}

	public CErrorType.E_ERROR_CODE Code
	{
		get
		{
			return errCode;
		}
		set
		{
			errCode = value;
		}
	}

	/// <summary>
	/// An error value never means success, so this is false whatever the class and code are.
	/// </summary>
	public virtual bool IsOk
	{
		get
		{
	        return false;
	    }
	}

} // End of CErrorType

public class CRejectReason : IFailure
{
	/// <summary>
	/// Values 0 to 9 are named reasons, and the last three members mark range bounds as in the
	/// error enums.
	/// </summary>
	public enum E_REASON : uint
	{
		OTHER,
		BUFFER_OVERFLOW,
		INCONSISTENT_PARAMETERS,
		INVALID_PARAMETER_DATA_TYPE,
		INVALID_TAG,
		MISSING_REQUIRED_PARAMETER,
		PARAMETER_OUT_OF_RANGE,
		TOO_MANY_ARGUMENTS,
		UNDEFINED_ENUMERATION,
		UNRECOGNIZED_SERVICE,
		ASHRAE_MAX = 63,
		FIRST_PROPRIETARY = 64,
		MAX = 255,
	};

	private E_REASON reason;

	/// <summary>
	/// Takes the reason from the errorClass field of the same native struct that CErrorType reads,
	/// and the errorCode field is not used here.
	/// </summary>
	public unsafe CRejectReason (tagBACSTAC_ERROR* a_err)
	{
		this.reason = (CRejectReason.E_REASON)a_err->errorClass;
	}
	public unsafe CRejectReason (Evvebex.BACnet.Bam.CRejectErr* rawError)
	{
		this.reason = (CRejectReason.E_REASON)rawError->reason;
	}
	public CRejectReason (CRejectReason r)
	{
		reason = r.reason;
	}
	public CRejectReason (CRejectReason.E_REASON reason)
	{
		this.reason = reason;
	}
	public CRejectReason ()
	{
		reason = E_REASON.OTHER;
	}

	public virtual IFailure Copy ()
	{
		return new CRejectReason (this);
	}

	/// <summary>
	/// Only the one reason is looked up, so the text comes from a single Module1 call.
	/// </summary>
	public override unsafe string ToString ()
	{
		return Marshal.PtrToStringAnsi(
			(IntPtr)Module1.bacstr_reject_reason ((BACSTAC_REJECT_REASON)reason));
	}

    public virtual IFailure.E_TYPE Type
    {
        get
        {
            return  IFailure.E_TYPE.REJECT_REASON;
        }
    }

	public CRejectReason.E_REASON Reason
	{
		get
		{
			return reason;
		}
		set
		{
			reason = value;
		}
	}

	public virtual bool IsOk
	{
		get
		{
	        return false;
	    }
	}

} // End of CRejectReason

public class CAbortReason : IFailure
{
	public enum E_REASON : uint
	{
		OTHER,
		BUFFER_OVERFLOW,
		INVALID_APDU_IN_THIS_STATE,
		PREEMPTED_BY_HIGHER_PRIORITY_TASK,
		SEGMENTATION_NOT_SUPPORTED,
		ASHRAE_MAX = 63,
		FIRST_PROPRIETARY = 64,
		MAX = 255,
	};

	private E_REASON reason;

	/// <summary>
	/// Like the reject case, the reason is read from errorClass of the shared native error struct.
	/// </summary>
	public unsafe CAbortReason (tagBACSTAC_ERROR* err)
	{
		this.reason =
			(CAbortReason.E_REASON)err->errorClass;
	}
	public unsafe CAbortReason (Evvebex.BACnet.Bam.CAbortErr* a_rawError)
	{
		this.reason =
			(CAbortReason.E_REASON)a_rawError->reason;
	}
	public CAbortReason (CAbortReason r)
	{
		reason = r.reason;
	}
	public CAbortReason (CAbortReason.E_REASON reason)
	{
		this.reason = reason;
	}
	public CAbortReason ()
	{
		reason = E_REASON.OTHER;
	}

	public virtual IFailure Copy ()
	{
		return new CAbortReason (this);
	}


	public override unsafe string ToString ()
	{
		return Marshal.PtrToStringAnsi(
			(IntPtr)Module1.bacstr_abort_reason ((BACSTAC_ABORT_REASON)reason));
	}


    public virtual IFailure.E_TYPE Type
    {
        get
        {
            return  IFailure.E_TYPE.ABORT_REASON;
        }
    }

	public CAbortReason.E_REASON Reason
	{
		get
		{
			return reason;
		}
		set
		{
			reason = value;
		}
	}

	public virtual bool IsOk
	{
		get
		{
	        return false;
	    }
	}
}

} // BamCli
} // BACnet
} // Evvebex

namespace Evvebex {
namespace BACnet {
namespace BamCli {
public class CTSMStatus : IFailure
{
	/// <summary>
	/// The codes sit in numbered blocks with gaps. For example, INVALID_PARAMETER = 16 gives BUSY
	/// 17, ALREADY_EXISTS 18 and BAD_CONFIGURATION 19, and OUT_OF_MEMORY = 32 runs to RCV_OVERFLOW
	/// = 35. Numbers between blocks can still be stored after a cast.
	/// </summary>
	public enum E_CODE : uint
	{
		OK,
		SERVICE_NOT_FOUND = 2,
		NOT_INITIALIZED,
		NOT_SUPPORTED,
		REJECT,
		DCC_DISABLED,
		SERVICE_TIMEOUT,
		INVALID_PARAMETER = 16,
		BUSY,
		ALREADY_EXISTS,
		BAD_CONFIGURATION,
		DATATYPE_MISALIGNMENT = 20,
		OUT_OF_MEMORY = 32,
		OUT_OF_RESOURCES,
		XMT_OVERFLOW,
		RCV_OVERFLOW,
		STACK_OVERFLOW = 36,
		TIMEOUT = 48,
		REQUEST_TOO_LONG,
		ILLEGAL_RESPONSE,
		RESPONSE_TOO_LONG,
		INVALID_DATA_TYPE,
		VAL_OUT_OF_RANGE,
		VAL_OUT_OF_SPACE,
		SEG_NOT_SUPPORTED,
		TRANSACTION_ABORTED,
		BACNET_ERROR = 64,
		BACNET_REJECT,
		BACNET_ABORT,
		INVALID_PACKET,
		SEGMENTATION_ERROR,
		INCONSISTENT_TAGS = 69,
		CANNOT_BIND_TO_PORT = 73,
		DRV_NOT_FOUND = 80,
		DRV_NOT_SUPPORTED,
		DRV_CANT_INIT,
		DRV_CANT_SEND,
		DNET_UNREACHABLE = 84,
		INCONSISTENT_VERSIONS,
		DEVICE_UNREACHABLE = 86,
	};

	private E_CODE code;

	/// <summary>
	/// This is a direct numeric cast, so these enum values must match BACSTAC_STATUS one for one
	/// for ToString to give the right text.
	/// </summary>
	public CTSMStatus (BACSTAC_STATUS status)
	{
		this.code = (CTSMStatus.E_CODE)status;
	}
	public unsafe CTSMStatus (Evvebex.BACnet.Bam.CStackErr* a_rawError)
	{
		this.code  = (CTSMStatus.E_CODE)a_rawError->errCode;
	}
	public CTSMStatus (CTSMStatus t)
	{
		code = t.code;
	}
	public CTSMStatus (CTSMStatus.E_CODE code)
	{
		this.code = code;
	}
	/// <summary>
	/// The default is OK, so a freshly built instance reports IsOk as true.
	/// </summary>
	public CTSMStatus ()
	{
		code = E_CODE.OK;
	}

	public virtual IFailure Copy ()
	{
		return new CTSMStatus (this);
	}

    public virtual IFailure.E_TYPE Type
    {
        get
        {
            return  IFailure.E_TYPE.TSM_STATUS_CODE;
        }
    }

	public override unsafe string ToString()
	{
		return Marshal.PtrToStringAnsi(
			(IntPtr)Module1.bacstr_stack_status ((BACSTAC_STATUS)code));
	}

	public CTSMStatus.E_CODE Code
	{
		get
		{
			return code;
		}
		set
		{
			code = value;
		}
	}

	/// <summary>
	/// Only code 0 (OK) counts as success, and every other value, named or not, is a failure.
	/// </summary>
	public virtual bool IsOk
	{
		get
		{
	        return (code == E_CODE.OK);
	    }
	}

}

} // BamCli
} // BACnet
} // Evvebex

namespace Evvebex {
namespace BACnet {
namespace BamCli {
public class CBamResult : IFailure
{
	public enum E_CODE : uint
	{
		OK,
		NOT_OK,
		UNDEFINED,
		ABORT,
		CONTINUE,
		DELAYED,
		END,
		END_OF_FILE,
		REJECT,
		SKIP,
		TIMEOUT,
		QUIT,
		ERR_ACCESS_DENIED = 256,
		ERR_ALREADY_EXISTS,
		ERR_ALREADY_OPEN,
		ERR_APPLICATION,
		ERR_BUFFER_TOO_SMALL,
		ERR_BAD_CONFIGURATION,
		ERR_BUSY,
		ERR_EXCEEDING_RECURSION_LIMIT,
		ERR_INVALID_OPERATION,
		/// <summary>
		/// Two members here are set out of listed order. ERR_INVALID_OPERATION counts up to 264,
		/// then PASSWD is 265, PARAM is 266, and POSITION restarts the count at 267 through
		/// ERR_IO_FILE at 271.
		/// </summary>
		ERR_INVALID_PARAM = 266,
		ERR_INVALID_PASSWD = 265,
		ERR_INVALID_POSITION = 267,
		ERR_INVALID_TYPE,
		ERR_INVALID_VALUE,
		ERR_IO,
		ERR_IO_FILE,
		ERR_NOT_FOUND = 274,
		ERR_OFF_BOUNDS = 276,
		ERR_OPERATIONAL,
		ERR_OSSI,
		ERR_OSSI_INVAL,
		ERR_OSSI_BADF,
		ERR_OSSI_INTERNAL,
		/// <summary>
		/// This member is placed after ERR_OSSI_INTERNAL (281) but holds 272. ERR_RESOURCES then
		/// sets 282 again, so no two members share a value, and 273 and 275 stay unnamed.
		/// </summary>
		ERR_OUT_OF_MEMORY = 272,
		ERR_RESOURCES = 282,
		ERR_STACK,
		ERR_STRING_TOO_LONG,
		/// <summary>
		/// The internal-error members run in sequence from 4097 to 4103.
		/// </summary>
		ERR_BACUTIL_INTERNAL = 4097,
		ERR_BACFSRV_INTERNAL,
		ERR_BACFCLI_INTERNAL,
		ERR_BACRDEV_INTERNAL,
		ERR_BACBR_INTERNAL,
		ERR_BACCONT_INTERNAL,
		ERR_BACBRCLI_INTERNAL,
	};

	private E_CODE code;

	/// <summary>
	/// The native result code is cast straight across, so both enums must keep the same numbering.
	/// </summary>
	public CBamResult (bacrc_e rc)
	{
		this.code = (CBamResult.E_CODE)rc;
	}
	public unsafe CBamResult (Evvebex.BACnet.Bam.CUtilErr* a_rawError)
	{
		this.code = (E_CODE)a_rawError->resCode;
	}

	public CBamResult (CBamResult b)
	{
		this.code = b.code;
	}
	public CBamResult (CBamResult.E_CODE code)
	{
		this.code = code;
	}
	public CBamResult ()
	{
		code = E_CODE.OK;
	}

	public virtual IFailure Copy ()
	{
		return new CBamResult (this);
	}

	/// <summary>
	/// The stored code is cast back to bacrc_e only for the text lookup, and the field itself is
	/// not changed.
	/// </summary>
	public override unsafe string ToString()
	{
		return Marshal.PtrToStringAnsi(
			(IntPtr)Module1.bacstr_rc ((bacrc_e)code));
	}


    public virtual IFailure.E_TYPE Type
    {
        get
        {
            return  IFailure.E_TYPE.BAM_RESULT;
        }
    }

	public CBamResult.E_CODE Code
	{
		get
		{
			return code;
		}
		set
		{
			code = value;
		}
	}


	/// <summary>
	/// True only for OK (0). Status-like values such as CONTINUE or END still report false.
	/// </summary>
	public virtual bool IsOk
	{
		get
		{
	        return (code == E_CODE.OK);
	    }
	}
}

} // BamCli
} // BACnet
} // Evvebex

namespace Evvebex {
namespace BACnet {
namespace BamCli {
/// <summary>
/// Wraps a managed exception instead of a native code. With no ToString override, it prints the
/// default object text, which is the type name.
/// </summary>
public class CSystemFailure : IFailure
{
	private System.Exception ex;

	/// <summary>
	/// The copy points to the same Exception object and does not clone it.
	/// </summary>
	public CSystemFailure (CSystemFailure s)
	{
		ex = s.ex;
	}

	public CSystemFailure (System.Exception a_ex)
	{
		ex = a_ex;
	}

	/// <summary>
	/// Leaves the exception null until a caller sets Exception.
	/// </summary>
	public CSystemFailure ()
	{
	}

	public virtual IFailure Copy ()
	{
		return new CSystemFailure (this);
	}

    public virtual IFailure.E_TYPE Type
    {
        get
        {
            return  IFailure.E_TYPE.SYSTEM_EXCEPTION;
        }
    }

	public System.Exception Exception
	{
		get
		{
			return ex;
		}
		set
		{
			ex = value;
		}
	}

	/// <summary>
	/// Reports failure even when no exception has been set.
	/// </summary>
	public virtual bool IsOk
	{
		get
		{
	        return false;
	    }
	}

} // end of class CSystemFailure
} // BamCli
} // BACnet
} // Evvebex
