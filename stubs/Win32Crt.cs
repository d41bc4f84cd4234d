// Stand-in for the C runtime and Win32 calls that the native code made: operator new and delete
// on Marshal.AllocHGlobal, and critical sections as a lock object kept behind a GCHandle in the
// _RTL_CRITICAL_SECTION and entered with Monitor. It also keeps the managed state of the other
// stand-ins behind a GCHandle in their native objects.
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal unsafe partial class Module
{
	unsafe public static partial void* @new(
		UInt32 size)
	{
		byte* block = (byte*)Marshal.AllocHGlobal((int)size);
		for (UInt32 i = 0; i < size; i++)
		{
			block[i] = 0;
		}
		return block;
	}

	unsafe public static partial void delete(
		void* block)
	{
		Marshal.FreeHGlobal((IntPtr)block);
	}

	unsafe public static partial void InitializeCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection)
	{
		Keep(criticalSection, new object());
	}

	unsafe public static partial void EnterCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection)
	{
		Monitor.Enter(State<object>(criticalSection));
	}

	unsafe public static partial void LeaveCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection)
	{
		Monitor.Exit(State<object>(criticalSection));
	}

	unsafe public static partial void DeleteCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection)
	{
		Release(criticalSection);
	}

	/// <summary>
	/// Stores a handle of state in the first bytes of the native object self and returns self.
	/// </summary>
	static void* Keep(void* self, object state)
	{
		*(IntPtr*)self = GCHandle.ToIntPtr(GCHandle.Alloc(state));
		return self;
	}

	static T State<T>(void* self)
	{
		return (T)GCHandle.FromIntPtr(*(IntPtr*)self).Target;
	}

	static void Release(void* self)
	{
		GCHandle.FromIntPtr(*(IntPtr*)self).Free();
	}
}
