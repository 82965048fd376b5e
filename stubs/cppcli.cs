// Stand-in for the C++/CLI runtime's module plumbing (<CrtImplementationDetails>) that
// Module1.CrtAndOpenCv.cs drives: the language-support object, the module marker, the load
// progress, the DllMain, vcclrit and startup state, the exit lists and the helpers they call.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace CrtImplementationDetails
{
	internal class Progress
	{
		internal enum State { Uninitialized, Started, Finished }
	}
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }
	internal class ThisModule { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot { }

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal unsafe partial class Module1
{
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;
	internal static bool NativeExitPending, AppDomainUnloading, ProcessExitPending, CRuntimeStarted;
	internal static int LoadedModuleCount;
	internal static std._Fac_node* FacetList;
	// The process exit list (begin, end, capacity) and the app domain's.
	internal static delegate*<void>* __onexitbegin_m, __onexitend_m;
	internal static uint __exit_list_size_m;
	internal static delegate*<void>* __onexitbegin_app_domain, __onexitend_app_domain;
	internal static uint __exit_list_size_app_domain;
	// The GC handle of the lock object and its holder count.
	internal static void* ManagedSlot;
	internal static int SlotCount;
	static readonly object lockit = new object();

	internal static void MarkNativeInitialized()
	{
		__native_startup_state = __enative_startup_state.__initialized;
		CRuntimeStarted = true;
	}

	internal static void InitializeNative(CrtImplementationDetails.LanguageSupport* self)
	{
		MarkNativeInitialized();
		_initatexit_m();
		_initatexit_app_domain();
		ReportRegistrationFailure(self);
		ExitCounter = 1;
		NativeExitPending = true;
	}

	static void RunExitList(delegate*<void>* begin, delegate*<void>* end)
	{
		while (begin != null && end > begin)
		{
			end--;
			if (*end != null)
				(*end)();
		}
	}

	internal static void _exit_callback()
	{
		RunExitList(__onexitbegin_m, __onexitend_m);
		__onexitend_m = __onexitbegin_m;
	}

	internal static void _app_exit_callback()
	{
		RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
		__onexitend_app_domain = __onexitbegin_app_domain;
	}

	internal static void ReleaseFacNode(std._Fac_node* node) { }

	internal static void AllocManagedSlot(object value)
	{
		ManagedSlot = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static object GetManagedSlotTarget()
	{
		return ManagedSlot == null ? null : GCHandle.FromIntPtr(new IntPtr(ManagedSlot)).Target;
	}

	internal static void FreeManagedSlot()
	{
		if (ManagedSlot != null)
			GCHandle.FromIntPtr(new IntPtr(ManagedSlot)).Free();
		ManagedSlot = null;
	}

	/// <summary>
	/// Throws TypeLoadException here, whereas the C++/CLI runtime throws its own
	/// ModuleLoadException type.
	/// </summary>
	internal static void ThrowModuleLoadException(string message, Exception inner)
	{
		throw new TypeLoadException(message, inner);
	}

	internal static void ThrowModuleUnloadException(Exception inner, Exception nested)
	{
		throw new TypeLoadException("The C++ module failed to unload.", nested ?? inner);
	}

	internal static void RegisterUnloadHandler(EventHandler handler)
	{
		AppDomain.CurrentDomain.DomainUnload += handler;
		AppDomain.CurrentDomain.ProcessExit += handler;
	}

	/// <summary>
	/// Every lock kind shares one monitor here, whereas MSVC's _Lockit keeps a separate lock for
	/// each kind.
	/// </summary>
	internal static void EnterLockit(int lockKind) { Monitor.Enter(lockit); }

	internal static void ExitLockit(int lockKind) { Monitor.Exit(lockit); }
}
