/*
 * Binds managed code to native Steam, Win32, C runtime and module-native functions through
 * imports, and routes native callbacks to the current wrapper objects held in WClient._cur,
 * WServer._cur, WServerBrowser._cur and WLobby._cur. The Delete* methods destroy a native object
 * and, when bit 0 of flags is set, free its storage with a fixed byte size. Module load runs
 * through LoadNativeModule, which counts loads in LoadCount; OnAppDomainUnload and
 * HandleLoadFailureUnload take that count back and run the final exit work when it reaches zero. A
 * state object held by a GCHandle and counted by InitCount gates creation of the 32-entry exit
 * lists.
 */
using std;
using System;
using CrtImplementationDetails;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using cytevan.steam;
using tyti.vdf;

internal partial class Module1
{
	/// <summary>
	/// Works as a one-shot latch: OnAppDomainUnload swaps in 1 with Interlocked.Exchange and goes
	/// on only if the old value was 0, so a second or concurrent unload call does nothing;
	/// ResetShutdownStarted sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ShutdownStarted;

	/// <summary>
	/// Load-stage marker of type Progress; the only write in this code is ResetModuleLoadProgress
	/// setting it back to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress ModuleLoadProgress;

	/// <summary>
	/// Unload counterpart of ModuleLoadProgress; ResetModuleUnloadProgress sets it to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress ModuleUnloadProgress;

	/// <summary>
	/// Gate for OnAppDomainUnload: while this is 0 the handler returns at once, without touching
	/// ShutdownStarted or LoadCount.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadRegistered;

	/// <summary>
	/// Flag that ResetNativeExitPending clears to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool NativeExitPending;

	/// <summary>
	/// AppDomainLoadProgress and AppDomainUnloadProgress mirror the module progress fields for the
	/// appdomain, and each has a Reset method that writes Progress.NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress AppDomainLoadProgress;

	[FixedAddressValueType]
	internal static Progress AppDomainUnloadProgress;

	/// <summary>
	/// _initatexit_app_domain sets this equal to the begin pointer, so right after setup the two
	/// match and the list holds no entries.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value for the state object, or null when none is stored; GetStateObject turns
	/// it back into a GCHandle, and SetStateObject clears it before a new one is stored.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* StateObjectHandle;

	/// <summary>
	/// Number of outstanding IncrementInitCount calls; it restarts at 0 whenever IncrementInitCount
	/// finds no state object, and DecrementInitCount frees the state object when it drops to
	/// exactly 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitCount;

	/// <summary>
	/// Capacity of the appdomain exit list in entries: 32 after _initatexit_app_domain, matching
	/// its 256-byte buffer at 8 bytes per pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Holds the app-domain exit list start encoded with EncodePointer; __onexitend_app_domain is
	/// the encoded end, and the list holds up to __exit_list_size_app_domain entries. Its entries
	/// are function pointers kept as void*, as Mono cannot compile a pointer to a function pointer
	/// type.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_app_domain;

	/// <summary>
	/// Reverses EncodePointer within the current process, so the encoded begin and end pointers of
	/// the exit lists must pass through this before they are dereferenced.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Mixes a pointer with a per-process value; both _initatexit methods keep their new exit-list
	/// buffer only in this encoded form.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Imports marked MethodImplOptions.Unmanaged without DllImport have native bodies in this same
	/// module, so no library is searched for them; the Copy*, Construct*, Assign* and Move* helpers
	/// each return a pointer of the same type as their first argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe exception* CopyException(
		exception* p0,
		exception* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyException(exception* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyExceptionPtr(exception_ptr* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe exception_ptr* CopyExceptionPtr(exception_ptr* p0, exception_ptr* p1);

	/// <summary>
	/// Imports that carry DllImport without an EntryPoint are looked up in cytevan.steam.native
	/// under the method's own name, so renaming one of these methods changes the symbol that is
	/// looked up.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyContainerBase(_Container_base12* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe _Iterator_base12* CopyIteratorBase(_Iterator_base12* p0, _Iterator_base12* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyIteratorBase(_Iterator_base12* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe cr* CopyCrValue(cr* p0, cr* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyRuntimeError(runtime_error* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe runtime_error* CopyRuntimeError(runtime_error* p0, runtime_error* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyRefCountBase(_Ref_count_base* p0);

	/// <summary>
	/// ConstructStackCS and DestroyStackCS work as a pair over the same StackCS storage.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe StackCS* ConstructStackCS(StackCS* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyStackCS(StackCS* p0);

	/// <summary>
	/// Each client callback type has a Construct import here and a Destroy import below that takes
	/// the same pointer type, so adding a client callback means adding both.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CClient.CCallbackInternal_OnLobbyGameCreated* ConstructClientLobbyGameCreatedCallback(
		CClient.CCallbackInternal_OnLobbyGameCreated* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CClient.CCallbackInternal_OnAvatarImageLoaded* ConstructClientAvatarImageLoadedCallback(
		CClient.CCallbackInternal_OnAvatarImageLoaded* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CClient.CCallbackInternal_OnP2PSessionConnectFail* ConstructClientP2PSessionConnectFailCallback(
		CClient.CCallbackInternal_OnP2PSessionConnectFail* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CClient.CCallbackInternal_OnIPCFailure* ConstructClientIPCFailureCallback(
		CClient.CCallbackInternal_OnIPCFailure* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CClient.CCallbackInternal_OnSteamShutdown* ConstructClientSteamShutdownCallback(
		CClient.CCallbackInternal_OnSteamShutdown* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CClient.CCallbackInternal_OnGameOverlayActivated* ConstructClientGameOverlayActivatedCallback(
		CClient.CCallbackInternal_OnGameOverlayActivated* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyClientLobbyGameCreatedCallback(CClient.CCallbackInternal_OnLobbyGameCreated* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyClientAvatarImageLoadedCallback(CClient.CCallbackInternal_OnAvatarImageLoaded* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyClientP2PSessionConnectFailCallback(CClient.CCallbackInternal_OnP2PSessionConnectFail* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyClientIPCFailureCallback(CClient.CCallbackInternal_OnIPCFailure* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyClientSteamShutdownCallback(CClient.CCallbackInternal_OnSteamShutdown* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyClientGameOverlayActivatedCallback(CClient.CCallbackInternal_OnGameOverlayActivated* p0);

	/// <summary>
	/// Server callback objects follow the same Construct and Destroy pairing as the client ones,
	/// with one pair per CServer callback type.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CServer.CCallbackInternal_OnSteamServersConnected* ConstructServerConnectedCallback(
		CServer.CCallbackInternal_OnSteamServersConnected* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CServer.CCallbackInternal_OnSteamServersConnectFailure* ConstructServerConnectFailureCallback(
		CServer.CCallbackInternal_OnSteamServersConnectFailure* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CServer.CCallbackInternal_OnSteamServersDisconnected* ConstructServerDisconnectedCallback(
		CServer.CCallbackInternal_OnSteamServersDisconnected* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CServer.CCallbackInternal_OnPolicyResponse* ConstructServerPolicyResponseCallback(
		CServer.CCallbackInternal_OnPolicyResponse* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CServer.CCallbackInternal_OnGSClientApprove* ConstructServerClientApproveCallback(
		CServer.CCallbackInternal_OnGSClientApprove* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CServer.CCallbackInternal_OnGSClientDeny* ConstructServerClientDenyCallback(
		CServer.CCallbackInternal_OnGSClientDeny* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CServer.CCallbackInternal_OnGSClientKick* ConstructServerClientKickCallback(
		CServer.CCallbackInternal_OnGSClientKick* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CServer.CCallbackInternal_OnP2PSessionRequest* ConstructServerP2PSessionRequestCallback(
		CServer.CCallbackInternal_OnP2PSessionRequest* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CServer.CCallbackInternal_OnP2PSessionConnectFail* ConstructServerP2PSessionConnectFailCallback(
		CServer.CCallbackInternal_OnP2PSessionConnectFail* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerConnectedCallback(CServer.CCallbackInternal_OnSteamServersConnected* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerConnectFailureCallback(CServer.CCallbackInternal_OnSteamServersConnectFailure* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerDisconnectedCallback(CServer.CCallbackInternal_OnSteamServersDisconnected* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerPolicyResponseCallback(CServer.CCallbackInternal_OnPolicyResponse* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerClientApproveCallback(CServer.CCallbackInternal_OnGSClientApprove* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerClientDenyCallback(CServer.CCallbackInternal_OnGSClientDeny* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerClientKickCallback(CServer.CCallbackInternal_OnGSClientKick* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerP2PSessionRequestCallback(CServer.CCallbackInternal_OnP2PSessionRequest* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyServerP2PSessionConnectFailCallback(CServer.CCallbackInternal_OnP2PSessionConnectFail* p0);

	/// <summary>
	/// Stats callbacks pair the same way; unlike the client, server and lobby destroy imports,
	/// these two destroy imports have no DllImport and have native bodies in this module.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CStats.CCallbackInternal_OnUserStatsReceived* ConstructStatsReceivedCallback(
		CStats.CCallbackInternal_OnUserStatsReceived* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CStats.CCallbackInternal_OnUserStatsStored* ConstructStatsStoredCallback(
		CStats.CCallbackInternal_OnUserStatsStored* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyStatsReceivedCallback(CStats.CCallbackInternal_OnUserStatsReceived* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DestroyStatsStoredCallback(CStats.CCallbackInternal_OnUserStatsStored* p0);

	/// <summary>
	/// Lobby callbacks use the same pairing, with one Construct and one Destroy import for each
	/// CLobby callback type.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CLobby.CCallbackInternal_OnDataUpdatedCallback* ConstructLobbyDataUpdatedCallback(
		CLobby.CCallbackInternal_OnDataUpdatedCallback* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe CLobby.CCallbackInternal_OnGameServerCreated* ConstructLobbyGameServerCreatedCallback(
		CLobby.CCallbackInternal_OnGameServerCreated* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CLobby.CCallbackInternal_OnPersonaStateChange* ConstructLobbyPersonaStateChangeCallback(
		CLobby.CCallbackInternal_OnPersonaStateChange* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CLobby.CCallbackInternal_OnDataUpdate* ConstructLobbyDataUpdateCallback(
		CLobby.CCallbackInternal_OnDataUpdate* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CLobby.CCallbackInternal_OnChatUpdate* ConstructLobbyChatUpdateCallback(
		CLobby.CCallbackInternal_OnChatUpdate* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CLobby.CCallbackInternal_OnChatMsg* ConstructLobbyChatMsgCallback(
		CLobby.CCallbackInternal_OnChatMsg* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLobbyDataUpdatedCallback(CLobby.CCallbackInternal_OnDataUpdatedCallback* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLobbyGameServerCreatedCallback(CLobby.CCallbackInternal_OnGameServerCreated* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLobbyPersonaStateChangeCallback(CLobby.CCallbackInternal_OnPersonaStateChange* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLobbyDataUpdateCallback(CLobby.CCallbackInternal_OnDataUpdate* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLobbyChatUpdateCallback(CLobby.CCallbackInternal_OnChatUpdate* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLobbyChatMsgCallback(CLobby.CCallbackInternal_OnChatMsg* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ej* GetEiLink(ei* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ei* ConstructEiValue(ei* p0);

	/// <summary>
	/// The bool result crosses as a single byte (U1), which matches a one-byte native bool rather
	/// than a four-byte Win32 BOOL; the other bool-returning imports here use the same marshalling.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe bool EqualsEkValue(ek* p0, ek* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ei* InsertEiValueWithString(
		el* p0,
		ei* p1,
		basic_string* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ei* InsertEiValue(el* p0, ei* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyElValue(el* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe BufferBlockB* CopyBufferBlockB(
		BufferBlockB* p0,
		BufferBlockB* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe tyti.vdf.basic_object* GetVdfObject(em* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool EqualsEnValue(en* p0, en* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ep* InsertEpValueWithString(
		eo* p0,
		ep* p1,
		basic_string* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ep* InsertEpValue(eo* p0, ep* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyEoValue(eo* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe basic_string* GetBufferBlockAString(
		BufferBlockA* p0,
		basic_string* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe BufferBlockA* CopyBufferBlockA(BufferBlockA* p0, BufferBlockA* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyEuValue(
		eu* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe sbyte* GetNativeStringChars(basic_string* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe basic_string* CopyNativeString(basic_string* p0, basic_string* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyNativeString(basic_string* p0);

	/// <summary>
	/// ConstructNativeString has four overloads: one copying from another basic_string, one from an
	/// sbyte pointer, one from an sbyte pointer with a ulong count, and one with no source.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe basic_string* ConstructNativeString(basic_string* p0, basic_string* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe basic_string* ConstructNativeString(basic_string* p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe basic_string* ConstructNativeString(basic_string* p0, sbyte* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe basic_string* ConstructNativeString(basic_string* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe basic_string* AssignNativeString(basic_string* p0, basic_string* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DestroyEfValue(ef* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ef* ConstructEfValue(
		ef* p0,
		sbyte* p1,
		int p2,
		int p3,
		int p4);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyGiValue(gi* p0);

	/// <summary>
	/// DestroyGoValue is the module's own native code, so it is imported from the module's native
	/// half.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern unsafe void DestroyGoValue(go* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyHdStorage(hd._Bxty* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyHeStorage(he._Bxty* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe eu* CopyEuValue(eu* p0, eu* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyHkValue(
		hk* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyHqValue(hq* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe basic_string* MoveNativeString(basic_string* p0, basic_string* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe es* ConstructEsValue(es* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyEsValue(es* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void RegisterEsCallback(es* p0, ulong p1, CLobby* p2, a.cd p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe er* ConstructErValue(er* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyErValue(er* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void RegisterErCallback(er* p0, ulong p1, CLobby* p2, a.ce p3);

	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe bool IsErRegistered(er* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe eq* ConstructEqValue(eq* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyEqValue(eq* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void RegisterEqCallback(eq* p0, ulong p1, CLobby* p2, a.cf p3);

	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool IsEqRegistered(eq* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe tyti.vdf.basic_object* ConstructVdfObject(tyti.vdf.basic_object* p0, ef* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLkValue(lk* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyLgValue(lg* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe BufferBlockB* AssignBufferBlockB(
		BufferBlockB* p0,
		BufferBlockB* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe BufferBlockB* MoveBufferBlockB(
		BufferBlockB* p0,
		BufferBlockB* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe BufferBlockB* ConstructBufferBlockB(
		BufferBlockB* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyEmValue(em* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe BufferBlockA* AssignBufferBlockA(
		BufferBlockA* p0,
		BufferBlockA* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe BufferBlockA* MoveBufferBlockA(
		BufferBlockA* p0,
		BufferBlockA* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe BufferBlockA* ConstructBufferBlockA(BufferBlockA* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyMbValue(mb* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void DestroyNhValue(nh* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe em* CopyEmValue(em* p0, em* p1);

	/// <summary>
	/// In Steamworks these interface accessors can return null before SteamAPI_Init or
	/// SteamGameServer_Init has succeeded, so callers should test the pointer before calling
	/// through it.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamMatchmaking* SteamMatchmaking();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ISteamRemoteStorage* SteamRemoteStorage();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ISteamUserStats* SteamUserStats();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* GetServerName(gameserveritem_t* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ushort GetServerConnectionPort(servernetadr_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetServerIP(servernetadr_t* p0);

	/// <summary>
	/// Standard C strncpy: it copies at most p2 bytes and pads with zero bytes when the source is
	/// shorter, but writes no terminator when the source fills all p2 bytes, so callers that rely
	/// on a terminated result must place one themselves.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe MatchMakingKeyValuePair_t* ConstructKeyValuePair(MatchMakingKeyValuePair_t* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ISteamMatchmakingServers* SteamMatchmakingServers();

	/// <summary>
	/// ConstructSteamID has an overload with no value and one taking a 64-bit id; SteamIDToUInt64
	/// reads the 64-bit value back out, and HandleGSClientApprove uses it directly on a callback
	/// struct.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CSteamID* ConstructSteamID(CSteamID* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ISteamNetworking* SteamGameServerNetworking();

	/// <summary>
	/// Returns the game server's Steam ID as its raw 64-bit value rather than as a CSteamID object.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern ulong SteamGameServer_GetSteamID();

	/// <summary>
	/// Steamworks delivers queued game-server callbacks on the thread that calls this, so handlers
	/// registered for them run on that thread.
	/// </summary>
	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void SteamGameServer_RunCallbacks();

	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void SteamGameServer_Shutdown();

	/// <summary>
	/// Returns a one-byte bool; p5 is an sbyte pointer, so a managed string must first become
	/// bytes, for example through GetUtf8Bytes with a trailing zero byte added.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool SteamGameServer_Init(uint p0, ushort p1, ushort p2, ushort p3, EServerMode p4, sbyte* p5);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe ISteamGameServer* SteamGameServer();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamFriends* SteamFriends();

	/// <summary>
	/// Kernel32 Sleep takes a time in milliseconds; a value of 0 gives up the rest of the current
	/// time slice.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamNetworking* SteamNetworking();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CSteamID* ConstructSteamID(CSteamID* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe ulong SteamIDToUInt64(CSteamID* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern unsafe int atoi(sbyte* p0);

	[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RegCloseKey(HKEY__* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint GetSteamAccountID(CSteamID* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamUser* SteamUser();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int RegQueryValueExA(
		HKEY__* p0,
		sbyte* p1,
		uint* p2,
		uint* p3,
		byte* p4,
		uint* p5);

	/// <summary>
	/// RegOpenKeyExA writes the opened key through p4 and returns 0 on success; a key opened this
	/// way is released with RegCloseKey, and RegQueryValueExA reads values from it using ANSI names
	/// in between.
	/// </summary>
	[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int RegOpenKeyExA(
		HKEY__* p0,
		sbyte* p1,
		uint p2,
		uint p3,
		HKEY__** p4);

	/// <summary>
	/// Shuts down the client API started by SteamAPI_Init; the game-server side has its own
	/// SteamGameServer_Shutdown.
	/// </summary>
	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void SteamAPI_Shutdown();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamApps* SteamApps();

	/// <summary>
	/// Client-side counterpart of SteamGameServer_RunCallbacks: it dispatches pending client
	/// callbacks on the calling thread.
	/// </summary>
	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void SteamAPI_RunCallbacks();

	/// <summary>
	/// InitializeCriticalSection and DeleteCriticalSection bracket the life of one
	/// _RTL_CRITICAL_SECTION; the section must not be owned or awaited by any thread when it is
	/// deleted.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamUtils* SteamUtils();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ISteamClient* SteamClient();

	/// <summary>
	/// Returns false when the client API cannot start, for example when the Steam client is not
	/// running; the result is a one-byte bool.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool SteamAPI_Init();

	/// <summary>
	/// Returns the id of the button the user pressed, or 0 on failure; p3 carries the MB_* style
	/// flags.
	/// </summary>
	[DllImport("USER32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

	/// <summary>
	/// Returns true when Steam will relaunch the program through the client, in which case the
	/// caller is expected to exit; p0 is the app id.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("steam_api64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern bool SteamAPI_RestartAppIfNecessary(uint p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void OutputDebugStringA(sbyte* p0);

	/// <summary>
	/// Sized operator delete from the module's native library; each Delete* method passes the byte
	/// size of the object it frees, and that size has to match the native allocation.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void delete(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("cytevan.steam.native")]
	internal static extern unsafe void* @new(ulong p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DeleteArray(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// The C runtime's _cexit runs exit-time cleanup such as atexit handlers and stream flushing,
	/// then returns instead of ending the process; RunNativeExitCallback calls it only while
	/// CRuntimeExitPending is set.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void _cexit();

	/// <summary>
	/// abort and terminate both end the process without returning to the caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void terminate();

	/// <summary>
	/// Encoding.UTF8.GetBytes throws ArgumentNullException on null and appends no zero byte; for
	/// example "aé" gives three bytes, 0x61 0xC3 0xA9, so a native char* caller needs an extra
	/// terminator.
	/// </summary>
	internal static byte[] GetUtf8Bytes(string @string)
	{
		return Encoding.UTF8.GetBytes(@string);
	}

	/// <summary>
	/// Messages of every severity go to OutputDebugStringA, which shows them only in an attached
	/// debugger or a debug-output viewer; pchDebugText must be zero-terminated.
	/// </summary>
	internal static unsafe void SteamAPIDebugTextHook(int nSeverity, sbyte* pchDebugText)
	{
		OutputDebugStringA(pchDebugText);
	}

	/// <summary>
	/// Deleting pattern: the object is always destroyed, and its 96-byte storage is freed only when
	/// bit 0 of flags is set. With flags 0 the memory stays with the caller; with 1 or 3 it is
	/// released. The returned pointer is t either way, so after a freeing call it must not be
	/// dereferenced.
	/// </summary>
	internal unsafe static void* DeleteClient([In][Out] CClient* t, uint flags)
	{
		DestroyClient(t);
		if ((flags & 1) != 0)
		{
			delete(t, 96uL);
		}
		return t;
	}

	/// <summary>
	/// Destroys the block by treating its storage as an eo; DestroyBufferBlockB does the same with
	/// el, and DestroyBufferBlockC with lk.
	/// </summary>
	internal unsafe static void DestroyBufferBlockA([In][Out] BufferBlockA* t)
	{
		DestroyEoValue((eo*)t);
	}

	internal unsafe static void DestroyBufferBlockB([In][Out] BufferBlockB* t)
	{
		DestroyElValue((el*)t);
	}

	/// <summary>
	/// No null check on WClient._cur is made here, unlike the lobby forwards, which skip work while
	/// WLobby.inited is false; a client wrapper has to be current before these callbacks arrive.
	/// </summary>
	internal static void ForwardIPCFailure()
	{
		WClient._cur.onIPCFailure();
	}

	internal static void ForwardSteamShutdown()
	{
		WClient._cur.onSteamShutdown();
	}

	internal static void ForwardP2PSessionConnectFail(long remoteID)
	{
		WClient._cur.onP2PSessionConnectFail(remoteID);
	}

	/// <summary>
	/// The U1 marshalling means native callers pass a one-byte bool here.
	/// </summary>
	internal static void ForwardGameOverlayActivated([MarshalAs(UnmanagedType.U1)] bool active)
	{
		WClient._cur.onGameOverlayActivated(active);
	}

	/// <summary>
	/// Same deleting pattern as DeleteClient, applied to a 144-byte CServer.
	/// </summary>
	internal unsafe static void* DeleteServer([In][Out] CServer* t, uint flags)
	{
		DestroyServer(t);
		if ((flags & 1) != 0)
		{
			delete(t, 144uL);
		}
		return t;
	}

	/// <summary>
	/// The server forwards all call through WServer._cur without checks, so the server wrapper has
	/// to be current before server callbacks are dispatched.
	/// </summary>
	internal static void ForwardServerConnected()
	{
		WServer._cur.onConnected();
	}

	internal static void ForwardPolicyResponse([MarshalAs(UnmanagedType.U1)] bool bVAC)
	{
		WServer._cur.onPolicyResponse(bVAC);
	}

	internal static void ForwardServerDisconnected()
	{
		WServer._cur.onDisconnected();
	}

	internal static void ForwardServerConnectFailure()
	{
		WServer._cur.onConnectFailure();
	}

	/// <summary>
	/// HandleGSClientApprove reaches the same onAuthCompleted with bAuth fixed at true.
	/// </summary>
	internal static void ForwardAuthCompleted([MarshalAs(UnmanagedType.U1)] bool bAuth, long clientID)
	{
		WServer._cur.onAuthCompleted(bAuth, clientID);
	}

	internal static void TouchServerInstance(long clientID)
	{
		_ = WServer._cur;
	}

	internal static void ForwardServerP2PSessionConnectFail(long clientID)
	{
		WServer._cur.onP2PSessionConnectFail(clientID);
	}

	/// <summary>
	/// Only the server index is passed on to the browser wrapper.
	/// </summary>
	internal unsafe static void ForwardServerFailedToRespond([In][Out] void* hReq, int iServer)
	{
		WServerBrowser._cur.onServerFailedToRespond(iServer);
	}

	internal unsafe static void ForwardRefreshComplete([In][Out] void* hReq, [In] EMatchMakingServerResponse response)
	{
		WServerBrowser._cur.onRefreshComplete();
	}

	/// <summary>
	/// ok is passed on unchanged; HandlePlayersFailedToRespond and HandlePlayersRefreshComplete
	/// reach the same _onPlayersEndRequest with false and true.
	/// </summary>
	internal static void ForwardPlayersEndRequest([In][MarshalAs(UnmanagedType.U1)] bool ok)
	{
		WServerBrowser._cur._onPlayersEndRequest(ok);
	}

	/// <summary>
	/// Rules counterpart of ForwardPlayersEndRequest; HandleRulesFailedToRespond and
	/// HandleRulesRefreshComplete reach _onRulesEndRequest with false and true.
	/// </summary>
	internal static void ForwardRulesEndRequest([In][MarshalAs(UnmanagedType.U1)] bool ok)
	{
		WServerBrowser._cur._onRulesEndRequest(ok);
	}

	/// <summary>
	/// Reads the first four bytes of the callback struct as the match count, which in Steamworks is
	/// the first field, m_nLobbiesMatching; nothing is forwarded while WLobby.inited is false.
	/// </summary>
	internal unsafe static void ForwardLobbyMatchList([In][Out] LobbyMatchList_t* pCallback, [In][MarshalAs(UnmanagedType.U1)] bool bIOFailure)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onMatchList(*(int*)pCallback, bIOFailure);
		}
	}

	/// <summary>
	/// The first eight bytes of LobbyDataUpdate_t hold the lobby's 64-bit Steam ID;
	/// ForwardLobbyDataUpdate reads the same field but calls onDataUpdate instead of onDataUpdated.
	/// </summary>
	internal unsafe static void ForwardLobbyDataUpdated([In] LobbyDataUpdate_t* pCallback)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onDataUpdated(*(long*)pCallback);
		}
	}

	internal unsafe static void ForwardLobbyDataUpdate([In] LobbyDataUpdate_t* pCallback)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onDataUpdate(*(long*)pCallback);
		}
	}

	/// <summary>
	/// LobbyChatUpdate_t also starts with the lobby's 64-bit id, so only that id reaches
	/// onChatUpdate and the rest of the struct is not passed on.
	/// </summary>
	internal unsafe static void ForwardLobbyChatUpdate([In] LobbyChatUpdate_t* pCallback)
	{
		if (WLobby.inited)
		{
			WLobby._cur.onChatUpdate(*(long*)pCallback);
		}
	}

	internal unsafe static void HandleClientLobbyGameCreated([In][Out] CClient* t, [In] LobbyGameCreated_t* pParam)
	{
	}

	internal unsafe static void HandleAvatarImageLoaded([In][Out] CClient* t, [In] AvatarImageLoaded_t* pParam)
	{
	}

	/// <summary>
	/// The first byte of GameOverlayActivated_t is read as the active flag, and any nonzero value
	/// counts as true: 1 gives true, 0 gives false, and 2 also gives true.
	/// </summary>
	internal unsafe static void HandleGameOverlayActivated([In][Out] CClient* t, [In] GameOverlayActivated_t* pParam)
	{
		WClient._cur.onGameOverlayActivated(*(sbyte*)pParam != 0);
	}

	/// <summary>
	/// The struct's leading CSteamID is converted to its raw 64-bit value; the ulong-to-long cast
	/// keeps all bits, so an id of 2^64 - 1 would reach onAuthCompleted as -1.
	/// </summary>
	internal unsafe static void HandleGSClientApprove([In][Out] CServer* t, [In] GSClientApprove_t* pParam)
	{
		long nSteamID = (long)SteamIDToUInt64((CSteamID*)pParam);
		WServer._cur.onAuthCompleted(true, nSteamID);
	}

	/// <summary>
	/// Does the same as ForwardServerFailedToRespond, with a CServerBrowser pointer in front; both
	/// reach the same WServerBrowser._cur method with only iServer.
	/// </summary>
	internal unsafe static void HandleServerFailedToRespond([In][Out] CServerBrowser* t, [In][Out] void* hReq, int iServer)
	{
		WServerBrowser._cur.onServerFailedToRespond(iServer);
	}

	internal unsafe static void HandleRefreshComplete([In][Out] CServerBrowser* t, [In][Out] void* hReq, [In] EMatchMakingServerResponse response)
	{
		WServerBrowser._cur.onRefreshComplete();
	}

	internal unsafe static void HandleServerResponded([In][Out] CServerBrowser* t, [In] gameserveritem_t* server)
	{
	}

	internal unsafe static void HandlePingFailed([In][Out] CServerBrowser* t)
	{
	}

	/// <summary>
	/// Passes name, score and time played on to ForwardPlayerDetails unchanged; only the
	/// CServerBrowser pointer is left behind.
	/// </summary>
	internal unsafe static void HandlePlayerDetails([In][Out] CServerBrowser* t, sbyte* pchName, int nScore, float flTimePlayed)
	{
		ForwardPlayerDetails(pchName, nScore, flTimePlayed);
	}

	/// <summary>
	/// Failed and completed player requests share one end handler and differ only in the bool:
	/// false here, true in HandlePlayersRefreshComplete.
	/// </summary>
	internal unsafe static void HandlePlayersFailedToRespond([In][Out] CServerBrowser* t)
	{
		WServerBrowser._cur._onPlayersEndRequest(false);
	}

	internal unsafe static void HandlePlayersRefreshComplete([In][Out] CServerBrowser* t)
	{
		WServerBrowser._cur._onPlayersEndRequest(true);
	}

	/// <summary>
	/// Each rule and value pair goes to ForwardServerRule; the rules request ends through
	/// HandleRulesFailedToRespond or HandleRulesRefreshComplete.
	/// </summary>
	internal unsafe static void HandleServerRule([In][Out] CServerBrowser* t, sbyte* pchRule, sbyte* pchValue)
	{
		ForwardServerRule(pchRule, pchValue);
	}

	internal unsafe static void HandleRulesFailedToRespond([In][Out] CServerBrowser* t)
	{
		WServerBrowser._cur._onRulesEndRequest(false);
	}

	internal unsafe static void HandleRulesRefreshComplete([In][Out] CServerBrowser* t)
	{
		WServerBrowser._cur._onRulesEndRequest(true);
	}

	/// <summary>
	/// The stats handlers leave out the CStats pointer and pass the raw callback struct to
	/// ForwardUserStatsReceived; HandleUserStatsStored does the same with ForwardUserStatsStored.
	/// </summary>
	internal unsafe static void HandleUserStatsReceived([In][Out] CStats* t, [In] UserStatsReceived_t* pParam)
	{
		ForwardUserStatsReceived(pParam);
	}

	internal unsafe static void HandleUserStatsStored([In][Out] CStats* t, [In] UserStatsStored_t* pParam)
	{
		ForwardUserStatsStored(pParam);
	}

	internal unsafe static void HandleLobbyMatchList([In][Out] CLobby* t, [In] LobbyMatchList_t* pMatchList, [In][MarshalAs(UnmanagedType.U1)] bool bIOFailure)
	{
		*(sbyte*)t = 0;
		// The first byte of t is cleared just before this check, so it is reset even when the
		// result is not forwarded because WLobby.inited is false; the match count comes from the
		// struct's first four bytes, as in ForwardLobbyMatchList.
		if (WLobby.inited)
		{
			WLobby._cur.onMatchList(*(int*)pMatchList, bIOFailure);
		}
	}

	internal unsafe static void HandleLobbyDataUpdated([In][Out] CLobby* t, [In] LobbyDataUpdate_t* pParam)
	{
		// Goes through ForwardLobbyDataUpdated, so the WLobby.inited check there applies to this
		// callback too; HandleLobbyDataUpdate and HandleLobbyChatUpdate reach their checked
		// forwards the same way.
		ForwardLobbyDataUpdated(pParam);
	}

	internal unsafe static void HandlePersonaStateChange([In][Out] CLobby* t, [In] PersonaStateChange_t* pParam)
	{
	}

	internal unsafe static void HandleLobbyCreated([In][Out] CLobby* t, [In] LobbyCreated_t* pCallback, [In][MarshalAs(UnmanagedType.U1)] bool bIOFailure)
	{
		ForwardLobbyCreated(pCallback, bIOFailure);
	}

	internal unsafe static void HandleLobbyEnter([In][Out] CLobby* t, [In] LobbyEnter_t* pCallback, [In][MarshalAs(UnmanagedType.U1)] bool bIOFailure)
	{
		ForwardLobbyEnter(pCallback, bIOFailure);
	}

	internal unsafe static void HandleLobbyGameCreated([In][Out] CLobby* t, [In] LobbyGameCreated_t* pParam)
	{
		ForwardLobbyGameCreated(pParam);
	}

	internal unsafe static void HandleLobbyDataUpdate([In][Out] CLobby* t, [In] LobbyDataUpdate_t* pParam)
	{
		ForwardLobbyDataUpdate(pParam);
	}

	internal unsafe static void HandleLobbyChatUpdate([In][Out] CLobby* t, [In] LobbyChatUpdate_t* pParam)
	{
		ForwardLobbyChatUpdate(pParam);
	}

	internal unsafe static void HandleLobbyChatMsg([In][Out] CLobby* t, [In] LobbyChatMsg_t* pParam)
	{
		ForwardLobbyChatMsg(pParam);
	}

	/// <summary>
	/// Deleting pattern for a 224-byte CLobby; see DeleteClient for how flags decide whether
	/// storage is freed.
	/// </summary>
	internal unsafe static void* DeleteLobby([In][Out] CLobby* t, uint flags)
	{
		DestroyLobby(t);
		if ((flags & 1) != 0)
		{
			delete(t, 224uL);
		}
		return t;
	}

	/// <summary>
	/// gv, gz and hd all end in DestroyHdStorage, while gw, ha and he end in DestroyHeStorage, so
	/// each of these wrappers is a typed entry point to one of two destroy routines.
	/// </summary>
	internal unsafe static void DestroyGvValue([In][Out] gv* t)
	{
		DestroyHdStorage((hd._Bxty*)t);
	}

	internal unsafe static void DestroyGwValue([In][Out] gw* t)
	{
		DestroyHeStorage((he._Bxty*)t);
	}

	internal unsafe static void DestroyGzValue([In][Out] gz* t)
	{
		DestroyHdStorage((hd._Bxty*)t);
	}

	internal unsafe static void DestroyHaValue([In][Out] ha* t)
	{
		DestroyHeStorage((he._Bxty*)t);
	}

	internal unsafe static void DestroyHdValue([In][Out] hd* t)
	{
		DestroyHdStorage((hd._Bxty*)t);
	}

	internal unsafe static void DestroyHeValue([In][Out] he* t)
	{
		DestroyHeStorage((he._Bxty*)t);
	}

	/// <summary>
	/// hw and hx hand their storage to DestroyHkValue and DestroyHqValue.
	/// </summary>
	internal unsafe static void DestroyHwValue([In][Out] hw* t)
	{
		DestroyHkValue((hk*)t);
	}

	internal unsafe static void DestroyHxValue([In][Out] hx* t)
	{
		DestroyHqValue((hq*)t);
	}

	internal unsafe static void DestroyBufferBlockC([In][Out] BufferBlockC* t)
	{
		DestroyLkValue((lk*)t);
	}

	internal unsafe static void DestroyLsValue([In][Out] ls* t)
	{
		DestroyMbValue((mb*)t);
	}

	/// <summary>
	/// Deleting pattern for a 160-byte VDF object: DestroyVdfObject always runs, and storage is
	/// freed only when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DeleteVdfObject([In][Out] tyti.vdf.basic_object* t, uint flags)
	{
		DestroyVdfObject(t);
		if ((flags & 1) != 0)
		{
			delete(t, 160uL);
		}
		return t;
	}

	internal unsafe static void DestroyNgValue([In][Out] ng* t)
	{
		DestroyNhValue((nh*)t);
	}

	/// <summary>
	/// np and nr go to the container-base destroyer, nq and ns to the iterator-base destroyer, and
	/// oc to the reference-count-base destroyer.
	/// </summary>
	internal unsafe static void DestroyNpValue([In][Out] np* t)
	{
		DestroyContainerBase((_Container_base12*)t);
	}

	internal unsafe static void DestroyNqValue([In][Out] nq* t)
	{
		DestroyIteratorBase((_Iterator_base12*)t);
	}

	internal unsafe static void DestroyNrValue([In][Out] nr* t)
	{
		DestroyContainerBase((_Container_base12*)t);
	}

	internal unsafe static void DestroyNsValue([In][Out] ns* t)
	{
		DestroyIteratorBase((_Iterator_base12*)t);
	}

	internal unsafe static void DestroyOcValue([In][Out] oc* t)
	{
		DestroyRefCountBase((_Ref_count_base*)t);
	}

	/// <summary>
	/// Deleting pattern for a 32-byte basic_string: with flags 0 the string is destroyed but its
	/// storage stays with the caller.
	/// </summary>
	internal unsafe static void* DeleteNativeString([In][Out] basic_string* t, uint flags)
	{
		DestroyNativeString(t);
		if ((flags & 1) != 0)
		{
			delete(t, 32uL);
		}
		return t;
	}

	/// <summary>
	/// Deleting pattern for an 8-byte lg object.
	/// </summary>
	internal unsafe static void* DeleteLgValue([In][Out] lg* t, uint flags)
	{
		DestroyLgValue(t);
		if ((flags & 1) != 0)
		{
			delete(t, 8uL);
		}
		return t;
	}

	/// <summary>
	/// Builds the exception that keeps both the load failure and the failure raised while cleaning
	/// up after it; nestedException is null when the cleanup threw something that is not an
	/// Exception.
	/// </summary>
	internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Wraps a load-failure message; the two-argument overload below also keeps the cause, which is
	/// null when the cause was not an Exception.
	/// </summary>
	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Handlers added here run through ModuleUninitializer; OnUnloadRegistrationFailure uses this
	/// to hook up OnAppDomainUnload.
	/// </summary>
	internal static void AddUninitializerHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Compares the stored reason value with 1: a value of 2 or 3 gives true, while 0 or 1 gives
	/// false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		return __scrt_native_dllmain_reason > 1;
	}

	[SecuritySafeCritical]
	internal unsafe static int KeepCookieAlive([In][Out] void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Trace after RunNativeExitCallback: ProcessExitListBuilt and NativeStarted are false, and if
	/// CRuntimeExitPending was set the startup state is uninitialized too, so the result then
	/// equals HasNativePart(); if CRuntimeExitPending was clear, it depends on the startup state
	/// left in place.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunNativeExit()
	{
		// True when HasPerProcessPart holds and ProcessExitListBuilt is clear, or when
		// HasNativePart holds, NativeStarted is clear and native startup is still uninitialized.
		return (HasPerProcessPart() && !ProcessExitListBuilt) || (HasNativePart() && !NativeStarted && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	/// <summary>
	/// Reports DefaultDomainStarted alone; the native startup state is not looked at.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeInitialized()
	{
		return DefaultDomainStarted;
	}

	/// <summary>
	/// With UnloadRegistered at 0, OnAppDomainUnload returns before it touches ShutdownStarted or
	/// LoadCount.
	/// </summary>
	internal static void ResetUnloadRegistered()
	{
		UnloadRegistered = 0;
	}

	/// <summary>
	/// After this reset, the next OnAppDomainUnload sees 0 in its Interlocked.Exchange and can run
	/// the exit work again.
	/// </summary>
	internal static void ResetShutdownStarted()
	{
		ShutdownStarted = 0;
	}

	internal static void ResetNativeExitPending()
	{
		NativeExitPending = false;
	}

	internal static void ResetAppDomainLoadProgress()
	{
		AppDomainLoadProgress = Progress.NotStarted;
	}

	internal static void ResetModuleLoadProgress()
	{
		ModuleLoadProgress = Progress.NotStarted;
	}

	internal static void ResetAppDomainUnloadProgress()
	{
		AppDomainUnloadProgress = Progress.NotStarted;
	}

	internal static void ResetModuleUnloadProgress()
	{
		ModuleUnloadProgress = Progress.NotStarted;
	}

	/// <summary>
	/// The message is stored first, so if InitializeDefaultAppDomain throws, GetHandleTarget on the
	/// same LanguageSupport yields this text in place of the generic load message.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void OnDefaultAppDomainInitFailure([In][Out] LanguageSupport* t)
	{
		SetHandleTarget((gcroot*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomain();
	}

	/// <summary>
	/// Uses the same order as OnDefaultAppDomainInitFailure: the message is stored before
	/// AddUninitializerHandler runs, so a failure while registering OnAppDomainUnload is reported
	/// with it.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void OnUnloadRegistrationFailure([In][Out] LanguageSupport* t)
	{
		SetHandleTarget((gcroot*)t, "The C++ module failed to load during registration for the unload events.\n");
		AddUninitializerHandler(OnAppDomainUnload);
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int RunNativeExitCallback([In][Out] void* cookie)
	{
		// Runs the native exit callbacks first, then clears ProcessExitListBuilt so
		// ShouldRunNativeExit no longer selects the first branch.
		_exit_callback();
		ProcessExitListBuilt = false;
		// _cexit runs only when CRuntimeExitPending is set, and CRuntimeExitPending is cleared
		// afterwards, so a second call does not run the C runtime exit again.
		if (CRuntimeExitPending)
		{
			_cexit();
			// Marking startup uninitialized here lets the second clause of ShouldRunNativeExit
			// become true again once NativeStarted is cleared below.
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			CRuntimeExitPending = false;
		}
		// NativeStarted is cleared whether or not _cexit ran.
		NativeStarted = false;
		return 0;
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnAppDomainUnload(object sender, [In][Out] EventArgs e)
	{
		// Both conditions must hold: UnloadRegistered is nonzero, and this call is the first to
		// swap ShutdownStarted from 0 to 1. With LoadCount at 2 the decrement leaves 1 and only
		// the app exit callback runs; at 1 it reaches 0 and RunLastDomainExit follows.
		if (UnloadRegistered != 0 && Interlocked.Exchange(ref ShutdownStarted, 1) == 0)
		{
			// The decrement comes before the app exit callbacks, but RunLastDomainExit runs after
			// them; only the caller that brings LoadCount to zero runs it.
			bool lastUnload = Interlocked.Decrement(ref LoadCount) == 0;
			RunAppExitCallback();
			if (lastUnload)
			{
				RunLastDomainExit();
			}
		}
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void HandleLoadFailureUnload([In][Out] LanguageSupport* t, Exception innerException)
	{
		// Runs the same decrement and exit steps as OnAppDomainUnload but skips the
		// UnloadRegistered and ShutdownStarted checks; if these steps succeed the method returns
		// and the caller throws the load exception, and if they fail the nested exception takes
		// its place.
		try
		{
			bool lastUnload = Interlocked.Decrement(ref LoadCount) == 0;
			RunAppExitCallback();
			if (lastUnload)
			{
				RunLastDomainExit();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedLoadException(innerException, ex);
		}
		catch
		{
			ThrowNestedLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* InitLanguageSupport([In][Out] LanguageSupport* t)
	{
		// The handle starts with a null target; the message strings stored later with
		// SetHandleTarget stay in it until FreeLanguageSupport releases it.
		AllocHandle((gcroot*)t);
		return t;
	}

	[SecurityCritical]
	internal unsafe static void FreeLanguageSupport([In][Out] LanguageSupport* t)
	{
		// Must follow InitLanguageSupport on the same storage; afterwards the gcroot holds 0.
		FreeHandle((gcroot*)t);
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void LoadNativeModule([In][Out] LanguageSupport* t)
	{
		// Tracks whether this load already incremented LoadCount, so a failed load undoes the
		// count only when it was taken; undoing it without the increment would unbalance the
		// shared counter.
		bool counted = false;
		// Marks the following try as a constrained execution region, so its catch and finally code
		// is prepared ahead of time and can run even under resource pressure.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Sets the failure message before any work is done, so an exception from RunLoadStages
			// is reported with this text unless a later step replaces it.
			SetHandleTarget((gcroot*)t, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The empty try puts the increment inside a finally, where a thread abort cannot land
			// between raising LoadCount and setting counted.
			try
			{
			}
			finally
			{
				// Every successful load adds one to LoadCount; OnAppDomainUnload and
				// HandleLoadFailureUnload each take one back, and whichever brings it to zero runs
				// RunLastDomainExit.
				Interlocked.Increment(ref LoadCount);
				counted = true;
			}
			// All real load work happens here; any exception from it reaches the catches below
			// with counted already true.
			RunLoadStages(t);
		}
		catch (Exception ex)
		{
			// Undoes the load's share of LoadCount before rethrowing, so a domain that failed to
			// load does not keep the count above zero for later unloads.
			if (counted)
			{
				HandleLoadFailureUnload(t, ex);
			}
			// The reported message is whatever the handle holds at this point: the generic text
			// set above or a more specific one stored during loading. If HandleLoadFailureUnload
			// throws, this line is not reached and the nested exception goes out instead.
			ThrowModuleLoadException(GetHandleTarget((gcroot*)t), ex);
		}
		catch
		{
			// This catch-all handles throws that are not Exception objects, so the cause passed on
			// is null.
			if (counted)
			{
				HandleLoadFailureUnload(t, null);
			}
			ThrowModuleLoadException(GetHandleTarget((gcroot*)t), null);
		}
	}

	[SecuritySafeCritical]
	internal unsafe static string GetHandleTarget([In] gcroot* t)
	{
		// The first 8 bytes of a gcroot hold a GCHandle stored as a 64-bit integer; AllocHandle
		// must have run first, or the cast gives an invalid handle.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)t);
		// A null target comes back as null; a target that is not a string makes the cast throw
		// InvalidCastException.
		return (string)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot* SetHandleTarget([In][Out] gcroot* t, [In][Out] string target)
	{
		// Only the target changes; the handle value stored in t stays the same, so the gcroot
		// itself needs no update.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)t);
		handle.Target = target;
		return t;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeHandle([In][Out] gcroot* t)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)t);
		// Free releases the handle; zeroing the storage afterwards means a later GetHandleTarget,
		// SetHandleTarget or FreeHandle on it fails at the IntPtr-to-GCHandle cast instead of
		// using a released handle.
		handle.Free();
		*(long*)t = 0L;
	}

	/// <summary>
	/// Allocates a normal-strength handle with a null target and writes its integer value over the
	/// first eight bytes of t, so each call has to be matched by one FreeHandle before the next
	/// call on the same storage.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot* AllocHandle([In][Out] gcroot* t)
	{
		*(long*)t = ((IntPtr)GCHandle.Alloc(null)).ToInt64();
		return t;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void __ehvec_dtor([In][Out] void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		// The int count is widened to ulong for the overload that does the work; a count of -1
		// would become 18446744073709551615, so count must not be negative.
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	internal unsafe static void TidyFacetRegistrations([In][Out] _Fac_tidy_reg_t* t)
	{
		// Walks the singly linked list from its head; the first field of each node is the next
		// pointer. The head is moved forward before a node is destroyed and freed, so
		// FacetListHead never points at freed memory.
		if (FacetListHead != null)
		{
			do
			{
				_Fac_node* node = FacetListHead;
				FacetListHead = *(_Fac_node**)FacetListHead;
				DestroyFacetNode(node);
				// Each node is freed as 16 bytes, the same size DeleteFacetNode passes.
				delete(node, 16uL);
			}
			while (FacetListHead != null);
		}
	}

	/// <summary>
	/// Deleting pattern for a 16-byte facet node; TidyFacetRegistrations destroys and frees nodes
	/// directly rather than going through this method.
	/// </summary>
	internal unsafe static void* DeleteFacetNode([In][Out] _Fac_node* t, uint flags)
	{
		DestroyFacetNode(t);
		if ((flags & 1) != 0)
		{
			delete(t, 16uL);
		}
		return t;
	}

	internal unsafe static void RegisterExitCleanup()
	{
		// Registers TidyFacetsAtExit with the managed atexit list, so it runs when that list is
		// run at exit.
		_atexit_m(&TidyFacetsAtExit);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetStateObject()
	{
		// Returns the handle boxed as a ValueType, or null when no handle is stored, so callers
		// tell the two cases apart with a null check before unboxing.
		if (StateObjectHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(StateObjectHandle));
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetStateObject(object value)
	{
		// Clears the stored handle before AllocStateObject stores the new value.
		StateObjectHandle = null;
		AllocStateObject(value);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasStateObject()
	{
		// Tests only the result of GetStateObjectTarget; IncrementInitCount, EnsureStateObject and
		// both Try*StateLock methods depend on this test.
		return GetStateObjectTarget() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void IncrementInitCount()
	{
		// The first call after the state object is gone creates a fresh lock object and restarts
		// the count, so three calls from an empty start leave InitCount at 1, then 2, then 3.
		if (!HasStateObject())
		{
			SetStateObject(new object());
			InitCount = 0;
		}
		InitCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void DecrementInitCount()
	{
		// When the count reaches 0, FreeStateObject runs; decrementing more times than
		// incrementing makes the count negative, and FreeStateObject does not run.
		InitCount--;
		if (InitCount == 0)
		{
			FreeStateObject();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterStateLock()
	{
		// Locks on the object from GetStateObjectTarget; a null result makes Monitor.Enter throw,
		// so TryEnterStateLock checks HasStateObject first.
		Monitor.Enter(GetStateObjectTarget());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitStateLock()
	{
		// Monitor.Exit throws SynchronizationLockException when the current thread does not hold
		// the lock on this object, so it has to pair with an earlier EnterStateLock on the same
		// thread and the same state object.
		Monitor.Exit(GetStateObjectTarget());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterStateLock()
	{
		bool result = false;
		// HasStateObject and EnterStateLock each fetch the target separately; the result tells the
		// caller whether a matching TryExitStateLock is owed.
		if (HasStateObject())
		{
			EnterStateLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitStateLock()
	{
		bool result = false;
		// Exits only when a state object exists, mirroring TryEnterStateLock.
		if (HasStateObject())
		{
			ExitStateLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureStateObject()
	{
		// The count goes up even when no state object results, so each call should be balanced by
		// ReleaseInitCount whatever the returned value.
		IncrementInitCount();
		return HasStateObject();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseInitCount()
	{
		DecrementInitCount();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		// When EnsureStateObject reports no state object, the list fields are left untouched and 0
		// is returned.
		if (EnsureStateObject())
		{
			// 256 bytes hold 32 eight-byte function pointers, which is the capacity stored in
			// __exit_list_size_m.
			IntPtr buffer = Marshal.AllocHGlobal(256);
			// Only the encoded pointer is kept, and begin and end are set equal so the list starts
			// empty; DecodePointer has to be applied before either pointer is used.
			__onexitbegin_m = (void**)EncodePointer(buffer.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32uL;
			result = 1;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// Unlike _initatexit_m, this returns 1 even when EnsureStateObject reports no state
		// object, and the list fields then keep their previous values.
		if (EnsureStateObject())
		{
			// Marshal.AllocHGlobal throws OutOfMemoryException on failure rather than returning
			// zero, so what gets encoded here is a real buffer address.
			__onexitbegin_app_domain = (void**)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Gives the handle of the module that defines ThisModule, which ResolveFunctionPointer
		// uses to look up method tokens.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		// The incoming value holds a method token in pointer form, not a callable address. The int
		// cast keeps its low 32 bits, the method is resolved in this module, and its native entry
		// address is returned; for example, a value of 0x06000012 resolves the method with that
		// MethodDef token.
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
	}
}
