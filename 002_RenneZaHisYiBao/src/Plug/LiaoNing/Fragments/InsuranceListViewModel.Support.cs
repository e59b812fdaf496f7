using System;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceListViewModel
    {
        /// <summary>
        /// The default stock-taking date the 3501 tab starts from (its constructor reads
        /// YbFactory.Instance.YbUtil.GetPandianDate(), which stands nowhere): today, this build's
        /// choice; a date set in the system parameter still replaces it.
        /// </summary>
        private sealed class YbFactory
        {
            internal static readonly YbFactory Instance = new YbFactory();

            internal readonly PandianDates YbUtil = new PandianDates();
        }

        private sealed class PandianDates
        {
            internal DateTime? GetPandianDate()
            {
                return DateTime.Today;
            }
        }
    }
}
