/*
 * Calls the module's native routines on memory the tests build themselves, then checks what those
 * routines leave behind or call back into. The delete routines get objects whose callback and
 * call-result slots are already marked. The facet cleanup gets a hand-made list whose vtables
 * point at the delegates below, and the array destructor gets stack ints. Callbacks record into
 * the shared released list. The debug-text hook is checked by redirecting file descriptor 2 into a
 * temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using cytevan.steam;
using std;
using Xunit;

// The module's native half, through the stand-in that the dll.config maps it to.
public unsafe class NativeTests
{
	[DllImport("libc")]
	private static extern int dup(int fd);

	[DllImport("libc")]
	private static extern int dup2(int fd, int fd2);

	[DllImport("libc")]
	private static extern int open(string path, int flags, int mode);

	[DllImport("libc")]
	private static extern int close(int fd);

	private static readonly List<string> released = new List<string>();

	private delegate void* Decref(void* facet);

	private delegate void* DeletingDestructor(void* facet, uint flags);

	/// <summary>
	/// Static fields keep these delegates reachable while native code holds the function pointers
	/// made from them. releaseLast returns the facet and keepInUse returns null.
	/// </summary>
	private static readonly Decref releaseLast = facet => { released.Add("decref"); return facet; };

	private static readonly Decref keepInUse = facet => { released.Add("decref in use"); return null; };

	private static readonly DeletingDestructor delete = (facet, flags) => { released.Add($"delete {flags}"); return facet; };

	private static void DestroyElement(void* element) => released.Add($"element {*(int*)element}");

	/// <summary>
	/// Allocates a native object whose callback members at callbacks are registered and whose
	/// call results at callResults wait for a call.
	/// </summary>
	private static byte* Registered(ulong size, int[] callbacks, int[] callResults)
	{
		var t = (byte*)Module1.@new(size);
		// A registered callback is marked by a 1 eight bytes past its offset. A waiting call
		// result is marked by a nonzero value sixteen bytes past its own offset.
		foreach (int offset in callbacks)
		{
			t[offset + 8] = 1;
		}
		foreach (int offset in callResults)
		{
			*(ulong*)(t + offset + 16) = 42;
		}
		return t;
	}

	[Fact]
	public void DeleteRunsTheDestructorWhateverTheFlagsAndFreesOnlyWithBit0()
	{
		int[] lobbyCallbacks = { 8, 24, 40, 56, 72, 88 }, lobbyCallResults = { 104, 144, 184 };
		byte* lobby = Registered(224, lobbyCallbacks, lobbyCallResults);
		byte* client = Registered(96, new[] { 0, 16, 32, 48, 64, 80 }, new int[0]);
		byte* server = Registered(144, new[] { 0, 16, 32, 48, 64, 80, 96, 112, 128 }, new int[0]);
		// Flags 0 runs the destructor without freeing, so the memory can still be read below.
		Assert.Equal((IntPtr)lobby, (IntPtr)Module1.DeleteLobby((CLobby*)lobby, 0));
		Module1.DeleteClient((CClient*)client, 0);
		Module1.DeleteServer((CServer*)server, 0);
		foreach (int offset in lobbyCallbacks)
		{
			Assert.Equal(0, lobby[offset + 8]);
		}
		foreach (int offset in lobbyCallResults)
		{
			Assert.Equal(0uL, *(ulong*)(lobby + offset + 16));
		}
		for (int offset = 0; offset < 96; offset += 16)
		{
			Assert.Equal(0, client[offset + 8]);
		}
		for (int offset = 0; offset < 144; offset += 16)
		{
			Assert.Equal(0, server[offset + 8]);
		}
		// Still owned after flags 0, so freeing now is the only free (a second one would abort).
		Assert.Equal((IntPtr)lobby, (IntPtr)Module1.DeleteLobby((CLobby*)lobby, 1));
		Module1.DeleteClient((CClient*)client, 1);
		Module1.DeleteServer((CServer*)server, 1);
	}

	[Fact]
	public void TidyingTheFacetRegistrationsReleasesEachFacetAndEmptiesTheList()
	{
		released.Clear();
		void** lastUse = stackalloc void*[3], inUse = stackalloc void*[3];
		// Slot 0 of each vtable holds the deleting destructor and slot 2 holds the decref.
		lastUse[0] = inUse[0] = (void*)Marshal.GetFunctionPointerForDelegate(delete);
		lastUse[2] = (void*)Marshal.GetFunctionPointerForDelegate(releaseLast);
		inUse[2] = (void*)Marshal.GetFunctionPointerForDelegate(keepInUse);
		var second = (void**)Module1.@new(16);
		second[0] = null;
		// A facet's first field is its vtable pointer.
		second[1] = &inUse;
		// Each node is a next pointer followed by a facet pointer. first heads the list and second
		// ends it.
		var first = (void**)Module1.@new(16);
		first[0] = second;
		first[1] = &lastUse;
		Module1.FacetListHead = (_Fac_node*)first;
		Module1.TidyFacetsAtExit();
		Assert.True(Module1.FacetListHead == null);
		// The head facet's decref returns non-null, so that facet is deleted with flags 1. The
		// second facet's decref returns null, so it is not deleted.
		Assert.Equal(new[] { "decref", "delete 1", "decref in use" }, released);
	}

	[Fact]
	public void AnArrayIsDestroyedLastElementFirst()
	{
		released.Clear();
		int* elements = stackalloc int[] { 1, 2, 3 };
		// Three 4-byte elements are destroyed from the last address back to the first.
		Module1.__ehvec_dtor(elements, sizeof(int), 3, &DestroyElement);
		Assert.Equal(new[] { "element 3", "element 2", "element 1" }, released);
	}

	[Fact]
	public void SteamDebugTextReachesStandardError()
	{
		string path = Path.GetTempFileName();
		// fd 2 is saved with dup so that the finally block can put standard error back.
		int file = open(path, 1, 0), saved = dup(2);
		dup2(file, 2);
		try
		{
			// The text carries its own NUL for the native hook and stays pinned during the call.
			// The file should hold the text without the NUL.
			fixed (byte* text = Module1.GetUtf8Bytes("steam says hello\n\0"))
			{
				Module1.SteamAPIDebugTextHook(0, (sbyte*)text);
			}
		}
		finally
		{
			dup2(saved, 2);
			close(saved);
			close(file);
		}
		Assert.Equal("steam says hello\n", File.ReadAllText(path));
		File.Delete(path);
	}
}
