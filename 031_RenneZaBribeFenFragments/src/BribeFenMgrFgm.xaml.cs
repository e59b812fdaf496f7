/*
 * Keeps the host title in step with the selected tab. When the tab selection changes, the handler
 * looks at the selected tab's content and tries four manager fragment types in turn. On the first
 * match, it takes the project file path from that fragment's model. The result goes to the
 * OnSetTitle callback, which gets an empty string when nothing matches.
 */
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.BribeFen.Fragments.TMapping;
using RenneZa.BribeFen.Fragments.TDataWork;
using RenneZa.BribeFen.Fragments.TCodeBuilder;
using System;

namespace RenneZa.BribeFen.Fragments
{
    /// <summary>
    /// BribeFenMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class BribeFenMgrFgm : FragmentModal
    {
        /// <summary>
        /// Set by the host to receive the title; while it is null the title is still worked out but
        /// not delivered.
        /// </summary>
        public Action<string> OnSetTitle { get; set; }
        public BribeFenMgrFgm()
        {
            InitializeComponent();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stays empty when no tab is selected or its content is none of the four types, so the
            // title is then cleared.
            var title = string.Empty;
            if (tbItems.SelectedItem != null)
            {
                var tabItem = tbItems.SelectedItem as TabItem;
                if (tabItem != null)
                {
                    // Each type is tried with as, so the first type that matches wins and the
                    // later checks are skipped.
                    var sqlBuilderMgrFgm = tabItem.Content as TSqlBuilderMgrFgm;
                    if (sqlBuilderMgrFgm != null)
                    {
                        title = sqlBuilderMgrFgm.Model.ProjectFile;
                    }
                    else
                    {
                        var dataWorkMgrFgm = tabItem.Content as TDataWorkMgrFgm;
                        if (dataWorkMgrFgm != null)
                        {
                            title = dataWorkMgrFgm.Model.ProjectFile;
                        }
                        else
                        {
                            var mappingConfigMgrFgm = tabItem.Content as TMappingConfigFgm;
                            if (mappingConfigMgrFgm != null)
                            {
                                title = mappingConfigMgrFgm.Model.ProjectFile;
                            }
                            else
                            {
                                var codeBuilderMgrFgm = tabItem.Content as TCodeBuilderMgrFgm;
                                if (codeBuilderMgrFgm != null)
                                {
                                    title = codeBuilderMgrFgm.Model.ProjectFile;
                                }
                            }
                        }
                    }
                }
            }
            OnSetTitle?.Invoke(title);
        }
    }
}
