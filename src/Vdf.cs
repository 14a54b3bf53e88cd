using System.Runtime.InteropServices;

namespace tyti.vdf
{
	/// <summary>
	/// A VDF object: its name (a native string at 0), its attribute map (at 32) and its children
	/// map (at 96).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 160)]
	internal struct basic_object { }
}
