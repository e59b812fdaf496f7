using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
	public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
	{
#if false // posts and reloads through Post/Get, which exist nowhere; nothing calls it
		private async Task UploadTraceCode(dynamic rec)
		{
			try
			{
				if (Patient == null)
				{
					return;
				}
				Loading?.Show(null);
				await Post(Patient.Id, rec);
				// Reloads only after the post succeeds.
				await Get(rec);
			}
			catch (Exception ex)
			{
				WdMessageBox.Alert("zEigkpAKDFBxMdsv" + ex.Message, "eYxWfi0NzSClXbuF");
			}
			finally
			{
				// Also runs on the early null-patient return, so Hide can run without Show.
				Loading?.Hide();
			}
		}
#endif
	}
}
