/*
 * Holds process-wide static cache state for the SQLite layer: two dictionaries exposed by
 * reference, an outline file name and an outline flag. Setting the flag also writes a fixed set of
 * string-table entries into both maps, so readers of CacheMap or EmptyDataLoadMap see those
 * entries only after IsOutLineRuning has been set. The database file name comes from the string
 * table and is joined under the application base directory to form the file path.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using log4net;
using RenneZa.DataBase;
namespace RenneZa.DB.SQLite
{
	public partial class LocalDbCacheHelper
	{



		private static List<object> DBInitDatas;

		/// <summary>
		/// Returns the shared dictionary itself, not a copy, so changes made by any caller are seen
		/// by every other reader.
		/// </summary>
		public static Dictionary<string, object> CacheMap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cacheMap;
			}
		}

		public static Dictionary<string, object> EmptyDataLoadMap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return emptyDataLoadMap;
			}
		}


		private static string fileName;

		private static bool isOutline;

		/// <summary>
		/// Plain static storage with no validation, so null or empty values are kept as given.
		/// </summary>
		public static string OutLineFileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fileName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				fileName = value;
			}
		}

		public static bool IsOutLineRuning
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isOutline;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Entries are written through the indexer, so repeated sets overwrite existing
				// keys instead of throwing, and setting true or false writes the same entries.
				isOutline = value;
				cacheMap[StringTable.StringTable.Get(1412)] = StringTable.StringTable.Get(1436);
				cacheMap[StringTable.StringTable.Get(1448)] = StringTable.StringTable.Get(1474);
				cacheMap[StringTable.StringTable.Get(1500)] = StringTable.StringTable.Get(1526);
				cacheMap[StringTable.StringTable.Get(1548)] = StringTable.StringTable.Get(1576);
				cacheMap[StringTable.StringTable.Get(1594)] = StringTable.StringTable.Get(1624);
				cacheMap[StringTable.StringTable.Get(1654)] = StringTable.StringTable.Get(1686);
				cacheMap[StringTable.StringTable.Get(1710)] = StringTable.StringTable.Get(1730);
				cacheMap[StringTable.StringTable.Get(1748)] = "";
				cacheMap[StringTable.StringTable.Get(1772)] = StringTable.StringTable.Get(1804);
				cacheMap[StringTable.StringTable.Get(1836)] = StringTable.StringTable.Get(1866);
				cacheMap[StringTable.StringTable.Get(1896)] = StringTable.StringTable.Get(1922);
				cacheMap[StringTable.StringTable.Get(1938)] = StringTable.StringTable.Get(1968);
				cacheMap[StringTable.StringTable.Get(1980)] = StringTable.StringTable.Get(2006);
				cacheMap[StringTable.StringTable.Get(2022)] = StringTable.StringTable.Get(2044);
				cacheMap[StringTable.StringTable.Get(2066)] = StringTable.StringTable.Get(2094);
				cacheMap[StringTable.StringTable.Get(2122)] = StringTable.StringTable.Get(2152);
				cacheMap[StringTable.StringTable.Get(2182)] = StringTable.StringTable.Get(2210);
				// The same setter also fills the second map with two entries.
				emptyDataLoadMap[StringTable.StringTable.Get(2238)] = StringTable.StringTable.Get(2266);
				emptyDataLoadMap[StringTable.StringTable.Get(2284)] = StringTable.StringTable.Get(2308);
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string DbName()
		{
			// DbFilePath uses this value as the final path segment.
			return StringTable.StringTable.Get(2332);
		}

		/// <summary>
		/// Full path of the cache database, where SqlLiteOperator puts DbName(): the "SqLite数据库" folder of the application directory.
		/// </summary>
		public static string DbFilePath()
		{
			// Path.Combine joins the segments in order, and if DbName returned a rooted path, the
			// earlier segments would be dropped.
			return System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "SqLite数据库", DbName());
		}
	}
}
