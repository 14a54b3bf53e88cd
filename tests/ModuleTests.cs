/*
 * Drives the module's load, unload and exit-list routines directly, then checks Module1's static
 * fields and a shared log that the exit callbacks append to. All tests but the last change that
 * state only inside a ModuleState scope. LoadWhileDllMainAttaches puts the native part back into
 * an unstarted state during a DllMain attach, so that two tests can see how LoadNativeModule
 * reports a failure.
 */
using System;
using System.Text;
using CrtImplementationDetails;
using Xunit;

// The module's start and exit, run on the module's own static state (see ModuleState).
public unsafe class ModuleTests
{
	/// <summary>
	/// Static and shared by every callback, so each test that reads it clears it first.
	/// </summary>
	private static readonly StringBuilder log = new StringBuilder();

	private static void AppExit() => log.Append("app ");

	private static void ProcessExit() => log.Append("process ");

	private static void First() => log.Append('A');

	private static void Later() => log.Append('B');

	private static void Throwing() => throw new TimeoutException();

	private static Exception LoadWhileDllMainAttaches()
	{
		// A DllMain attach holds the loader lock, so the native part must refuse to start.
		Module1.NativeStarted = false;
		Module1.__scrt_current_native_startup_state = Module1.__scrt_native_startup_state.uninitialized;
		Module1.__scrt_native_dllmain_reason = 1;
		LanguageSupport languageSupport;
		LanguageSupport* t = &languageSupport;
		Module1.InitLanguageSupport(t);
		try
		{
			return Record.Exception(() => Module1.LoadNativeModule(t));
		}
		finally
		{
			// Record.Exception has already caught any throw, so the stack-allocated
			// LanguageSupport is freed whether or not the load failed.
			Module1.FreeLanguageSupport(t);
		}
	}

	[Fact]
	public void TheModuleStartsOnFirstUseAndAFailedStageIsReportedWithTheCountTakenBack()
	{
		// These are read outside ModuleState, so they are the values left by the module's own
		// start on first use.
		Assert.Equal(1, Module1.LoadCount);
		Assert.Equal(1, Module1.UnloadRegistered);
		Assert.True(Module1.IsNativeInitialized());
		using (new ModuleState())
		{
			var e = Assert.IsType<ModuleLoadException>(LoadWhileDllMainAttaches());
			Assert.Equal("The C++ module failed to load while attempting to initialize the default appdomain.\n", e.Message);
			Assert.Equal(1, Module1.LoadCount);
		}
	}

	[Fact]
	public void AFailureWhileUndoingAFailedLoadKeepsBothExceptions()
	{
		using (new ModuleState())
		{
			Module1._initatexit_app_domain();
			// The failed load is expected to run this list while undoing. The report keeps the
			// load failure as InnerException and this TimeoutException as NestedException.
			ModuleState.AddAppDomainExit(&Throwing);
			var e = Assert.IsType<ModuleLoadExceptionHandlerException>(LoadWhileDllMainAttaches());
			Assert.IsType<InvalidOperationException>(e.InnerException);
			Assert.IsType<TimeoutException>(e.NestedException);
		}
	}

	[Fact]
	public void TheExitWorkRunsOnceAppDomainListFirstAndTheProcessListForTheLastDomain()
	{
		using (new ModuleState())
		{
			log.Clear();
			Module1._initatexit_m();
			Module1._atexit_m(&ProcessExit);
			Module1._initatexit_app_domain();
			ModuleState.AddAppDomainExit(&AppExit);
			Module1.LoadCount = 2;
			Module1.DefaultDomainStarted = true;
			Module1.UnloadRegistered = 1;
			Module1.ShutdownStarted = 0;
			Module1.OnAppDomainUnload(null, EventArgs.Empty);
			// A second unload with ShutdownStarted still set adds nothing to the log.
			Module1.OnAppDomainUnload(null, EventArgs.Empty);
			Assert.Equal("app ", log.ToString());
			// The last domain unloads.
			Module1.ShutdownStarted = 0;
			// With ShutdownStarted cleared and the list rebuilt, this unload runs again as the
			// last domain's. It logs the app-domain entry and then the process list's entry.
			Module1._initatexit_app_domain();
			ModuleState.AddAppDomainExit(&AppExit);
			Module1.OnAppDomainUnload(null, EventArgs.Empty);
			Assert.Equal("app app process ", log.ToString());
			Assert.False(Module1.HasStateObject());
		}
	}

	[Fact]
	public void ExitFunctionsRunLastFirstPastTheFirstBlockAndTheStateObjectGoesWithTheList()
	{
		using (new ModuleState())
		{
			log.Clear();
			Assert.Equal(-1, Module1._atexit_m(&First));
			Module1._initatexit_m();
			// Forty entries, 32 First then 8 Later, grow the list to size 64. Run last-registered
			// first, they log 8 B's and then 32 A's.
			for (int i = 0; i < 40; i++)
			{
				Assert.Equal(0, Module1._atexit_m(i < 32 ? &First : &Later));
			}
			Assert.Equal(64uL, Module1.__exit_list_size_m);
			Module1._exit_callback();
			Assert.Equal(new string('B', 8) + new string('A', 32), log.ToString());
			Assert.False(Module1.HasStateObject());
		}
	}

	[Fact]
	public void AMethodTokenResolvesToAPointerThatCallsTheMethod()
	{
		int token = typeof(Module1).GetMethod(nameof(Module1.GetUtf8Bytes), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).MetadataToken;
		var getUtf8Bytes = (delegate*<string, byte[]>)Module1.ResolveFunctionPointer((delegate*<void*>)token);
		Assert.Equal(new byte[] { 0x5a, 0x6f, 0xc3, 0xab }, getUtf8Bytes("Zoë"));
	}
}
