using System.Runtime.InteropServices;

// The module's native value types. Nothing managed reads their fields, so each is opaque; a size
// is given only where a Delete… helper frees the object with it.

internal struct cr { }

internal struct ef { }

internal struct ei { }

internal struct ej { }

internal struct ek { }

internal struct el { }

internal struct em { }

internal struct en { }

internal struct eo { }

internal struct ep { }

internal struct eq { }

internal struct er { }

internal struct es { }

internal struct eu { }

internal struct gi { }

internal struct go { }

internal struct gv { }

internal struct gw { }

internal struct gz { }

internal struct ha { }

internal struct hd
{
	internal struct _Bxty { }
}

internal struct he
{
	internal struct _Bxty { }
}

internal struct hk { }

internal struct hq { }

internal struct hw { }

internal struct hx { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct lg { }

internal struct lk { }

internal struct ls { }

internal struct mb { }

internal struct ng { }

internal struct nh { }

internal struct np { }

internal struct nq { }

internal struct nr { }

internal struct ns { }

internal struct oc { }

internal struct BufferBlockA { }

internal struct BufferBlockB { }

internal struct BufferBlockC { }

internal struct StackCS { }

internal struct HKEY__ { }

internal struct HWND__ { }

internal struct _RTL_CRITICAL_SECTION { }

internal struct _EXCEPTION_POINTERS { }

internal static class a
{
	// The CLobby member functions that RegisterEsCallback, RegisterErCallback and
	// RegisterEqCallback take.
	internal struct cd { }

	internal struct ce { }

	internal struct cf { }
}
