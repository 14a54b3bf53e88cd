using System;
using System.Collections.Generic;

namespace CrtImplementationDetails
{
	internal enum Progress
	{
		NotStarted
	}

	/// <summary>
	/// A GCHandle stored as a 64-bit integer.
	/// </summary>
	internal struct gcroot
	{
		internal long handle;
	}

	/// <summary>
	/// The module load's state; its first field holds the message that a failed load reports.
	/// </summary>
	internal struct LanguageSupport
	{
		internal gcroot message;
	}

	/// <summary>
	/// A class of this module, so that its module can be found by type.
	/// </summary>
	internal class ThisModule
	{
	}

	internal class ModuleLoadException : Exception
	{
		internal ModuleLoadException(string message)
			: base(message)
		{
		}

		internal ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Thrown when undoing a failed load fails too; it keeps the second exception beside the
	/// first.
	/// </summary>
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		internal Exception NestedException { get; }

		internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}
	}

	/// <summary>
	/// Runs the module's exit handlers when its AppDomain unloads or the process exits.
	/// </summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += RunHandlers;
			AppDomain.CurrentDomain.ProcessExit += RunHandlers;
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (handlers)
			{
				handlers.Push(handler);
			}
		}

		private void RunHandlers(object sender, EventArgs e)
		{
			// Both events may come; each handler is taken off the stack as it runs, so it runs
			// once, the last added first.
			lock (handlers)
			{
				while (handlers.Count > 0)
				{
					handlers.Pop()(sender, e);
				}
			}
		}
	}
}
