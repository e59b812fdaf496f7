/*
 * Loads a page of patient records for the list view and turns free-text addresses into address
 * codes. ListData queries the patient API with the keyword, date range and hospital code, gives
 * every returned row a fixed upload status and a collapsed state, and clears the detail cache so
 * that details from the previous page are not reused. ResolveAddrCode first looks the address up
 * in a name-to-code cache. It then tries the keywords from ExtractAllAddrKeywords against the
 * cache and against the address API, and merges each API result into both maps while holding
 * _addrLock. If nothing matches, GenerateDefaultAddrCode builds a code from the id card.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Base;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments;
using His = RenneZa.His.Common.His;

/// <summary>
/// 患者信息管理Fragment
/// </summary>
public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
{
	/// <summary>
	/// Name-to-code cache. It stays null until the first non-empty address API result arrives, so
	/// every read checks for null first.
	/// </summary>
	private Dictionary<string, string> _addrNameToCode;

	/// <summary>
	/// Reverse code-to-name map, filled in the same locked step as _addrNameToCode. If a name or
	/// code repeats, the later entry overwrites the earlier one.
	/// </summary>
	private Dictionary<string, string> _addrCodeToName;

	/// <summary>
	/// Guards only the step that creates and fills the two address maps.
	/// </summary>
	private readonly object _addrLock = new object();

	/// <summary>
	/// 详情弹窗数据缓存：patientCode → 缓存内容
	/// </summary>
	private readonly Dictionary<string, DetailCache> detailCache = new Dictionary<string, DetailCache>();

	/// <summary>
	/// 查询数据列表
	/// </summary>
	public override async Task ListData(int index = 1)
	{
		try
		{
			Loading?.Show(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96700));
			// Cleared on every reload so that detail popups fetch fresh data for the new page
			// instead of reusing entries from the last one.
			detailCache.Clear();
			Paged<object> paged = await ThirdIdrsEmrPatientInfoApi.ListHisIdrsPatientByPage(new Dictionary<string, object>
			{
				{
					btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29674),
					Keyword
				},
				{
					btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88908),
					Begin
				},
				{
					btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(88922),
					End
				},
				{
					btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18570),
					His.his.HospitalCode
				}
			}, PageSize, index);
			List<object> dataList = paged.DataList;
			// A null or empty list skips the row setup but is still assigned to PatientList. The
			// success message then formats a null count as empty.
			if (dataList != null && dataList.Any())
			{
				foreach (object item in dataList)
				{
					dynamic val = item;
					val.iUploadStatus = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(98422);
					val.bExpand = false;
				}
			}
			// Paging state changes only after a successful fetch. On an exception the previous
			// page index and total stay as they were.
			PageIndex = index;
			PageTotal = paged.Total;
			PatientList = dataList;
			ShowErrorMsg(string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96716), PatientList?.Count), IconType.Success);
		}
		catch (Exception ex)
		{
			ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96740) + ex.Message, IconType.Error);
		}
		finally
		{
			Loading?.Hide();
		}
	}

	/// <summary>
	/// 根据地址名称/标识解析地址编码
	/// </summary>
	private async Task<string> ResolveAddrCode(string addrName, string idCard)
	{
		if (!string.IsNullOrEmpty(addrName) && _addrNameToCode != null)
		{
			if (_addrNameToCode.TryGetValue(addrName, out string value))
			{
				return value;
			}
			// Second try with surrounding whitespace removed, so " Name " can match a cached
			// "Name".
			string key = addrName.Trim();
			if (!string.IsNullOrEmpty(key) && _addrNameToCode.TryGetValue(key, out value))
			{
				return value;
			}
		}
		List<string> list = ExtractAllAddrKeywords(addrName);
		if (list.Count == 0)
		{
			// A null or empty address produces no keywords, so the code comes straight from the id
			// card.
			return GenerateDefaultAddrCode(idCard);
		}
		// Keywords are tried in the order ExtractAllAddrKeywords produced them, and the first one
		// that yields a code wins.
		foreach (string item in list)
		{
			string value2;
			if (_addrNameToCode != null && _addrNameToCode.TryGetValue(item, out value2))
			{
				return value2;
			}
			// If the API call or the merge fails for one keyword, the empty catch swallows the
			// error and the loop moves on to the next keyword.
			try
			{
				List<ThirdIdrsAddress> list2 = await ThirdIdrsAddressApi.ListAddress(item);
				if (list2 == null || list2.Count == 0)
				{
					continue;
				}
				object addrLock = _addrLock;
				bool lockTaken = false;
				try
				{
					Monitor.Enter(addrLock, ref lockTaken);
					// Both maps are created lazily inside the lock. Existing entries are
					// overwritten but never cleared.
					_addrNameToCode = _addrNameToCode ?? new Dictionary<string, string>();
					_addrCodeToName = _addrCodeToName ?? new Dictionary<string, string>();
					foreach (ThirdIdrsAddress item2 in list2)
					{
						_addrNameToCode[item2.AddrName] = item2.AddrCode;
						_addrCodeToName[item2.AddrCode] = item2.AddrName;
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(addrLock);
					}
				}
				// After the merge, the keyword itself may now be in the cache.
				if (_addrNameToCode != null && _addrNameToCode.TryGetValue(item, out value2))
				{
					return value2;
				}
				KeyValuePair<string, string> keyValuePair;
				// Otherwise any cached name that the full address ends with is accepted. This
				// scans the whole cache, not only the new results, and returns the first hit in
				// dictionary enumeration order.
				foreach (KeyValuePair<string, string> item3 in _addrNameToCode ?? new Dictionary<string, string>())
				{
					keyValuePair = item3;
					if (addrName != null && addrName.EndsWith(keyValuePair.Key))
					{
						return keyValuePair.Value;
					}
				}
			}
			catch
			{
			}
		}
		// Reached when no keyword matched through the cache, the API or the suffix scan.
		return GenerateDefaultAddrCode(idCard);
	}

	/// <summary>
	/// 从地址字符串中提取所有可能的查询关键词（有多少就组成多少关键词，由远及近）
	/// </summary>
	private List<string> ExtractAllAddrKeywords(string addrName)
	{
		List<string> list = new List<string>();
		if (string.IsNullOrEmpty(addrName))
		{
			return list;
		}
		// Tokens are split on spaces with empty entries removed. An address made only of spaces
		// yields no tokens, so the whole string is kept as one token, which then trims to nothing
		// and is skipped.
		List<string> list2 = addrName.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		if (!list2.Any())
		{
			list2.Add(addrName);
		}
		foreach (string item2 in list2)
		{
			string text = item2.Trim();
			// A token with the first fixed ending loses its last three characters and is trimmed
			// again before any variants are built.
			if (text.EndsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96864)))
			{
				text = text.Substring(0, text.Length - 3).Trim();
			}
			if (text.Length == 0)
			{
				continue;
			}
			// Candidates for each token: the token itself, a shortened form for each of three
			// fixed endings it has, and the token plus the last ending when it lacks that ending.
			// For example, a two-character token with none of the endings yields the token and
			// then the token plus the last ending.
			List<string> list3 = new List<string>();
			list3.Add(text);
			if (text.Length > 3 && text.EndsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96888)))
			{
				list3.Add(text.Substring(0, text.Length - 3));
			}
			if (text.Length > 2 && text.EndsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96874)))
			{
				list3.Add(text.Substring(0, text.Length - 2));
			}
			if (text.Length > 1 && text.EndsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96878)))
			{
				list3.Add(text.Substring(0, text.Length - 1));
			}
			if (text.Length > 1 && !text.EndsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96878)))
			{
				list3.Add(text + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96878));
			}
			foreach (string item3 in list3)
			{
				if (item3.Length > 0)
				{
					list.Add(item3);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// 没有匹配的地址名称或者身份证上的地址时，使用身份证前6位生成
	/// </summary>
	private string GenerateDefaultAddrCode(string idCard)
	{
		// An id card starting 123456 gives 123456000000000. A null, empty or shorter id card gets
		// the fixed fallback code below.
		if (!string.IsNullOrEmpty(idCard) && idCard.Length >= 6)
		{
			return idCard.Substring(0, 6) + "000000000";
		}
		return "3301000000000";
	}
}
