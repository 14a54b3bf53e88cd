using std;
using System;
using CrtImplementationDetails;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using cytevan.steam;

internal partial class Module1
{
	internal enum __scrt_native_startup_state
	{
		uninitialized,
		initializing,
		initialized
	}

	/// <summary>
	/// No DllMain runs in this build, so the reason is the no-reason value, which
	/// __scrt_is_safe_for_managed_code accepts.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

	[FixedAddressValueType]
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	/// <summary>
	/// Set once the process exit list is built; cleared when it has run.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ProcessExitListBuilt;

	/// <summary>
	/// Set once the native part has started; cleared when it has ended.
	/// </summary>
	[FixedAddressValueType]
	internal static bool NativeStarted;

	/// <summary>
	/// Set while the C runtime's exit (_cexit) is still owed.
	/// </summary>
	[FixedAddressValueType]
	internal static bool CRuntimeExitPending;

	/// <summary>
	/// Set once the default domain has started.
	/// </summary>
	[FixedAddressValueType]
	internal static bool DefaultDomainStarted;

	/// <summary>
	/// Counts the loads not yet unloaded; the unload that brings it to 0 runs the process exit.
	/// </summary>
	[FixedAddressValueType]
	internal static int LoadCount;

	/// <summary>
	/// The head of the facet registration list.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe _Fac_node* FacetListHead;

	[FixedAddressValueType]
	internal static _Fac_tidy_reg_t FacetTidyRegistration;

	/// <summary>
	/// The process exit list: __onexitbegin_m is its start and __onexitend_m its end, both encoded
	/// with EncodePointer; it holds up to __exit_list_size_m entries.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_m;

	[FixedAddressValueType]
	internal static unsafe void** __onexitend_m;

	[FixedAddressValueType]
	internal static ulong __exit_list_size_m;

	/// <summary>
	/// Plays the C++ module constructor, so the module starts the first time it is used.
	/// </summary>
	[SecuritySafeCritical]
	unsafe static Module1()
	{
		LanguageSupport languageSupport;
		InitLanguageSupport(&languageSupport);
		try
		{
			LoadNativeModule(&languageSupport);
		}
		finally
		{
			FreeLanguageSupport(&languageSupport);
		}
	}

	[SecurityCritical]
	internal unsafe static void RunLoadStages([In][Out] LanguageSupport* t)
	{
		// The load's stages in order; each stage sets its own failure message first.
		OnDefaultAppDomainInitFailure(t);
		_initatexit_app_domain();
		OnUnloadRegistrationFailure(t);
		UnloadRegistered = 1;
	}

	[SecurityCritical]
	internal static void InitializeDefaultAppDomain()
	{
		if (ShouldRunNativeExit())
		{
			if (HasNativePart() && !NativeStarted && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
			{
				// Native start-up must not run managed code under the loader lock, so the load
				// fails at this stage instead.
				if (!__scrt_is_safe_for_managed_code())
				{
					throw new InvalidOperationException();
				}
				// This module has no native initializers to run while initializing.
				__scrt_current_native_startup_state = __scrt_native_startup_state.initializing;
				__scrt_current_native_startup_state = __scrt_native_startup_state.initialized;
				CRuntimeExitPending = true;
				NativeStarted = true;
			}
			if (HasPerProcessPart() && !ProcessExitListBuilt)
			{
				_initatexit_m();
				RegisterExitCleanup();
				ProcessExitListBuilt = true;
			}
		}
		DefaultDomainStarted = true;
	}

	/// <summary>
	/// The module has a per-process part: its exit list and RegisterExitCleanup.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasPerProcessPart()
	{
		return true;
	}

	/// <summary>
	/// The module has a native part.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasNativePart()
	{
		return true;
	}

	[SecurityCritical]
	internal unsafe static void RunLastDomainExit()
	{
		// The last domain's exit.
		if (IsNativeInitialized())
		{
			RunNativeExitCallback(null);
		}
	}

	internal unsafe static void TidyFacetsAtExit()
	{
		fixed (_Fac_tidy_reg_t* tidy = &FacetTidyRegistration)
		{
			TidyFacetRegistrations(tidy);
		}
	}

	[SecurityCritical]
	internal unsafe static void AllocStateObject(object value)
	{
		StateObjectHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	[SecurityCritical]
	internal unsafe static object GetStateObjectTarget()
	{
		if (StateObjectHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(StateObjectHandle)).Target;
		}
		return null;
	}

	[SecurityCritical]
	internal unsafe static void FreeStateObject()
	{
		GCHandle.FromIntPtr(new IntPtr(StateObjectHandle)).Free();
		StateObjectHandle = null;
	}

	[SecurityCritical]
	internal unsafe static int _atexit_m(delegate*<void> fn)
	{
		int result = -1;
		// The list lives with the state object, so without one there is no list to add to.
		if (TryEnterStateLock())
		{
			try
			{
				if (__onexitbegin_m != null)
				{
					void** begin = (void**)DecodePointer(__onexitbegin_m);
					void** end = (void**)DecodePointer(__onexitend_m);
					ulong count = (ulong)(end - begin);
					if (count == __exit_list_size_m)
					{
						// A full block is doubled; the entries keep their order.
						begin = (void**)Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((long)__exit_list_size_m * 2 * sizeof(void*))).ToPointer();
						__exit_list_size_m *= 2;
						__onexitbegin_m = (void**)EncodePointer(begin);
						end = begin + count;
					}
					*end = (void*)fn;
					__onexitend_m = (void**)EncodePointer(end + 1);
					result = 0;
				}
			}
			finally
			{
				TryExitStateLock();
			}
		}
		return result;
	}

	[SecurityCritical]
	internal unsafe static void _exit_callback()
	{
		RunExitList(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size_m);
	}

	[SecurityCritical]
	internal unsafe static void _app_exit_callback()
	{
		RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
	}

	/// <summary>
	/// Runs an exit list that _initatexit_m or _initatexit_app_domain built, last entry first,
	/// then frees it and releases the count its builder took.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void RunExitList(ref void** encodedBegin, ref void** encodedEnd, ref ulong size)
	{
		if (encodedBegin != null)
		{
			void** begin = (void**)DecodePointer(encodedBegin);
			void** end = (void**)DecodePointer(encodedEnd);
			while (end > begin)
			{
				((delegate*<void>)(*--end))();
			}
			Marshal.FreeHGlobal(new IntPtr(begin));
			encodedBegin = null;
			encodedEnd = null;
			size = 0uL;
			ReleaseInitCount();
		}
	}

	/// <summary>
	/// ~CClient: its callback members, the last declared first.
	/// </summary>
	internal unsafe static void DestroyClient([In][Out] CClient* t)
	{
		DestroyClientGameOverlayActivatedCallback((CClient.CCallbackInternal_OnGameOverlayActivated*)((byte*)t + 80));
		DestroyClientSteamShutdownCallback((CClient.CCallbackInternal_OnSteamShutdown*)((byte*)t + 64));
		DestroyClientIPCFailureCallback((CClient.CCallbackInternal_OnIPCFailure*)((byte*)t + 48));
		DestroyClientP2PSessionConnectFailCallback((CClient.CCallbackInternal_OnP2PSessionConnectFail*)((byte*)t + 32));
		DestroyClientAvatarImageLoadedCallback((CClient.CCallbackInternal_OnAvatarImageLoaded*)((byte*)t + 16));
		DestroyClientLobbyGameCreatedCallback((CClient.CCallbackInternal_OnLobbyGameCreated*)t);
	}

	/// <summary>
	/// ~CServer, in the same order.
	/// </summary>
	internal unsafe static void DestroyServer([In][Out] CServer* t)
	{
		DestroyServerP2PSessionConnectFailCallback((CServer.CCallbackInternal_OnP2PSessionConnectFail*)((byte*)t + 128));
		DestroyServerP2PSessionRequestCallback((CServer.CCallbackInternal_OnP2PSessionRequest*)((byte*)t + 112));
		DestroyServerClientKickCallback((CServer.CCallbackInternal_OnGSClientKick*)((byte*)t + 96));
		DestroyServerClientDenyCallback((CServer.CCallbackInternal_OnGSClientDeny*)((byte*)t + 80));
		DestroyServerClientApproveCallback((CServer.CCallbackInternal_OnGSClientApprove*)((byte*)t + 64));
		DestroyServerPolicyResponseCallback((CServer.CCallbackInternal_OnPolicyResponse*)((byte*)t + 48));
		DestroyServerDisconnectedCallback((CServer.CCallbackInternal_OnSteamServersDisconnected*)((byte*)t + 32));
		DestroyServerConnectFailureCallback((CServer.CCallbackInternal_OnSteamServersConnectFailure*)((byte*)t + 16));
		DestroyServerConnectedCallback((CServer.CCallbackInternal_OnSteamServersConnected*)t);
	}

	/// <summary>
	/// ~CLobby: its call results, then its callback members, the last declared first.
	/// </summary>
	internal unsafe static void DestroyLobby([In][Out] CLobby* t)
	{
		DestroyEqValue((eq*)((byte*)t + 184));
		DestroyErValue((er*)((byte*)t + 144));
		DestroyEsValue((es*)((byte*)t + 104));
		DestroyLobbyChatMsgCallback((CLobby.CCallbackInternal_OnChatMsg*)((byte*)t + 88));
		DestroyLobbyChatUpdateCallback((CLobby.CCallbackInternal_OnChatUpdate*)((byte*)t + 72));
		DestroyLobbyDataUpdateCallback((CLobby.CCallbackInternal_OnDataUpdate*)((byte*)t + 56));
		DestroyLobbyPersonaStateChangeCallback((CLobby.CCallbackInternal_OnPersonaStateChange*)((byte*)t + 40));
		DestroyLobbyGameServerCreatedCallback((CLobby.CCallbackInternal_OnGameServerCreated*)((byte*)t + 24));
		DestroyLobbyDataUpdatedCallback((CLobby.CCallbackInternal_OnDataUpdatedCallback*)((byte*)t + 8));
	}

	/// <summary>
	/// ~basic_object: its children map, its attribute map, then its name.
	/// </summary>
	internal unsafe static void DestroyVdfObject([In][Out] tyti.vdf.basic_object* t)
	{
		DestroyBufferBlockA((BufferBlockA*)((byte*)t + 96));
		DestroyBufferBlockB((BufferBlockB*)((byte*)t + 32));
		DestroyNativeString((basic_string*)t);
	}

	/// <summary>
	/// ~_Fac_node: _Decref (the facet's third vtable slot) gives the facet to delete, or null
	/// while it is still in use; it is deleted through its scalar deleting destructor (the first
	/// slot).
	/// </summary>
	internal unsafe static void DestroyFacetNode([In][Out] _Fac_node* t)
	{
		void* facet = *(void**)((byte*)t + 8);
		void* released = ((delegate* unmanaged[Cdecl]<void*, void*>)(*(void***)facet)[2])(facet);
		if (released != null)
		{
			((delegate* unmanaged[Cdecl]<void*, uint, void*>)(*(void***)released)[0])(released, 1u);
		}
	}

	[SecurityCritical]
	internal unsafe static void __ehvec_dtor([In][Out] void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
	{
		// The elements are destroyed the last first, as C++ destroys an array.
		while (count != 0)
		{
			count--;
			destructor((byte*)ptr + count * size);
		}
	}

	internal unsafe static string GetUtf8String(sbyte* chars)
	{
		int length = 0;
		while (chars[length] != 0)
		{
			length++;
		}
		return new string(chars, 0, length, Encoding.UTF8);
	}

	internal unsafe static void ForwardPlayerDetails(sbyte* pchName, int nScore, float flTimePlayed)
	{
		WServerBrowser._cur.onPlayerDetails(GetUtf8String(pchName), nScore, flTimePlayed);
	}

	internal unsafe static void ForwardServerRule(sbyte* pchRule, sbyte* pchValue)
	{
		WServerBrowser._cur.onServerRule(GetUtf8String(pchRule), GetUtf8String(pchValue));
	}

	internal unsafe static void ForwardUserStatsReceived([In] UserStatsReceived_t* pParam)
	{
		WStats._cur.onUserStatsReceived((long)pParam->m_nGameID, pParam->m_eResult);
	}

	internal unsafe static void ForwardUserStatsStored([In] UserStatsStored_t* pParam)
	{
		WStats._cur.onUserStatsStored((long)pParam->m_nGameID, pParam->m_eResult);
	}

	internal unsafe static void ForwardLobbyCreated([In] LobbyCreated_t* pCallback, [In][MarshalAs(UnmanagedType.U1)] bool bIOFailure)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onLobbyCreated(pCallback->m_eResult, (long)pCallback->m_ulSteamIDLobby, bIOFailure);
		}
	}

	internal unsafe static void ForwardLobbyEnter([In] LobbyEnter_t* pCallback, [In][MarshalAs(UnmanagedType.U1)] bool bIOFailure)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onLobbyEnter((long)pCallback->m_ulSteamIDLobby, (int)pCallback->m_EChatRoomEnterResponse, bIOFailure);
		}
	}

	internal unsafe static void ForwardLobbyGameCreated([In] LobbyGameCreated_t* pParam)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onLobbyGameCreated((long)pParam->m_ulSteamIDLobby, (long)pParam->m_ulSteamIDGameServer, pParam->m_unIP, pParam->m_usPort);
		}
	}

	internal unsafe static void ForwardLobbyChatMsg([In] LobbyChatMsg_t* pParam)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onChatMsg((long)pParam->m_ulSteamIDLobby, (long)pParam->m_ulSteamIDUser, (int)pParam->m_iChatID);
		}
	}
}
