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
		UInt32 p0)
	{
		byte* block = (byte*)Marshal.AllocHGlobal((int)p0);
		for (UInt32 i = 0; i < p0; i++)
		{
			block[i] = 0;
		}
		return block;
	}

	unsafe public static partial void delete(
		void* p0)
	{
		Marshal.FreeHGlobal((IntPtr)p0);
	}

	unsafe public static partial void InitializeCriticalSection(
		_RTL_CRITICAL_SECTION* p0)
	{
		Keep(p0, new object());
	}

	unsafe public static partial void EnterCriticalSection(
		_RTL_CRITICAL_SECTION* p0)
	{
		Monitor.Enter(State<object>(p0));
	}

	unsafe public static partial void LeaveCriticalSection(
		_RTL_CRITICAL_SECTION* p0)
	{
		Monitor.Exit(State<object>(p0));
	}

	unsafe public static partial void DeleteCriticalSection(
		_RTL_CRITICAL_SECTION* p0)
	{
		Release(p0);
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
