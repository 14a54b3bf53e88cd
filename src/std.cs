using System.Runtime.InteropServices;

namespace std
{
	/// <summary>
	/// A std::string, which a Delete… helper frees with its 32 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct basic_string { }

	internal struct exception { }

	internal struct exception_ptr { }

	internal struct runtime_error { }

	internal struct _Container_base12 { }

	internal struct _Iterator_base12 { }

	internal struct _Ref_count_base { }

	internal struct _Fac_tidy_reg_t { }

	/// <summary>
	/// A facet registration: the next node, then the facet it records.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct _Fac_node { }
}
