/*
 * Code-behind for a modal fragment that shows one person's information and opens clicked
 * hyperlinks in a browser through WdCommUtil.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Fragment
{
    /// <summary>
    /// PersonInformationFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PersonInformationFragment : FragmentModal
    {
        public PersonInformationFragment()
        {
            InitializeComponent();
        }

        public PersonInformationFragment(Person person) : this()
        {
            // The lookup dictionaries are filled before the person is assigned; a null person
            // throws at the IsSign check.
            Model.InitData();
            if (string.IsNullOrWhiteSpace(person.IsSign))
            {
                // A blank sign flag becomes "0", which is a key of the signed-status dictionary.
                person.IsSign = "0";
            }
            Model.person = person;
        }
        #region 内部方法
        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {

            try
            {
                Hyperlink link = e.Source as Hyperlink;
                if (link != null)
                {
                    WdCommUtil.OpenChromeBrowserUrl(link.NavigateUri.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a link without a NavigateUri, is shown in a message box
                // instead of escaping the handler.
                MessageBox.Show(ex.Message, "错误");
            }
        }
        #endregion
    }
}
