// Stand-in for the C++/CLI runtime's module plumbing (<CrtImplementationDetails>) that
// Module1.CrtAndOpenCv.cs drives: the language-support object, the module marker, the load
// progress, the DllMain, vcclrit and startup state, the exit lists and the helpers they call.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace App
{
	internal class Progress
	{
		internal enum State { Uninitialized, Started, Finished }
	}
}

namespace f
{
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }
	internal class ThisModule { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct NativeHandle { }

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal unsafe partial class Module1
{
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;
	// azy: native exit pending; azz: app domain unloading; baa: process exit pending;
	// bab: modules loaded in the process; baj: C runtime started.
	internal static bool azy, azz, baa, baj;
	internal static int bab;
	internal static std._Fac_node* bcf;
	// The process exit list (begin, end, capacity) and the app domain's.
	internal static delegate*<void>* bds, bdt;
	internal static uint bdr;
	internal static delegate*<void>* __onexitbegin_app_domain, __onexitend_app_domain;
	internal static uint __exit_list_size_app_domain;
	// The GC handle of the lock object and its holder count.
	internal static void* bdu;
	internal static int bdv;
	static readonly object lockit = new object();

	internal static bool dyj() { return IsDllMainAttach(); }

	internal static bool dyk() { return !HasDllMainReason(); }

	internal static void dyn()
	{
		__native_startup_state = __enative_startup_state.__initialized;
		baj = true;
	}

	internal static void dzb(f.LanguageSupport* self)
	{
		dyn();
		_initatexit_m();
		_initatexit_app_domain();
		ReportRegistrationFailure(self);
		ProgressCount = 1;
		azy = true;
	}

	internal static void dze()
	{
		RunNativeShutdown(null);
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
		RunExitList(bds, bdt);
		bdt = bds;
	}

	internal static void _app_exit_callback()
	{
		RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
		__onexitend_app_domain = __onexitbegin_app_domain;
	}

	internal static void eah(std._Fac_node* node) { }

	internal static void eao(object value)
	{
		bdu = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static object eap()
	{
		return bdu == null ? null : GCHandle.FromIntPtr(new IntPtr(bdu)).Target;
	}

	internal static void eaq()
	{
		if (bdu != null)
			GCHandle.FromIntPtr(new IntPtr(bdu)).Free();
		bdu = null;
	}

	internal static void fbl(string message, Exception inner)
	{
		throw new TypeLoadException(message, inner);
	}

	internal static void fbn(Exception inner, Exception nested)
	{
		throw new TypeLoadException("The C++ module failed to unload.", nested ?? inner);
	}

	internal static void fbo(EventHandler handler)
	{
		AppDomain.CurrentDomain.DomainUnload += handler;
		AppDomain.CurrentDomain.ProcessExit += handler;
	}

	internal static void fbv(int lockKind) { Monitor.Enter(lockit); }

	internal static void fbw(int lockKind) { Monitor.Exit(lockit); }
}
