/*
 * Static helpers in one partial class, covering three areas: module lifetime, raw copying of
 * OpenCV structures, and an image-processing pipeline. For lifetime, LoadNativeModule raises the
 * shared LoadedModuleCount and starts native initialisation. A failure there goes through
 * OnNativeFailure, and an unload event goes through OnAppDomainUnload. In either case, the caller
 * that brings the count to zero runs RunNativeShutdown. Error text lives in a GCHandle stored in
 * the first 4 bytes of a native context, and OpenCV structures are copied or released by byte
 * offset with reference counts. The pipeline works on shared global images: load_src_image
 * (re)builds the working images, then the edge and contour helpers fill edge and storage for
 * drawing.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Runtime.ConstrainedExecution;

    internal unsafe partial class Module1
    {
        /// <summary>
        /// Uses uint.MaxValue in __native_dllmain_reason to mean that no DllMain reason is
        /// recorded.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool HasDllMainReason()
        {
            return __native_dllmain_reason != uint.MaxValue;
        }

        /// <summary>
        /// Compares the recorded reason with 1, which the class treats as an attach.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsDllMainAttach()
        {
            return __native_dllmain_reason == 1U;
        }

        /// <summary>
        /// Compares the recorded reason with 0, which the class treats as a detach.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsDllMainDetach()
        {
            return __native_dllmain_reason == 0U;
        }

        /// <summary>
        /// Treats uint.MaxValue in __native_vcclrit_reason as no reason recorded, in the same way
        /// as HasDllMainReason.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool HasVcclritReason()
        {
            return __native_vcclrit_reason != uint.MaxValue;
        }

        /// <summary>
        /// Returns true in three cases: no DllMain reason is recorded, a vcclrit reason is
        /// recorded, or the DllMain reason is neither attach (1) nor detach (0).
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsDllMainIdle()
        {
            if (!HasDllMainReason())
            {
                return true;
            }

            if (HasVcclritReason())
            {
                return true;
            }

            return !IsDllMainAttach() && !IsDllMainDetach();
        }

        /// <summary>
        /// Ignores cookie and always returns 0; the only other work is the GC.KeepAlive call.
        /// </summary>
        internal static int KeepManagedAlive(void* cookie)
        {
            GC.KeepAlive(int.MaxValue);
            return 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool ShouldRunNativeExit()
        {
            // The native exit runs in two cases: when DllMain is attaching and no native exit is
            // pending, or when no DllMain reason is recorded, no process exit is pending and
            // startup has not begun.
            return (IsDllMainAttach() && !NativeExitPending) ||
                   (!HasDllMainReason() && !ProcessExitPending && __native_startup_state == __enative_startup_state.__uninitialized);
        }

        /// <summary>
        /// Reads the AppDomainUnloading flag unchanged; nothing in this class sets it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsAppDomainUnloading()
        {
            return AppDomainUnloading;
        }

        /// <summary>
        /// Clears ExitCounter. While it is 0, OnAppDomainUnload skips its exit work entirely.
        /// </summary>
        internal static void ResetExitCounter()
        {
            ExitCounter = 0;
        }

        /// <summary>
        /// Reopens the once-only gate that OnAppDomainUnload closes with Interlocked.Exchange, so a
        /// later unload event can run the exit callback again.
        /// </summary>
        internal static void ResetExitGuard()
        {
            ExitGuard = 0;
        }

        internal static void ResetStartupFlag()
        {
            StartupFlag = false;
        }

        /// <summary>
        /// Sets one progress state back to Uninitialized; the same applies to the Reset helpers
        /// below.
        /// </summary>
        internal static void ResetMainProgressState()
        {
            MainProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
        }

        internal static void ResetUnloadProgressState()
        {
            UnloadProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
        }

        internal static void ResetLoadProgressState()
        {
            LoadProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
        }

        internal static void ResetRegisterProgressState()
        {
            RegisterProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
        }

        /// <summary>
        /// The context's GCHandle must already exist (see AllocateNativeContext), because the
        /// message is stored as its target before the native side is marked initialised.
        /// </summary>
        internal static void ReportInitFailure(CrtImplementationDetails.LanguageSupport* self)
        {
            SetGCHandleTarget((gcroot*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
            MarkNativeInitialized();
        }

        /// <summary>
        /// Stores the registration error text first, so a failure during RegisterUnloadHandler is
        /// reported with that text. It then subscribes OnAppDomainUnload.
        /// </summary>
        [DebuggerStepThrough]
        internal static void ReportRegistrationFailure(CrtImplementationDetails.LanguageSupport* self)
        {
            SetGCHandleTarget((gcroot*)self, "The C++ module failed to load during registration for the unload events.\n");
            RegisterUnloadHandler(new EventHandler(OnAppDomainUnload));
        }

        internal static void NotifyAppExit()
        {
            _app_exit_callback();
        }

        /// <summary>
        /// Runs _exit_callback and clears NativeExitPending, then tears down the C runtime if it
        /// was started, then clears ProcessExitPending. The cookie is ignored and the result is
        /// always 0.
        /// </summary>
        internal static int RunNativeShutdown(void* cookie)
        {
            _exit_callback();
            NativeExitPending = false;
            // _cexit runs only when CRuntimeStarted is set, and the flag is then cleared, so a
            // second shutdown call does not repeat it.
            if (CRuntimeStarted)
            {
                _cexit();
                __native_startup_state = __enative_startup_state.__uninitialized;
                CRuntimeStarted = false;
            }

            ProcessExitPending = false;
            return 0;
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [PrePrepareMethod]
        internal static void OnAppDomainUnload(object source, EventArgs arguments)
        {
            // ExitGuard acts as a once-only gate, so repeated unload events run the exit
            // callback at most once, and only after ExitCounter has been set.
            if (ExitCounter != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
            {
                // The last module to leave is the one that brings the shared count
                // LoadedModuleCount down to zero, and only that one runs the native shutdown.
                bool isLast = Interlocked.Decrement(ref LoadedModuleCount) == 0;
                _app_exit_callback();
                if (isLast)
                {
                    RunNativeShutdown(null);
                }
            }
        }

        /// <summary>
        /// Undoes the LoadedModuleCount increment made by LoadNativeModule and runs the app exit
        /// callback. When this was the last module, it also shuts the native side down. Any
        /// exception from that cleanup is wrapped together with the original load failure by
        /// ThrowModuleUnloadException.
        /// </summary>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [DebuggerStepThrough]
        internal static void OnNativeFailure(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
        {
            try
            {
                bool isLast = Interlocked.Decrement(ref LoadedModuleCount) == 0;
                NotifyAppExit();
                if (isLast)
                {
                    RunNativeShutdown(null);
                }
            }
            catch (Exception e)
            {
                ThrowModuleUnloadException(innerException, e);
            }
            catch
            {
                ThrowModuleUnloadException(innerException, null);
            }
        }

        /// <summary>
        /// Stores the generic load error text in the context's handle before anything can fail. The
        /// catch blocks read that text back through GetGCHandleTarget and pass it to
        /// ThrowModuleLoadException, so the context's handle must already be allocated.
        /// </summary>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [DebuggerStepThrough]
        internal static void LoadNativeModule(CrtImplementationDetails.LanguageSupport* self)
        {
            // countRaised tells the catch blocks whether the shared count must be undone.
            bool countRaised = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                SetGCHandleTarget((gcroot*)self, "The C++ module failed to load.\n");
                RuntimeHelpers.PrepareConstrainedRegions();
                // The increment and the flag are set inside the finally block so that they cannot
                // be split by an asynchronous abort. This keeps countRaised true exactly when
                // LoadedModuleCount was raised.
                try
                {
                }
                finally
                {
                    Interlocked.Increment(ref LoadedModuleCount);
                    countRaised = true;
                }
                InitializeNative(self);
            }
            catch (Exception e)
            {
                // Only undo the count when it was actually raised. This keeps LoadedModuleCount
                // balanced when the failure happens before the increment.
                if (countRaised)
                {
                    OnNativeFailure(self, e);
                }

                ThrowModuleLoadException(GetGCHandleTarget((gcroot*)self), e);
            }
            catch
            {
                if (countRaised)
                {
                    OnNativeFailure(self, null);
                }

                ThrowModuleLoadException(GetGCHandleTarget((gcroot*)self), null);
            }
        }

        /// <summary>
        /// Allocates the context's GCHandle and returns the same pointer; pair each call with
        /// FreeNativeContext.
        /// </summary>
        internal static CrtImplementationDetails.LanguageSupport* AllocateNativeContext(CrtImplementationDetails.LanguageSupport* self)
        {
            AllocGCHandle((gcroot*)self);
            return self;
        }

        internal static void FreeNativeContext(CrtImplementationDetails.LanguageSupport* self)
        {
            FreeGCHandle((gcroot*)self);
        }

        /// <summary>
        /// Allocates a handle with a null target and writes its value as a 32-bit int into the
        /// first 4 bytes of self. SetGCHandleTarget and GetGCHandleTarget later read the handle
        /// back from there.
        /// </summary>
        [DebuggerStepThrough]
        internal static gcroot* AllocGCHandle(gcroot* self)
        {
            IntPtr value = (IntPtr)GCHandle.Alloc(null);
            *(int*)self = (int)value;
            return self;
        }

        /// <summary>
        /// Frees the handle and then writes 0 into the slot, so a freed context holds no stale
        /// handle value.
        /// </summary>
        [DebuggerStepThrough]
        internal static void FreeGCHandle(gcroot* self)
        {
            IntPtr value = new IntPtr(*(int*)self);
            GCHandle handle = (GCHandle)value;
            handle.Free();
            *(int*)self = 0;
        }

        /// <summary>
        /// Replaces the handle's target with t and returns self so calls can be chained.
        /// </summary>
        [DebuggerStepThrough]
        internal static gcroot* SetGCHandleTarget(gcroot* self, string t)
        {
            IntPtr value = new IntPtr(*(int*)self);
            GCHandle handle = (GCHandle)value;
            handle.Target = t;
            return self;
        }

        /// <summary>
        /// The cast to string means the handle's target must be a string or null.
        /// </summary>
        internal static string GetGCHandleTarget(gcroot* self)
        {
            IntPtr value = new IntPtr(*(int*)self);
            GCHandle handle = (GCHandle)value;
            return ((string)handle.Target);
        }

        /// <summary>
        /// Copies nothing and only returns self; AssignAllocator, AssignJl, AssignJp and AssignJv
        /// below behave the same way.
        /// </summary>
        internal static std._Container_base_aux* AssignContainerAux(std._Container_base_aux* self, std._Container_base_aux* other)
        {
            return self;
        }

        /// <summary>
        /// Reads the message from the string object stored at byte offset 12 of the error object;
        /// GetRuntimeErrorWhat and GetExceptionWhat use the same offset.
        /// </summary>
        internal static sbyte* GetLogicErrorWhat(std.logic_error* self)
        {
            return GetStringText((std.basic_string*)((byte*)self + 12));
        }

        internal static sbyte* GetRuntimeErrorWhat(std.runtime_error* self)
        {
            return GetStringText((std.basic_string*)((byte*)self + 12));
        }

        /// <summary>
        /// Registers pf on the per-domain exit list and calls abort() when registration returns
        /// nonzero.
        /// </summary>
        internal static void _AtModuleExit_m(delegate*<void> pf)
        {
            if (_atexit_m_appdomain(pf) != 0)
            {
                abort();
            }
        }

        /// <summary>
        /// Node layout used throughout: the next pointer is at offset 0 and the facet pointer at
        /// offset 4, giving the 8 bytes that RegisterFacet allocates.
        /// </summary>
        internal static std._Fac_node* InitFacNode(std._Fac_node* self, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
        {
            *(std._Fac_node**)self = _Nextarg;
            *(std.locale.facet**)((byte*)self + 4) = _Facptrarg;
            return self;
        }

        /// <summary>
        /// Runs at module exit, registered through RegisterFacet. Under lock kind 0 it repeatedly
        /// unlinks the head node and destroys it with flag 1, until FacetList is null.
        /// </summary>
        internal static void _Fac_tidy_m()
        {
            std._Fac_node* node;
            int lockKind;
            bool locked = false;
            lockKind = 0;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                try
                {
                }
                finally
                {
                    // The lock is entered and locked is set inside a finally block, so the outer
                    // finally releases the lock only when it was really taken.
                    EnterLockit(lockKind);
                    locked = true;
                }
                while (FacetList != null)
                {
                    node = FacetList;
                    FacetList = *(std._Fac_node**)FacetList;
                    DestroyFacNode(node, 1U);
                }
            }
            finally
            {
                if (locked)
                {
                    ExitLockit(lockKind);
                }
            }
        }

        /// <summary>
        /// Bit 1 of flags also frees the node's memory. In that case the returned pointer no longer
        /// refers to live memory.
        /// </summary>
        internal static void* DestroyFacNode(std._Fac_node* self, uint flags)
        {
            ReleaseFacNode(self);
            if ((flags & 1U) != 0U)
            {
                @delete(self);
            }

            return self;
        }

        /// <summary>
        /// Pushes facet onto the head of FacetList. While the list is empty, _Fac_tidy_m is
        /// registered for module exit first, so a list that is emptied and refilled registers it
        /// again.
        /// </summary>
        internal static void RegisterFacet(std.locale.facet* facet)
        {
            if (FacetList == null)
            {
                _AtModuleExit_m(&_Fac_tidy_m);
            }

            std._Fac_node* node = (std._Fac_node*)@new(8U);
            bool constructed = false;
            std._Fac_node* value;
            try
            {
                if (node != null)
                {
                    *(std._Fac_node**)node = FacetList;
                    *(std.locale.facet**)((byte*)node + 4) = facet;
                    value = node;
                }
                else
                {
                    value = null;
                }

                constructed = true;
            }
            finally
            {
                // Frees the allocation only when the node was not fully built, for example when an
                // exception interrupts the try block.
                if (!constructed)
                {
                    @delete(node);
                }
            }

            FacetList = value;
        }

        internal static std.allocator* AssignAllocator(std.allocator* self, std.allocator* other)
        {
            return self;
        }

        /// <summary>
        /// Converts the stored ManagedSlot pointer back into a GCHandle. The result is null when no
        /// slot is stored.
        /// </summary>
        [DebuggerStepThrough]
        internal static ValueType GetManagedSlot()
        {
            if (ManagedSlot != null)
            {
                return (ValueType)GCHandle.FromIntPtr(new IntPtr(ManagedSlot));
            }

            return null;
        }

        /// <summary>
        /// Clears the old slot pointer before allocating a new slot for value; the old handle is
        /// not freed here.
        /// </summary>
        [DebuggerStepThrough]
        internal static void SetManagedSlot(object value)
        {
            ManagedSlot = null;
            AllocManagedSlot(value);
        }

        [DebuggerStepThrough]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool HasManagedSlot()
        {
            return GetManagedSlotTarget() != null;
        }

        /// <summary>
        /// Reference-counts the shared slot. The first caller creates a fresh object slot and
        /// resets SlotCount to 0, so after the increment the count is 1. For example, two calls
        /// give a count of 2, and the second matching release frees the slot.
        /// </summary>
        [DebuggerStepThrough]
        internal static void EnsureManagedSlot()
        {
            if (!HasManagedSlot())
            {
                Object value = new Object();
                ManagedSlot = null;
                AllocManagedSlot(value);
                SlotCount = 0;
            }

            SlotCount = SlotCount + 1;
        }

        /// <summary>
        /// Decrements SlotCount and frees the slot when the count reaches 0; ReleaseSlotCount does
        /// exactly the same.
        /// </summary>
        [DebuggerStepThrough]
        internal static void ReleaseLockCount()
        {
            SlotCount = SlotCount - 1;
            if (SlotCount == 0)
            {
                FreeManagedSlot();
            }
        }

        /// <summary>
        /// Locks on the slot's target object, so a slot must exist. Pair each call with
        /// ExitSlotLock on the same thread.
        /// </summary>
        [DebuggerStepThrough]
        internal static void EnterSlotLock()
        {
            Monitor.Enter(GetManagedSlotTarget());
        }

        [DebuggerStepThrough]
        internal static void ExitSlotLock()
        {
            Monitor.Exit(GetManagedSlotTarget());
        }

        /// <summary>
        /// Locks only when a slot exists and reports whether it did. Callers should use
        /// TryExitSlotLock only after a true result.
        /// </summary>
        [DebuggerStepThrough]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool TryEnterSlotLock()
        {
            bool _didLock = false;
            if (HasManagedSlot())
            {
                Monitor.Enter(GetManagedSlotTarget());
                _didLock = true;
            }

            return _didLock;
        }

        [DebuggerStepThrough]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool TryExitSlotLock()
        {
            bool _didUnlock = false;
            if (HasManagedSlot())
            {
                Monitor.Exit(GetManagedSlotTarget());
                _didUnlock = true;
            }

            return _didUnlock;
        }

        [DebuggerStepThrough]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool EnsureAndCheckSlot()
        {
            EnsureManagedSlot();
            return HasManagedSlot();
        }

        [DebuggerStepThrough]
        internal static void ReleaseSlotCount()
        {
            SlotCount = SlotCount - 1;
            if (SlotCount == 0)
            {
                FreeManagedSlot();
            }
        }

        /// <summary>
        /// Returns 1 only when a slot exists after EnsureManagedSlot; otherwise it returns 0 and
        /// leaves the exit list untouched.
        /// </summary>
        [DebuggerStepThrough]
        internal static int _initatexit_m()
        {
            bool expected = true;
            int value = 0;
            if (EnsureAndCheckSlot() == expected)
            {
                // 128 bytes hold 32 pointer entries of 4 bytes each, and 32 is the capacity
                // recorded in __exit_list_size_m. The begin and end pointers start equal, which
                // means the list is empty.
                IntPtr block = Marshal.AllocHGlobal(128);
                // The list start is stored encoded by _encode_pointer, so code that walks it must
                // decode it first.
                __onexitbegin_m = (delegate*<void>*)_encode_pointer(block.ToPointer());
                __onexitend_m = __onexitbegin_m;
                __exit_list_size_m = 32U;
                value = 1;
            }

            return value;
        }

        /// <summary>
        /// Returns 1 whether or not the slot exists. The per-domain list is set up only when
        /// EnsureAndCheckSlot succeeds, and it has the same 32-entry layout as the list in
        /// _initatexit_m.
        /// </summary>
        [DebuggerStepThrough]
        internal static int _initatexit_app_domain()
        {
            bool expected = true;
            if (EnsureAndCheckSlot() == expected)
            {
                IntPtr block = Marshal.AllocHGlobal(128);
                __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
                __onexitend_app_domain = __onexitbegin_app_domain;
                __exit_list_size_app_domain = 32U;
            }

            return 1;
        }

        /// <summary>
        /// Uses the module that contains the ThisModule type, so tokens are resolved in this
        /// assembly's metadata.
        /// </summary>
        [DebuggerStepThrough]
        internal static ModuleHandle GetThisModuleHandle()
        {
            return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
        }

        /// <summary>
        /// Treats the pointer value as a 32-bit method metadata token, resolves it in this module
        /// and returns that method's function pointer.
        /// </summary>
        [DebuggerStepThrough]
        internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
        {
            IntPtr value = GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer();
            return ((delegate*<void*>)value.ToPointer());
        }

        /// <summary>
        /// The destination holds 306 bytes including the terminator. The return value is strcpy_s's
        /// status, which is zero on success.
        /// </summary>
        internal static int CopyStringChecked(Buffer306* _Dest, sbyte* _Source)
        {
            return strcpy_s((sbyte*)_Dest, 306U, _Source);
        }

        /// <summary>
        /// Computes the absolute value through the double version and narrows back. The float
        /// overload abs below forwards to it.
        /// </summary>
        internal static float fabsf(float _X)
        {
            return (float)fabs((double)_X);
        }

        internal static float abs(float _X)
        {
            return fabsf(_X);
        }

        /// <summary>
        /// The low 3 bits of type choose a 4-bit field inside the packed constant. That field is
        /// shifted left by 3 (multiplied by 8), and the top bit is set for depths 1, 3 and 4. For
        /// example, depth 5 reads bits 20 to 23 and leaves the top bit clear.
        /// </summary>
        internal static int cvIplDepth(int type)
        {
            int depth = type & 7;
            uint signFlag = 0U;
            if (depth == 1 || depth == 3 || depth == 4)
            {
                signFlag = 2147483648U;
            }

            return (int)(((1212424721U >> (depth * 4)) & 15U) << 3) | (int)signFlag;
        }

        /// <summary>
        /// Copies the two 32-bit words of the node.
        /// </summary>
        internal static cv.FileNode* AssignFileNode(cv.FileNode* self, cv.FileNode* node)
        {
            *(int*)self = *(int*)node;
            *(int*)((byte*)self + 4) = *(int*)((byte*)node + 4);
            return self;
        }

        /// <summary>
        /// Zeroes all eight 4-byte header fields (32 bytes), which gives an empty header with no
        /// reference count or data.
        /// </summary>
        internal static cv.Mat* InitMat(cv.Mat* self)
        {
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
            *(int*)((byte*)self + 16) = 0;
            *(int*)((byte*)self + 20) = 0;
            *(int*)((byte*)self + 24) = 0;
            *(int*)((byte*)self + 28) = 0;
            return self;
        }

        /// <summary>
        /// Copies the full 32-byte header, so both headers share the same data. The counter at
        /// offset 20 is then raised, so the data outlives either header.
        /// </summary>
        internal static cv.Mat* CopyMat(cv.Mat* self, cv.Mat* m)
        {
            *(int*)self = *(int*)m;
            *(int*)((byte*)self + 4) = *(int*)((byte*)m + 4);
            *(int*)((byte*)self + 8) = *(int*)((byte*)m + 8);
            *(int*)((byte*)self + 12) = *(int*)((byte*)m + 12);
            *(int*)((byte*)self + 16) = *(int*)((byte*)m + 16);
            *(int*)((byte*)self + 20) = *(int*)((byte*)m + 20);
            *(int*)((byte*)self + 24) = *(int*)((byte*)m + 24);
            *(int*)((byte*)self + 28) = *(int*)((byte*)m + 28);
            if (*(int*)((byte*)self + 20) != 0)
            {
                AtomicAdd(*(int*)((byte*)self + 20), 1);
            }

            return self;
        }

        internal static void ReleaseMat(cv.Mat* self)
        {
            ClearMat(self);
        }

        /// <summary>
        /// Drops one reference. When AtomicAdd returns 1 the block at offset 24 is freed, and
        /// otherwise only this header is detached. All fields except the word at offset 0 are then
        /// zeroed.
        /// </summary>
        internal static void ClearMat(cv.Mat* self)
        {
            if (*(int*)((byte*)self + 20) != 0 && AtomicAdd(*(int*)((byte*)self + 20), -1) == 1)
            {
                FreeData(*(int*)((byte*)self + 24));
            }

            *(int*)((byte*)self + 28) = 0;
            *(int*)((byte*)self + 24) = 0;
            *(int*)((byte*)self + 16) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 12) = 0;
            *(int*)((byte*)self + 20) = 0;
        }

        /// <summary>
        /// Takes bits 3 to 8 of the word at offset 0 and adds 1. For example, 16 masks to 16,
        /// shifts to 2 and gives 3 channels.
        /// </summary>
        internal static int GetMatChannels(cv.Mat* self)
        {
            return ((*(int*)self & 504) >> 3) + 1;
        }

        /// <summary>
        /// Passes offset 8 as the width and offset 4 as the height.
        /// </summary>
        internal static cv.Size2i* GetMatSize(cv.Mat* self, cv.Size2i* size)
        {
            SetSize2i(size, *(int*)((byte*)self + 8), *(int*)((byte*)self + 4));
            return size;
        }

        /// <summary>
        /// Copies six header words and then the per-dimension entries of two arrays at offsets 24
        /// and 152. The 128-byte gap between the arrays leaves room for 32 four-byte entries each.
        /// The reference count at offset 8 is then raised.
        /// </summary>
        internal static cv.MatND* AssignMatND(cv.MatND* self, cv.MatND* m)
        {
            *(int*)self = *(int*)m;
            *(int*)((byte*)self + 4) = *(int*)((byte*)m + 4);
            *(int*)((byte*)self + 8) = *(int*)((byte*)m + 8);
            *(int*)((byte*)self + 12) = *(int*)((byte*)m + 12);
            *(int*)((byte*)self + 16) = *(int*)((byte*)m + 16);
            *(int*)((byte*)self + 20) = *(int*)((byte*)m + 20);
            int dims = *(int*)((byte*)self + 4);
            for (int i = 0; i < dims; ++i)
            {
                *(int*)((byte*)self + 24 + i * 4) = *(int*)((byte*)m + 24 + i * 4);
                *(int*)((byte*)self + 152 + i * 4) = *(int*)((byte*)m + 152 + i * 4);
            }

            if (*(int*)((byte*)self + 8) != 0)
            {
                AtomicAdd(*(int*)((byte*)self + 8), 1);
            }

            return self;
        }

        internal static void ReleaseMatND(cv.MatND* self)
        {
            ClearMatND(self);
        }

        /// <summary>
        /// Frees the block at offset 16 when AtomicAdd on the counter at offset 8 returns 1. It
        /// then zeroes the dimension count and the pointer fields; the word at offset 0 and the
        /// per-dimension arrays are left unchanged.
        /// </summary>
        internal static void ClearMatND(cv.MatND* self)
        {
            if (*(int*)((byte*)self + 8) != 0 && AtomicAdd(*(int*)((byte*)self + 8), -1) == 1)
            {
                FreeData(*(int*)((byte*)self + 16));
            }

            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 20) = 0;
            *(int*)((byte*)self + 16) = 0;
            *(int*)((byte*)self + 12) = 0;
            *(int*)((byte*)self + 8) = 0;
        }

        /// <summary>
        /// Copies the two header words and then raises the reference count through the shared
        /// pointer at offset 4.
        /// </summary>
        internal static cv.SparseMat* AssignSparseMat(cv.SparseMat* self, cv.SparseMat* m)
        {
            *(int*)self = *(int*)m;
            *(int*)((byte*)self + 4) = *(int*)((byte*)m + 4);
            AddSparseRef(self);
            return self;
        }

        /// <summary>
        /// Skips the increment when the counter pointer is 0, which happens for an empty header.
        /// </summary>
        internal static void AddSparseRef(cv.SparseMat* self)
        {
            if (*(int*)((byte*)self + 4) != 0)
            {
                AtomicAdd(*(int*)((byte*)self + 4), 1);
            }
        }

        internal static cv.SparseMatConstIterator* AssignSparseConstIterator(cv.SparseMatConstIterator* self, cv.SparseMatConstIterator* it)
        {
            *(int*)self = *(int*)it;
            *(int*)((byte*)self + 4) = *(int*)((byte*)it + 4);
            *(int*)((byte*)self + 8) = *(int*)((byte*)it + 8);
            return self;
        }

        /// <summary>
        /// Copies through the const-iterator layout, because both iterators share the same three
        /// leading words.
        /// </summary>
        internal static cv.SparseMatIterator* AssignSparseIterator(cv.SparseMatIterator* self, cv.SparseMatIterator* it)
        {
            AssignSparseConstIterator((cv.SparseMatConstIterator*)self, (cv.SparseMatConstIterator*)it);
            return self;
        }

        /// <summary>
        /// Copies the single pointer word and then raises its reference through AddCvMatrixRef.
        /// </summary>
        internal static CvMatrix* AssignCvMatrix(CvMatrix* self, CvMatrix* m)
        {
            *(int*)self = *(int*)m;
            AddCvMatrixRef(self);
            return self;
        }

        /// <summary>
        /// In OpenCV's usual BGR channel order, focus defects are drawn red (third channel 255) and
        /// every other spot type is drawn blue (first channel 255).
        /// </summary>
        internal static CvScalar spot_color(int spot_type)
        {
            CvScalar value;
            if (spot_type == focus_defect_type)
            {
                value = cvScalar(0d, 0d, 255d, 0d);
            }
            else
            {
                value = cvScalar(255d, 0d, 0d, 0d);
            }

            return value;
        }

        /// <summary>
        /// Sets every pixel of the shared edge image to 0, for example before drawing into it
        /// again.
        /// </summary>
        internal static void clear_edge()
        {
            cvSetZero(edge);
        }

        /// <summary>
        /// Requires src to be loaded. The words at byte offsets 40 and 44 of src are recorded so
        /// that load_src_image can detect a size change on the next load.
        /// </summary>
        internal static void init_images_after_src()
        {
            src_old_width = *(int*)((byte*)src + 40);
            src_old_height = *(int*)((byte*)src + 44);
            // Every working image matches the source size. Edge, msk, edge_sp and the camera
            // copy src_cam_m have 1 channel and the colour outputs have 3.
            edge = cvCreateImage(cvGetSize(src), 8, 1);
            color_dst = cvCreateImage(cvGetSize(src), 8, 3);
            c_dst2 = cvCreateImage(cvGetSize(src), 8, 3);
            msk = cvCreateImage(cvGetSize(src), 8, 1);
            edge_sp = cvCreateImage(cvGetSize(src), 8, 1);
            src_cam_m = cvCreateImage(cvGetSize(src), 8, 1);
        }

        /// <summary>
        /// Returns -1 when loading fails, leaving the working images as they were, and 0 on
        /// success. The working images are rebuilt only when the size changes: for example, a
        /// 640x480 load followed by an 800x600 load releases and recreates them, while a second
        /// 640x480 load reuses them.
        /// </summary>
        internal static int load_src_image(sbyte* filename)
        {
            int value;
            if (load_src_image_even(filename) != 0)
            {
                value = -1;
            }
            else
            {
                if (*(int*)((byte*)src + 40) != src_old_width ||
                    *(int*)((byte*)src + 44) != src_old_height)
                {
                    release_images_after_src();
                    init_images_after_src();
                }

                value = 0;
            }

            return value;
        }

        /// <summary>
        /// Writes the Canny result into edge with thresholds 50 and 200 and aperture 3. Edge must
        /// match src, which init_images_after_src ensures.
        /// </summary>
        internal static void find_edge_Canny()
        {
            cvCanny(src, edge, 50d, 200d, 3);
        }

        /// <summary>
        /// With type 0, pixels of src above threshold become 255 in edge and all others become 0.
        /// </summary>
        internal static void find_edge_contour(int threshold)
        {
            cvThreshold(src, edge, threshold, 255d, 0);
        }

        /// <summary>
        /// Writes the result into edge. Aperture is passed as the neighbourhood block size, and
        /// threshold as the constant subtracted from the local value.
        /// </summary>
        internal static void find_edge_contour_adaptive(int threshold, int aperture)
        {
            cvAdaptiveThreshold(src, edge, 255d, 0, 0, aperture, threshold);
        }

        /// <summary>
        /// Overwrites edge with the binary image, then lets cvFindContours replace *contourN with
        /// the first contour found in it.
        /// </summary>
        internal static void contour_at_threshold(CvSeq** contourN, int threshold)
        {
            cvThreshold(src, edge, threshold, 255d, 0);
            *contourN = cvCreateSeq(12, (nuint)sizeof(CvSeq), 8, storage);
            CvPoint offset = cvPoint(0, 0);
            // The header is a CvContour, and the retrieval and approximation modes are both 1.
            // Contours are allocated from storage, so they stay valid until that storage is
            // cleared.
            cvFindContours(edge, storage, contourN, sizeof(CvContour), 1, 1, offset);
        }

        /// <summary>
        /// Follows the next pointer at offset 12 of each contour and reads its point count at
        /// offset 24. Contours with fewer than points_count points or more than 400 points are
        /// skipped. For example, with points_count 20, counts of 15 and 500 are skipped and 150 is
        /// drawn in white.
        /// </summary>
        internal static void draw_contour(_IplImage* color_dst, CvSeq* contourN, int points_count, int thickness)
        {
            for (CvSeq* contour = contourN; contour != null; contour = *(CvSeq**)((byte*)contour + 12))
            {
                int total = *(int*)((byte*)contour + 24);
                if (total < points_count)
                {
                    continue;
                }

                if (total > 400)
                {
                    continue;
                }

                CvScalar hole_color = cvScalar(255d, 255d, 255d, 0d);
                CvScalar external_color = cvScalar(255d, 255d, 255d, 0d);
                CvPoint offset = cvPoint(0, 0);
                // Max level 0 draws only this contour and not the others linked after it.
                cvDrawContours(color_dst, contour, external_color, hole_color, 0, thickness, 8, offset);
            }
        }

        /// <summary>
        /// Runs the Hough transform on edge with a distance step of 1, an angle step of pi/180, an
        /// accumulator threshold of 50, and the two line parameters 50 and 10. The result is kept
        /// in storage with the other sequences.
        /// </summary>
        internal static void fit_line()
        {
            lines = null;
            lines = cvHoughLines2(edge, storage, 1, 1d, 0.017453292519943295d, 50, 50d, 10d);
        }

        /// <summary>
        /// Forwards to the six-argument overload, passing sh_fiber for both of its fiber-related
        /// flags.
        /// </summary>
        internal static void show_image_src(sbyte sh_src, sbyte sh_spot, sbyte sh_scratch, sbyte sh_fiber, int sampleN)
        {
            show_image_src(sh_src, sh_spot, sh_scratch, sh_fiber, sh_fiber, sampleN);
        }

        /// <summary>
        /// Paints four filled bars, 3 pixels thick, with value 255 along the edges of a fixed
        /// 640x480 area of the global src; negative thickness means filled. For example, the top
        /// bar spans (0,0) to (637,3) and the right bar spans (637,0) to (640,480).
        /// </summary>
        internal static void framing()
        {
            int x1, y1, x2, y2;
            int board_thickness_frame = 3;
            int height;
            int width;
            byte frame_color = byte.MaxValue;
            width = 640;
            height = 480;
            x1 = 0;
            y1 = 0;
            x2 = width - board_thickness_frame;
            y2 = board_thickness_frame;
            CvScalar top_color = cvScalarAll(frame_color);
            CvPoint top_pt2 = cvPoint(x2, y2);
            CvPoint top_pt1 = cvPoint(x1, y1);
            cvRectangle(src, top_pt1, top_pt2, top_color, -1, 8, 0);
            x1 = 0;
            y1 = 0;
            x2 = board_thickness_frame;
            y2 = height - board_thickness_frame;
            CvScalar left_color = cvScalarAll(frame_color);
            CvPoint left_pt2 = cvPoint(x2, y2);
            CvPoint left_pt1 = cvPoint(x1, y1);
            cvRectangle(src, left_pt1, left_pt2, left_color, -1, 8, 0);
            x1 = width - board_thickness_frame;
            y1 = 0;
            x2 = width;
            y2 = height;
            CvScalar right_color = cvScalarAll(frame_color);
            CvPoint right_pt2 = cvPoint(x2, y2);
            CvPoint right_pt1 = cvPoint(x1, y1);
            cvRectangle(src, right_pt1, right_pt2, right_color, -1, 8, 0);
            x1 = 0;
            y1 = height - board_thickness_frame;
            x2 = width;
            y2 = height;
            CvScalar bottom_color = cvScalarAll(frame_color);
            CvPoint bottom_pt2 = cvPoint(x2, y2);
            CvPoint bottom_pt1 = cvPoint(x1, y1);
            cvRectangle(src, bottom_pt1, bottom_pt2, bottom_color, -1, 8, 0);
        }

        /// <summary>
        /// Paints the same four 3-pixel bars, with the same fixed 640x480 coordinates, on the image
        /// passed in instead of the global src.
        /// </summary>
        internal static void framing(_IplImage* src)
        {
            int x1, y1, x2, y2;
            int board_thickness_frame = 3;
            int height;
            int width;
            byte frame_color = byte.MaxValue;
            width = 640;
            height = 480;
            x1 = 0;
            y1 = 0;
            x2 = width - board_thickness_frame;
            y2 = board_thickness_frame;
            CvScalar top_color = cvScalarAll(frame_color);
            CvPoint top_pt2 = cvPoint(x2, y2);
            CvPoint top_pt1 = cvPoint(x1, y1);
            cvRectangle(src, top_pt1, top_pt2, top_color, -1, 8, 0);
            x1 = 0;
            y1 = 0;
            x2 = board_thickness_frame;
            y2 = height - board_thickness_frame;
            CvScalar left_color = cvScalarAll(frame_color);
            CvPoint left_pt2 = cvPoint(x2, y2);
            CvPoint left_pt1 = cvPoint(x1, y1);
            cvRectangle(src, left_pt1, left_pt2, left_color, -1, 8, 0);
            x1 = width - board_thickness_frame;
            y1 = 0;
            x2 = width;
            y2 = height;
            CvScalar right_color = cvScalarAll(frame_color);
            CvPoint right_pt2 = cvPoint(x2, y2);
            CvPoint right_pt1 = cvPoint(x1, y1);
            cvRectangle(src, right_pt1, right_pt2, right_color, -1, 8, 0);
            x1 = 0;
            y1 = height - board_thickness_frame;
            x2 = width;
            y2 = height;
            CvScalar bottom_color = cvScalarAll(frame_color);
            CvPoint bottom_pt2 = cvPoint(x2, y2);
            CvPoint bottom_pt1 = cvPoint(x1, y1);
            cvRectangle(src, bottom_pt1, bottom_pt2, bottom_color, -1, 8, 0);
        }

        internal static void Img2Bmp(_IplImage* c_src, _IplImage* c_dst2)
        {
            // Converts into the caller's image, which must have c_src's size and channels.
            cvConvertScale(c_src, c_dst2, 1d, 0d);
        }

        /// <summary>
        /// Copies the four doubles through the Vec4d layout.
        /// </summary>
        internal static cv.Scalar* AssignScalar(cv.Scalar* self, cv.Scalar* other)
        {
            AssignVec4d((cv.Vec4d*)self, (cv.Vec4d*)other);
            return self;
        }

        /// <summary>
        /// Copies the size at offset 0, the int at offset 8, the 32-byte scalar at offset 16 and
        /// the int at offset 48.
        /// </summary>
        internal static cv.iv* AssignIv(cv.iv* self, cv.iv* other)
        {
            AssignSize2i((cv.Size2i*)self, (cv.Size2i*)other);
            *(int*)((byte*)self + 8) = *(int*)((byte*)other + 8);
            AssignScalar((cv.Scalar*)((byte*)self + 16), (cv.Scalar*)((byte*)other + 16));
            *(int*)((byte*)self + 48) = *(int*)((byte*)other + 48);
            return self;
        }

        internal static std.jl* AssignJl(std.jl* self, std.jl* other)
        {
            return self;
        }

        internal static std.jp* AssignJp(std.jp* self, std.jp* other)
        {
            return self;
        }

        internal static std.jv* AssignJv(std.jv* self, std.jv* other)
        {
            return self;
        }

        internal static cv.Point2f* AssignPoint2f(cv.Point2f* self, cv.Point2f* pt)
        {
            *(float*)self = *(float*)pt;
            *(float*)((byte*)self + 4) = *(float*)((byte*)pt + 4);
            return self;
        }

        internal static cv.Size2f* AssignSize2f(cv.Size2f* self, cv.Size2f* sz)
        {
            *(float*)self = *(float*)sz;
            *(float*)((byte*)self + 4) = *(float*)((byte*)sz + 4);
            return self;
        }

        /// <summary>
        /// Copies four 8-byte doubles, which is 32 bytes in total.
        /// </summary>
        internal static cv.Vec4d* AssignVec4d(cv.Vec4d* self, cv.Vec4d* v)
        {
            for (int i = 0; i < 4; ++i)
            {
                *(double*)((byte*)self + i * 8) = *(double*)((byte*)v + i * 8);
            }

            return self;
        }

        internal static cv.Point2i* AssignPoint2i(cv.Point2i* self, cv.Point2i* pt)
        {
            *(int*)self = *(int*)pt;
            *(int*)((byte*)self + 4) = *(int*)((byte*)pt + 4);
            return self;
        }

        /// <summary>
        /// Copies the four 32-bit words of the rectangle.
        /// </summary>
        internal static cv.Rect2i* AssignRect2i(cv.Rect2i* self, cv.Rect2i* r)
        {
            *(int*)self = *(int*)r;
            *(int*)((byte*)self + 4) = *(int*)((byte*)r + 4);
            *(int*)((byte*)self + 8) = *(int*)((byte*)r + 8);
            *(int*)((byte*)self + 12) = *(int*)((byte*)r + 12);
            return self;
        }

        internal static cv.Size2i* AssignSize2i(cv.Size2i* self, cv.Size2i* sz)
        {
            *(int*)self = *(int*)sz;
            *(int*)((byte*)self + 4) = *(int*)((byte*)sz + 4);
            return self;
        }

        /// <summary>
        /// Stores width at offset 0 and height at offset 4, the order GetMatSize relies on.
        /// </summary>
        internal static cv.Size2i* SetSize2i(cv.Size2i* self, int _width, int _height)
        {
            *(int*)self = _width;
            *(int*)((byte*)self + 4) = _height;
            return self;
        }

        internal static cv.Size2i* ResetSize2i(cv.Size2i* self)
        {
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            return self;
        }

        internal static int IdentityInt(int v)
        {
            return v;
        }

        /// <summary>
        /// Copies the 8-byte point, then three floats and two ints, which is 28 bytes in all.
        /// </summary>
        internal static cv.KeyPoint* AssignKeyPoint(cv.KeyPoint* self, cv.KeyPoint* other)
        {
            AssignPoint2f((cv.Point2f*)self, (cv.Point2f*)other);
            *(float*)((byte*)self + 8) = *(float*)((byte*)other + 8);
            *(float*)((byte*)self + 12) = *(float*)((byte*)other + 12);
            *(float*)((byte*)self + 16) = *(float*)((byte*)other + 16);
            *(int*)((byte*)self + 20) = *(int*)((byte*)other + 20);
            *(int*)((byte*)self + 24) = *(int*)((byte*)other + 24);
            return self;
        }

        internal static sbyte* GetExceptionWhat(cv.Exception* self)
        {
            return GetStringText((std.basic_string*)((byte*)self + 12));
        }

        /// <summary>
        /// Rounds sz up to a multiple of n. This is only correct when n is a power of two. For
        /// example, sz 13 with n 8 gives (13 + 7) &amp; ~7 = 16.
        /// </summary>
        internal static uint AlignSize(uint sz, int n)
        {
            return sz + (uint)n - 1U & (uint)(-n);
        }

        /// <summary>
        /// Always starts from an empty 32-byte header. Data is allocated only when both rows and
        /// cols are positive, so 0 rows or 0 cols yields an empty matrix.
        /// </summary>
        internal static cv.Mat* CreateMat(cv.Mat* self, int _rows, int _cols, int _type)
        {
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
            *(int*)((byte*)self + 16) = 0;
            *(int*)((byte*)self + 20) = 0;
            *(int*)((byte*)self + 24) = 0;
            *(int*)((byte*)self + 28) = 0;
            if (_rows > 0 && _cols > 0)
            {
                AllocateMatData(self, _rows, _cols, _type);
            }

            return self;
        }
    }
