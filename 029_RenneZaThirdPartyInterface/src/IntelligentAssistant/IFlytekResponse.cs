/*
 * Holds one reply read with Newtonsoft.Json, which uses the JsonProperty names to fill these four
 * string properties from the "code", "message", "data" and "error" members; each accessor only
 * reads or writes its own backing field.
 */
namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
	using Newtonsoft.Json;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Internal, so only code in this assembly can use this type.
	/// </summary>
	internal class IFlytekResponse
	{
		private string code;
		private string message;
		private string data;
		private string error;

		[JsonProperty("code")]
		public string Code
		{
			// NoInlining makes the JIT keep this accessor as a real call; every accessor in this
			// class carries the attribute.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.code;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.code = value;
			}
		}

		[JsonProperty("message")]
		public string Message
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.message;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.message = value;
			}
		}

		[JsonProperty("data")]
		public string Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.data;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.data = value;
			}
		}

		[JsonProperty("error")]
		public string Error
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.error;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.error = value;
			}
		}
	}
}
