/*
 * A waiting screen that carries a message, a company name, an application name and an icon as
 * dependency properties for its style to display. The company and application names come from
 * AssemblyInfos, both as registered defaults and again as values set in the constructor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using RenneZa.Common.Assemblies;

namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 功能描述：准备工作中
    /// </summary>
    public class WaitingControl : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WaitingControl()
        {
            // The message defaults to a fixed text; Icon gets no default, so it stays null until
            // set.
            WaitMessageProperty = DependencyProperty.Register("WaitMessage", typeof(string), typeof(WaitingControl), new UIPropertyMetadata("正在准备……"));
            CompanyNameProperty = DependencyProperty.Register("CompanyName", typeof(string), typeof(WaitingControl), new UIPropertyMetadata(AssemblyInfos.Company));
            ApplicationNameProperty = DependencyProperty.Register("ApplicationName", typeof(string), typeof(WaitingControl), new UIPropertyMetadata(AssemblyInfos.Title));
            IconProperty = DependencyProperty.Register("Icon", typeof(object), typeof(WaitingControl), new UIPropertyMetadata());
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WaitingControl), new FrameworkPropertyMetadata(typeof(WaitingControl)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaitingControl()
        {
            // Setting these in the constructor makes them local values, which in WPF outrank style
            // setters, so a style cannot replace them; only assigning or binding on the instance
            // can.
            CompanyName = AssemblyInfos.Company;
            ApplicationName = AssemblyInfos.Title;
        }
        /// <summary>
        /// Groups the property under this name in a designer's property grid.
        /// </summary>
        [Category("WaitingControl")]
        public string WaitMessage { get { return (string)GetValue(WaitMessageProperty); } set { SetValue(WaitMessageProperty, value); } }
        public string CompanyName { get { return ((string)(GetValue(CompanyNameProperty))); } set { SetValue(CompanyNameProperty, value); } }
        public string ApplicationName { get { return ((string)(GetValue(ApplicationNameProperty))); } set { SetValue(ApplicationNameProperty, value); } }
        public object Icon { get { return GetValue(IconProperty); } set { SetValue(IconProperty, value); } }

        public static readonly DependencyProperty WaitMessageProperty;
        public static readonly DependencyProperty CompanyNameProperty;
        public static readonly DependencyProperty ApplicationNameProperty;
        public static readonly DependencyProperty IconProperty;
    }
}
