using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments {
	/// <summary>
	/// 贵州医保上传费用明细管理界面
	/// </summary>
	public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>,IYbProcessMessage {


		private async Task UploadCost(dynamic patient) {
			List<YbGyPriberixUpload> up = await GetServerUploadList(patient);

			// A null result uploads nothing.
			if (up != null) {
				// Unless re-uploading is enabled, records already uploaded (Status 1) are
				// skipped.
				if (!IsReuploadEnable)	up = up.FindAll(x=> x.Status != 1);

				if (up.Any()) {
					var service = new FenlaZoPlug();

					// Awaited one at a time, in list order, through one shared service.
					foreach (var m in up) {
						await UploadFenlaZoFee(patient, m, service);
					}
				}
			}
		}
	}

}
