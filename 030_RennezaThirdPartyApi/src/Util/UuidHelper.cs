/*
 * Creates GUIDs with the Windows rpcrt4 UuidCreateSequential call and falls back to Guid.NewGuid
 * when that call returns nonzero, all under a type-wide lock with a 1 ms sleep per call.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RenneZa.ThirdParty.Api.Util
{
	public class UuidHelper
	{
		[DllImport("rpcrt4.dll", SetLastError=true)]
		private static extern int UuidCreateSequential(out Guid guid);
		
		public static Guid NewUuid()
		{
			Guid uuid;
			lock (typeof(UuidHelper)) 
			{
				if (UuidCreateSequential(out uuid) != 0)
					uuid = Guid.NewGuid();
				Thread.Sleep(1);
			}
			return uuid;
		}
		
		public static string NewUuidString()
		{
			Guid uuid = NewUuid();
			byte[] bytes = uuid.ToByteArray();
			// Swaps byte i with byte 15-i for i from 0 to 7, which reverses all 16 bytes before
			// formatting, e.g. bytes[0] and bytes[15] trade places.
			for (int i = 0; i < 8; i++) { 
				byte swap = bytes[15 - i];
				bytes[15 - i] = bytes[i];
				bytes[i] = swap;
			}
			return new Guid(bytes).ToString();
		}
	}


}
