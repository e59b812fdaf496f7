/*
 * Holds an internal RuntimeGuard class whose Initialize method, constructor and static constructor
 * have empty bodies, plus a global RefFunc delegate type.
 */
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;

using Microsoft.Win32;
using System.Net.Sockets;

namespace InterfaceRuntime
{
    internal class RuntimeGuard
    {
		    private static bool initialized;

		    /// <summary>
		    /// NoInlining keeps each empty member as its own call.
		    /// </summary>
		    [MethodImpl(MethodImplOptions.NoInlining)]
		    internal static void Initialize()
		    {

		    }

		    [MethodImpl(MethodImplOptions.NoInlining)]
		    public RuntimeGuard()
		    {

		    }

		    [MethodImpl(MethodImplOptions.NoInlining)]
		    static RuntimeGuard()
		    {

		    }
    }
}

/// <summary>
/// The seventh argument is passed by ref, so the callee can write it back to the caller.
/// </summary>
internal delegate TResult RefFunc<T1, T2, T3, T4, T5, T6, T7, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, ref T7 arg7);
