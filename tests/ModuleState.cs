using System;

/// <summary>
/// Saves the module's static state and puts it back when disposed, so that a test runs the
/// module's start and exit work on exit lists and a state object of its own.
/// </summary>
internal sealed unsafe class ModuleState : IDisposable
{
	private readonly void** processBegin = Module1.__onexitbegin_m, processEnd = Module1.__onexitend_m;
	private readonly void** appBegin = Module1.__onexitbegin_app_domain, appEnd = Module1.__onexitend_app_domain;
	private readonly ulong processSize = Module1.__exit_list_size_m, appSize = Module1.__exit_list_size_app_domain;
	private readonly void* stateObject = Module1.StateObjectHandle;
	private readonly int initCount = Module1.InitCount, loads = Module1.LoadCount;
	private readonly int shutdownStarted = Module1.ShutdownStarted, unloadRegistered = Module1.UnloadRegistered;
	private readonly bool processExitListBuilt = Module1.ProcessExitListBuilt, cRuntimeExitPending = Module1.CRuntimeExitPending;
	private readonly bool nativeStarted = Module1.NativeStarted, defaultDomainStarted = Module1.DefaultDomainStarted;
	private readonly Module1.__scrt_native_startup_state startupState = Module1.__scrt_current_native_startup_state;

	internal ModuleState()
	{
		Module1.__onexitbegin_m = Module1.__onexitend_m = null;
		Module1.__onexitbegin_app_domain = Module1.__onexitend_app_domain = null;
		Module1.StateObjectHandle = null;
		Module1.InitCount = 0;
	}

	public void Dispose()
	{
		Module1.__onexitbegin_m = processBegin;
		Module1.__onexitend_m = processEnd;
		Module1.__exit_list_size_m = processSize;
		Module1.__onexitbegin_app_domain = appBegin;
		Module1.__onexitend_app_domain = appEnd;
		Module1.__exit_list_size_app_domain = appSize;
		Module1.StateObjectHandle = stateObject;
		Module1.InitCount = initCount;
		Module1.LoadCount = loads;
		Module1.ShutdownStarted = shutdownStarted;
		Module1.UnloadRegistered = unloadRegistered;
		Module1.ProcessExitListBuilt = processExitListBuilt;
		Module1.CRuntimeExitPending = cRuntimeExitPending;
		Module1.NativeStarted = nativeStarted;
		Module1.DefaultDomainStarted = defaultDomainStarted;
		Module1.__scrt_current_native_startup_state = startupState;
		Module1.__scrt_native_dllmain_reason = uint.MaxValue;
	}

	/// <summary>
	/// Appends fn to the app-domain exit list, which the module gives no adding function.
	/// </summary>
	internal static void AddAppDomainExit(delegate*<void> fn)
	{
		void** end = (void**)Module1.DecodePointer(Module1.__onexitend_app_domain);
		*end = (void*)fn;
		Module1.__onexitend_app_domain = (void**)Module1.EncodePointer(end + 1);
	}
}
