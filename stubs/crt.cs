// Stand-in for the pieces of the MSVC C runtime that glibc lacks: the checked string and
// memory functions, _vsnwprintf, the invalid-parameter handler, pointer encoding, the
// module exit list and operator new and delete.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	const int EINVAL = 22, ERANGE = 34;

	internal static int strcpy_s(sbyte* dest, uint size, sbyte* source)
	{
		if (dest == null || size == 0 || source == null)
			return EINVAL;
		for (uint i = 0; i < size; i++)
			if ((dest[i] = source[i]) == 0)
				return 0;
		dest[0] = 0;
		return ERANGE;
	}

	internal static int strcat_s(sbyte* dest, uint size, sbyte* source)
	{
		uint len = 0;
		while (len < size && dest[len] != 0)
			len++;
		if (len == size)
			return EINVAL;
		int result = strcpy_s(dest + len, size - len, source);
		if (result != 0)
			dest[0] = 0;
		return result;
	}

	internal static int memmove_s(void* dest, uint destSize, void* source, uint count)
	{
		if (count > destSize)
			return ERANGE;
		Buffer.MemoryCopy(source, dest, destSize, count);
		return 0;
	}

	// Formats %d, %i, %u, %x, %c, %s (wide) and %% from a list of pointer-sized arguments; at most
	// count characters are written, and -1 is returned when the text does not fit.
	internal static int _vsnwprintf(char* dest, uint count, char* format, sbyte* argList)
	{
		var text = new System.Text.StringBuilder();
		long* arg = (long*)argList;
		for (char* p = format; *p != 0; p++)
		{
			if (*p != '%' || p[1] == 0)
			{
				text.Append(*p);
				continue;
			}
			switch (*++p)
			{
				case 'd': case 'i': text.Append((int)*arg++); break;
				case 'u': text.Append((uint)*arg++); break;
				case 'x': text.Append(((uint)*arg++).ToString("x")); break;
				case 'c': text.Append((char)*arg++); break;
				case 's': text.Append(new string((char*)*arg++)); break;
				default: text.Append(*p); break;
			}
		}
		int n = Math.Min(text.Length, (int)count);
		for (int i = 0; i < n; i++)
			dest[i] = text[i];
		if (n < count)
			dest[n] = '\0';
		return text.Length > count ? -1 : text.Length;
	}

	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("Invalid parameter passed to a C runtime function.");
	}

	internal static void* _encode_pointer(void* pointer) { return pointer; }

	internal static void _cexit()
	{
		_exit_callback();
	}

	internal static int _atexit_m_appdomain(delegate*<void> function)
	{
		if (__onexitbegin_app_domain == null && _initatexit_app_domain() == 0)
			return -1;
		if (__onexitend_app_domain - __onexitbegin_app_domain >= __exit_list_size_app_domain)
		{
			uint size = __exit_list_size_app_domain * 2;
			long used = __onexitend_app_domain - __onexitbegin_app_domain;
			__onexitbegin_app_domain = (delegate*<void>*)Marshal.ReAllocHGlobal((IntPtr)__onexitbegin_app_domain, (IntPtr)(size * sizeof(void*))).ToPointer();
			__onexitend_app_domain = __onexitbegin_app_domain + used;
			__exit_list_size_app_domain = size;
		}
		*__onexitend_app_domain++ = function;
		return 0;
	}

	internal static void* @new(uint size) { return Marshal.AllocHGlobal((int)size).ToPointer(); }

	internal static void @delete(void* pointer)
	{
		if (pointer != null)
			Marshal.FreeHGlobal((IntPtr)pointer);
	}
}
