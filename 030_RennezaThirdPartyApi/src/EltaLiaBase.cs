/*
 * Abstract client base holding a trace flag, a parser flag and a logger, while subclasses supply
 * Execute for a typed request and createErrorResponse for error results. Tracing starts disabled
 * and the logger starts as a DefaultWdLogger until the setters replace them.
 */
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api
{
	public abstract class EltaLiaBase: IEltaLia
	{
		private bool disableParser;
		private bool disableTrace;
		private IWdLogger topLogger;

		public EltaLiaBase ()
		{
			this.disableTrace = true;
			this.topLogger = new DefaultWdLogger ();
		}

		public void SetDisableTrace(bool disableTrace)
		{
			this.disableTrace = disableTrace;
		}

		public void SetWdLogger(IWdLogger topLogger)
		{
			this.topLogger = topLogger;
		}

		public IWdLogger GetLogger()
		{
			return this.topLogger;
		}

		public bool IsDisableParser{
			get{ return disableParser;}
		}

		public bool IsDisableTrace{
			get{ return disableTrace;}
		}

		public abstract T Execute<T>(IWdRequest<T> request) where T : WdResponse, new();

		protected abstract T createErrorResponse<T>(string errCode, string errMsg) where T : WdResponse, new();
	}
}
