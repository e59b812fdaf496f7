/*
 * Prepares the outpatient charging view model: Init fetches a registration-type list from a remote
 * API and waits for the local cache. It then fills lookup dictionaries, on/off flags and grid
 * layout settings from system parameters, local configuration and cached data. Because Init is
 * async void, callers cannot await it. Any exception inside the try is only shown through
 * Messager.Error, so fields set before the failure keep their values and later ones are left
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;

namespace RenneZa.His.MenZhen.Fragments {
	public partial class MenZhenShouFeiViewModel : ListViewModel<object> {

		public virtual async void Init() {
			DateVis = Visibility.Collapsed;
			try {
				// The list is fetched before the cache wait, so a failing API call skips all
				// remaining initialisation and goes straight to the error message.
				List<BaseDjlx> result = await RenneZa.Api.V2.His.Api.BaseDjlxApi.List(1);
				_BaseRegTypeList = result;
				// Every lookup after this await, including the LoadBaseDict calls, runs only once
				// the cache wait completes.
				await HisLocalCacheUtil.WaitCacheLoaded(Loading);
				// This flag and the ones below are true only when the parameter value equals the
				// same looked-up string.
				IsShowNonlocalYb = String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, "", false), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920));
				isChuFangHeBingShouFei = String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100040, "", false), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920));
				// The null-conditional leaves the dictionary null when the cached source is null.
				// A duplicate key in any source makes ToDictionary throw, which the catch reports,
				// and every later assignment is skipped.
				BrlxDict = CommDataCache.BingRenType?.ToDictionary<object, object, object>(wx.iat.ich, wx.iat.ici);
				// These LoadBaseDict results have no null check, so a null result throws inside
				// the try.
				SexDict = HisLocalCacheUtil.LoadBaseDict(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(46616)).ToDictionary<CachedBaseDict, object, object>(wx.iat.icj, wx.iat.ick);
				ZjlxDict = HisLocalCacheUtil.LoadBaseDict(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3522)).ToDictionary<CachedBaseDict, object, object>(wx.iat.icl, wx.iat.icm);
				NldwDict = HisLocalCacheUtil.LoadBaseDict(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(87582)).ToDictionary<CachedBaseDict, object, object>(wx.iat.icn, wx.iat.ico);
				KsDict = CommDataCache.AllDeptList?.ToDictionary<object, object, object>(wx.iat.icp, wx.iat.icq);
				JieDanKeShiDatas = HisLocalCacheUtil.DepartmentDatas(false);
				BiaoShiDict = new Dictionary<object, object>();
				BiaoShiDict.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1696), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(75328));
				BiaoShiDict.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(75336));
				DwDict = CommDataCache.ProjectUnit?.ToDictionary<object, object, object>(wx.iat.icr, wx.iat.ics);
				FylbDict = CommDataCache.FyLx?.ToDictionary<object, object, object>(wx.iat.ict, wx.iat.icu);
				JxDict = CommDataCache.JiXing?.ToDictionary<object, object, object>(wx.iat.icv, wx.iat.icw);
				// The default query window starts exactly 72 hours before the current local time,
				// keeping the time of day.
				BeginDate = DateTime.Now.AddDays(-3.0);
				TabIndex = 0;
				IsPrintFaPiao = HisConfiguration.GetBoolConfig(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43444), false);
				IsPrintChuFangDan = HisConfiguration.GetBoolConfig(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43474), false);
				IsPrintQingDan = HisConfiguration.GetBoolConfig(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43512), false);
				IsPrintYiBaoJieSuanDan = HisConfiguration.GetBoolConfig(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43544), false);
				IsChargedPrint = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920).Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100223, "", false));
				// The default passed to HaveHisParam depends on IsShowCountryInfo. When the check
				// passes, the grid gets 16 columns and one name style; otherwise it gets 14
				// columns and another.
				if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100203, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920), ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).IsShowCountryInfo ? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1920) : btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1696), false)) {
					ColumnCount = 16;
					NameItemStyle = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88484);
				} else {
					ColumnCount = 14;
					NameItemStyle = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(89470);
				}
			} catch (Exception ex) {
				// Only the message is shown, and Init then returns normally.
				Messager.Error(ex.Message);
			}
		}
	}
}
