/*
 * Runs a WPF designer for a report query panel and keeps three forms of one layout in step: a
 * stored config XML, XAML text shown in an AvalonEdit document, and the live panel of controls
 * hosted in QueryPanel. Init and PanelTypeChanged turn config into XAML with BuildPanelXaml and
 * load it through InitControls. Nearly every property setter then edits the live panel and calls
 * OnControlToXamlCommand, which serializes the panel with BuildData and regenerates the XAML text.
 * PanelType ("Canvas", "Grid" or "Xaml") picks the positioning rules everywhere, and QueryPanel
 * and Fragment must be set before Init runs. In Grid mode a second, separately loaded copy of the
 * grid goes to Fragment as the mask and is the panel that receives drops.
 */
using System;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Models;
using RenneZa.Common.Constant;
using System.IO;
using System.Text;
using RenneZa.Common.Command;
using System.Windows.Input;
using System.Collections.ObjectModel;
using RenneZa.Common.Attach;
using RenneZa.Controls.Component;
using System.Xml;
using System.Windows.Media;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Extension;
using IconType = RenneZa.Common.Attach.IconType;
using Button = System.Windows.Controls.Button;

namespace RenneZa.His.Common.Fragments.Report
{
	public partial class ReportQueryDesignFgmVM : ModalViewModel
	{
		/// <summary>
		/// Marker left in a generated control's start tag where its panel placement attributes go.
		/// </summary>
		private const string PANEL_MARGIN_TAG = " @PANEL_MARGIN@ ";

		#region 常量
		/// <summary>
		/// Default namespace attribute written into the blank custom XAML template by
		/// BuildEmptyXamlData.
		/// </summary>
		public static readonly string XamlHeader = "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"";
		/// <summary>
		/// Default panel size in pixels, used for the empty config (700 by 75) and when
		/// PanelTypeChanged has no loaded panel to measure.
		/// </summary>
		public static readonly double Panel_Default_Width = 700;
		public static readonly double Panel_Default_Height = 75;
		#endregion

		#region 构造函数
		/// <summary>
		/// The defaults assigned here only store their values: _CurControl and Panel are still null
		/// and PanelType is unset, so no setter touches a control or regenerates XAML until Init
		/// runs.
		/// </summary>
		public ReportQueryDesignFgmVM()
		{
			IsModifyPanelType = true;
			Title = "报表查询面板设计";
			XamlDocument = new TextDocument();
			ControlList = new ObservableCollection<UIElement>();
			// Keys are the internal panel types tested throughout the class, with "Xaml" meaning
			// hand-edited XAML; values are the display names.
			PanelTypeMap = new Dictionary<string, string>()
			{
				{"Canvas","Canvas" },
				{"Grid","Grid" },
				{"Xaml","自定义布局" },
			};
			CtrlVertical = VerticalAlignment.Stretch;
			CtrlHorizontal = HorizontalAlignment.Stretch;
			IsShowGridLine = true;

			#region 命令
			// Each command runs one of the handlers in the events region.
			ControlToXamlCommand = new ActionCommand(OnControlToXamlCommand, 500);
			XamlToControlCommand = new ActionCommand(OnXamlToControlCommand, 500);
			DeleteControlCommand = new ActionCommand(OnDeleteControlCommand, 500);
			#endregion

		}
		#endregion

		#region 字段属性
		/// <summary>
		/// 面板容器
		/// </summary>
		public Border QueryPanel { get; set; }
		/// <summary>
		/// 面板控件
		/// </summary>
		public ReportQueryDesignFgm Fragment { get; set; }
		/// <summary>
		/// 被设计的面板
		/// </summary>
		public Panel Panel { get; set; }
		/// <summary>
		/// 当前控件
		/// </summary>
		public FrameworkElement _CurControl { get; set; }

		/// <summary>
		/// 当前控件
		/// </summary>
		public FrameworkElement CurControl
		{
			get { return (FrameworkElement)GetValue(); }
			set
			{
				// Storing the value and then calling SetCurControl loads the chosen control's
				// properties into the Ctrl* fields, the same path a drag start in
				// BuildControlDraggable uses.
				SetValue(value);
				SetCurControl(value);
			}
		}
		/// <summary>
		/// 被设计的面板下的子元素，用于树浏览
		/// </summary>
		public ObservableCollection<UIElement> ControlList
		{
			get { return (ObservableCollection<UIElement>)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 被设计的面板的宽度
		/// </summary>
		public double PanelWidth
		{
			get { return GetDouble(); }
			set
			{
				SetValue(value);
				// Values of 0 or less, or a missing panel, are only stored; otherwise the panel is
				// resized and the XAML regenerated. InitControls clears Panel before setting this,
				// so loading a size never triggers regeneration.
				if (value > 0 && Panel != null)
				{
					Panel.Width = value;
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 被设计的面板的高度
		/// </summary>
		public double PanelHeight
		{
			get { return GetDouble(); }
			set
			{
				SetValue(value);
				// Same rule as PanelWidth: only a positive value with a panel present resizes and
				// regenerates.
				if (value > 0 && Panel != null)
				{
					Panel.Height = value;
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件名称
		/// </summary>
		public string CtrlName
		{
			get { return GetString(); }
			set
			{
				SetValue(value);
				// Renames the selected control and regenerates; with nothing selected the name is
				// only stored.
				if (_CurControl != null)
				{
					_CurControl.Name = value;
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件文本
		/// </summary>
		public string CtrlText
		{
			get { return GetString(); }
			set
			{
				SetValue(value);
				if (_CurControl != null)
				{
					// Only TextBlock, Button, TextBox, CheckBox and RadioButton receive the text;
					// for any other selected control the value is stored and the XAML is still
					// regenerated.
					if (_CurControl is TextBlock)
						(_CurControl as TextBlock).Text = value;
					else if (_CurControl is Button)
						(_CurControl as Button).Content = value;
					else if (_CurControl is TextBox)
						(_CurControl as TextBox).Text = value;
					else if (_CurControl is CheckBox)
						(_CurControl as CheckBox).Content = value;
					else if (_CurControl is RadioButton)
						(_CurControl as RadioButton).Content = value;
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件顶部(当被设计的面板为Canvas时，控件在Canvas定位)
		/// </summary>
		public double CtrlTop
		{
			get { return GetDouble(); }
			set
			{
				SetValue(value);
				// Only a strictly positive offset on a Canvas panel is applied, so entering 0
				// leaves the control's current Canvas.Top as it was.
				if (value > 0 && _CurControl != null && Panel is Canvas)
				{
					_CurControl.SetValue(Canvas.TopProperty, value);
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件左边(当被设计的面板为Canvas时，控件在Canvas定位)
		/// </summary>
		public double CtrlLeft
		{
			get { return GetDouble(); }
			set
			{
				SetValue(value);
				// Same rule as CtrlTop, for Canvas.Left.
				if (value > 0 && _CurControl != null && Panel is Canvas)
				{
					_CurControl.SetValue(Canvas.LeftProperty, value);
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件所在行(当被设计的面板为Grid时，控件在Grid定位)
		/// </summary>
		public int CtrlRow
		{
			get { return GetInt(); }
			set
			{
				SetValue(value);
				// Row 0 is accepted here, unlike CtrlTop, because Grid indexes start at 0; the
				// value is only applied when the panel is a Grid.
				if (value >= 0 && _CurControl != null && Panel is Grid)
				{
					_CurControl.SetValue(Grid.RowProperty, value);
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件所在列(当被设计的面板为Grid时，控件在Grid定位)
		/// </summary>
		public int CtrlColumn
		{
			get { return GetInt(); }
			set
			{
				SetValue(value);
				// Same rule as CtrlRow, for the column index.
				if (value >= 0 && _CurControl != null && Panel is Grid)
				{
					_CurControl.SetValue(Grid.ColumnProperty, value);
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件的宽
		/// </summary>
		public string CtrlWidth
		{
			get { return GetString(); }
			set
			{
				SetValue(value);
				if (_CurControl != null)
				{
					// Worked cases: "" gives NaN (automatic size); "120" gives 120; "0" or "-3"
					// gives NaN; text that does not parse, such as "abc", leaves the width
					// unchanged, yet the XAML is still regenerated.
					if (string.IsNullOrEmpty(value))
						_CurControl.Width = double.NaN;
					else if (double.TryParse(value, out double ctrlWidth))
					{
						if (ctrlWidth > 0)
							_CurControl.Width = ctrlWidth;
						else
							_CurControl.Width = double.NaN;
					}
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件的高
		/// </summary>
		public string CtrlHeight
		{
			get { return GetString(); }
			set
			{
				SetValue(value);
				if (_CurControl != null)
				{
					// Same parsing rules as CtrlWidth, applied to the height.
					if (string.IsNullOrEmpty(value))
						_CurControl.Height = double.NaN;
					else if (double.TryParse(value, out double ctrlHeight))
					{
						if (ctrlHeight > 0)
							_CurControl.Height = ctrlHeight;
						else
							_CurControl.Height = double.NaN;
					}
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件标记
		/// </summary>
		public string CtrlTag
		{
			get { return GetString(); }
			set
			{
				// Only stored; nothing is applied to the control and no XAML is regenerated.
				SetValue(value);
			}
		}
		/// <summary>
		/// 当前控件垂直方向
		/// </summary>
		public VerticalAlignment CtrlVertical
		{
			get { return (VerticalAlignment)GetValue(); }
			set
			{
				SetValue(value);
				if (_CurControl != null)
				{
					// Applied on every panel type, though only the Grid form of BuildControlData
					// writes the alignment back into the config.
					_CurControl.VerticalAlignment = value;
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件水平方向
		/// </summary>
		public HorizontalAlignment CtrlHorizontal
		{
			get { return (HorizontalAlignment)GetValue(); }
			set
			{
				SetValue(value);
				if (_CurControl != null)
				{
					_CurControl.HorizontalAlignment = value;
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件行跨度(当被设计的面板为Grid时，控件在Grid定位)
		/// </summary>
		public int CtrlRowSpan
		{
			get { return GetInt(); }
			set
			{
				SetValue(value);
				// Spans of 0 or less are ignored, and spans only apply when the panel is a Grid.
				if (_CurControl != null && Panel is Grid && value > 0)
				{
					_CurControl.SetValue(Grid.RowSpanProperty, value);
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 当前控件列跨度(当被设计的面板为Grid时，控件在Grid定位)
		/// </summary>
		public int CtrlColumnSpan
		{
			get { return GetInt(); }
			set
			{
				SetValue(value);
				if (_CurControl != null && Panel is Grid && value > 0)
				{
					_CurControl.SetValue(Grid.ColumnSpanProperty, value);
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 布局转自定义命令
		/// </summary>
		public ICommand ControlToXamlCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 自定义转布局命令
		/// </summary>
		public ICommand XamlToControlCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// xaml
		/// </summary>
		public TextDocument XamlDocument
		{
			get { return (TextDocument)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 删除控件命令
		/// </summary>
		public ICommand DeleteControlCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 面板类型与名称对应
		/// </summary>
		public Dictionary<string, string> PanelTypeMap
		{
			get { return (Dictionary<string, string>)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// 是否修改面板类型以响应相关处理
		/// </summary>
		public bool IsModifyPanelType { get; set; } = true;
		/// <summary>
		/// 面板类型
		/// </summary>
		public string PanelType
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// Grid的列数
		/// </summary>
		public int GridColumnCount
		{
			get { return GetInt(); }
			set
			{
				var maxColumn = value;
				// Reconciles the Grid's ColumnDefinitions, the GridColumnList index list and the
				// stored count. Example: with 3 definitions, setting 5 appends 2 and the list
				// becomes 0 to 4; setting 2 removes the last one; setting 0 keeps the grid as is
				// and reports its current count. Outside Grid mode the definitions are untouched,
				// but the list still follows the value.
				if ("Grid".Equals(PanelType) && Panel != null)
				{
					if (Panel is Grid panel)
					{
						if (value > 0)
						{
							if (panel.ColumnDefinitions.Count < value)
							{
								//比较增加
								for (int i = panel.ColumnDefinitions.Count; i < value; i++)
								{
									panel.ColumnDefinitions.Add(new ColumnDefinition());
								}
							}
							else if (panel.ColumnDefinitions.Count > value)
							{
								//比较移除
								for (int i = panel.ColumnDefinitions.Count; i > value; i--)
								{
									// Removing from the highest index keeps the remaining indexes
									// valid while the collection shrinks.
									panel.ColumnDefinitions.RemoveAt(i - 1);
								}
							}
						}
						else
						{
							// 0，则获取Grid列数
							SetValue(panel.ColumnDefinitions.Count);
							maxColumn = panel.ColumnDefinitions.Count;
						}
					}
				}
				// The list is rebuilt, and the XAML regenerated, only when its length changes, so
				// setting the same count again does not regenerate; a null list always counts as
				// changed, even for a count of 0.
				if ((GridColumnList?.Count) != maxColumn)
				{
					List<int> columnIndexes = new List<int>();
					for (int i = 0; i < maxColumn; i++)
					{
						columnIndexes.Add(i);
					}
					GridColumnList = columnIndexes;
					OnControlToXamlCommand(null);
				}
				SetValue(maxColumn);
			}
		}
		/// <summary>
		/// Grid的列数列表（用于选择当前属性列）
		/// </summary>
		public List<int> GridColumnList
		{
			get { return (List<int>)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// Grid 当前属性列
		/// </summary>
		public int CurGridColumn
		{
			get { return GetInt(); }
			set
			{
				SetValue(value);
				if ("Grid".Equals(PanelType) && Panel != null)
				{
					if (Panel is Grid panel)
					{
						if (value >= 0 && value < panel.ColumnDefinitions.Count)
						{
							// Choosing a column copies its GridLength text ("Auto", "*", "2*" or a
							// pixel number) into GridColumnHeight, whose setter parses it back
							// onto the same column and regenerates, so selecting a column also
							// refreshes the XAML.
							GridColumnHeight = panel.ColumnDefinitions[value].Width.ToString();
						}
					}
				}
			}
		}
		/// <summary>
		/// Grid 当前属性列高度
		/// </summary>
		public string GridColumnHeight
		{
			get { return GetString(); }
			set
			{
				// Applies the text to the Width of the column picked by CurGridColumn, but only in
				// Grid mode with that index in range. Examples: "80" gives 80 pixels; "AUTO" gives
				// Auto (case ignored); "*" gives 1 star; "2.5*" gives 2.5 star. Negative numbers
				// and other text leave the width as it was; the text is stored in every case.
				if ("Grid".Equals(PanelType) && Panel != null)
				{
					if (Panel is Grid panel)
					{
						if (CurGridColumn >= 0 && CurGridColumn < panel.ColumnDefinitions.Count)
						{
							var column = panel.ColumnDefinitions[CurGridColumn];
							if (!string.IsNullOrEmpty(value))
							{
                                // The numeric test runs first, so "0" becomes a zero-pixel column
                                // instead of reaching the Auto or star cases.
                                if (double.TryParse(value, out var dval) && dval >= 0)
                                {
                                    column.Width = new GridLength(dval);
                                }
                                else if (value.ToLower().Equals("auto"))
                                {
                                    column.Width = GridLength.Auto;
                                }
                                else if(value.EndsWith("*"))
                                {
                                    // A bare "*" has no number in front of it, so it counts as a
                                    // weight of 1.
                                    if (value.Length == 1)
                                    {
                                        column.Width = new GridLength(1, GridUnitType.Star);
                                    }
                                    else
                                    {
                                        if (double.TryParse(value.Substring(0, value.Length - 1), out var star))
                                        {
                                            column.Width = new GridLength(star, GridUnitType.Star);
                                        }
                                    }
                                }
							}
							OnControlToXamlCommand(null);
						}
					}
				}
				SetValue(value);
			}
		}
		/// <summary>
		/// Grid的行数
		/// </summary>
		public int GridRowCount
		{
			get { return GetInt(); }
			set
			{
				// Same reconciliation as GridColumnCount, applied to RowDefinitions and
				// GridRowList.
				var maxRow = value;
				if ("Grid".Equals(PanelType) && Panel != null)
				{
					if (Panel is Grid panel)
					{
						if (value > 0)
						{
							if (panel.RowDefinitions.Count < value)
							{
								//比较增加
								for (int i = panel.RowDefinitions.Count; i < value; i++)
								{
									panel.RowDefinitions.Add(new RowDefinition());
								}
							}
							else if (panel.RowDefinitions.Count > value)
							{
								//比较移除
								for (int i = panel.RowDefinitions.Count; i > value; i--)
								{
									panel.RowDefinitions.RemoveAt(i - 1);
								}
							}
						}
						else
						{
							// 0，则获取Grid行数
							SetValue(panel.RowDefinitions.Count);
							maxRow = panel.RowDefinitions.Count;
						}
					}
				}
				// As for columns, the row list is rebuilt and the XAML regenerated only when the
				// count differs from the list length.
				if ((GridRowList?.Count) != maxRow)
				{
					var rowIndexes = new List<int>();
					for (int i = 0; i < maxRow; i++)
					{
						rowIndexes.Add(i);
					}
					GridRowList = rowIndexes;
					OnControlToXamlCommand(null);
				}
				SetValue(maxRow);
			}
		}
		/// <summary>
		/// Grid的行数列表（用于选择当前属性行）
		/// </summary>
		public List<int> GridRowList
		{
			get { return (List<int>)GetValue(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// Grid 当前属性行
		/// </summary>
		public int CurGridRow
		{
			get { return GetInt(); }
			set
			{
				SetValue(value);
				if ("Grid".Equals(PanelType) && Panel != null)
				{
					if (Panel is Grid panel)
					{
						if (value >= 0 && value < panel.RowDefinitions.Count)
						{
							// Loads the row's GridLength text into GridRowHeight, which writes it
							// back onto the same row and regenerates.
							GridRowHeight = panel.RowDefinitions[value].Height.ToString();
						}
					}
				}
			}
		}
		/// <summary>
		/// Grid 当前属性行高度
		/// </summary>
		public string GridRowHeight
		{
			get { return GetString(); }
			set
			{
				// Same parsing as GridColumnHeight, applied to the Height of the row picked by
				// CurGridRow; for example "3*" gives a weight of 3.
				if ("Grid".Equals(PanelType) && Panel != null)
				{
					if (Panel is Grid panel)
					{
						if (CurGridRow >= 0 && CurGridRow < panel.RowDefinitions.Count)
						{
							var row = panel.RowDefinitions[CurGridRow];
							if (!string.IsNullOrEmpty(value))
							{
                                if (double.TryParse(value, out var dval) && dval >= 0)
                                {
                                    row.Height = new GridLength(dval);
                                }
                                else if (value.ToLower().Equals("auto"))
                                {
                                    row.Height = GridLength.Auto;
                                }
                                else if(value.EndsWith("*"))
                                {
                                    if (value.Length == 1)
                                    {
                                        row.Height = new GridLength(1, GridUnitType.Star);
                                    }
                                    else
                                    {
                                        if (double.TryParse(value.Substring(0, value.Length - 1), out var star))
                                        {
                                            row.Height = new GridLength(star, GridUnitType.Star);
                                        }
                                    }
                                }
							}
							OnControlToXamlCommand(null);
						}
					}
				}
				SetValue(value);
			}
		}
		/// <summary>
		/// 设置是否显示Grid掩码线
		/// </summary>
		public bool IsShowGridLine
		{
			get { return GetBool(); }
			set
			{
				// Regenerating rebuilds the mask copy and hands this flag to
				// Fragment.ShowGridMaskLine; in Xaml mode the flag is applied to GridMaskLinePanel
				// instead.
				SetValue(value);
				OnControlToXamlCommand(null);
			}
		}
		/// <summary>
		/// 掩码线面板
		/// </summary>
		public Grid GridMaskLinePanel { get; set; }
		/// <summary>
		/// 是否Grid面板
		/// </summary>
		public bool IsGridPanel
		{
			// Set by InitControls whenever the loaded root is a Grid, including a Grid root
			// written in Xaml mode, where PanelType stays "Xaml".
			get { return GetBool(); }
			set { SetValue(value); }
		}
		#endregion

		#region 公共
		/// <summary>
		/// 初始化
		/// </summary>
		public bool Init(string config)
		{
			// Returns false after showing the message if parsing, formatting or loading throws;
			// PanelTypeChanged uses that result to fall back to the old type.
			try
			{
				if (string.IsNullOrEmpty(config))
				{
					// Example: an empty config becomes <NewQueryUI width="700"
					// height="75"></NewQueryUI>, which BuildPanelXaml turns into an empty Canvas
					// panel.
					config = BuildEmptyData();
				}
				string xaml = BuildPanelXaml(config, out var panelType, OnBuildControlEvent);
				// PanelType must be set before InitControls, because it decides whether loaded
				// children become draggable and how the drop panel behaves.
				PanelType = panelType;
				// The editor shows an indented copy, while InitControls loads the unformatted
				// string.
				XamlDocument.Text = FormatXml(xaml);
				InitControls(xaml);
			}
			catch (Exception ex)
			{
				this.ShowErrorMsg("初始化时失败：" + ex.Message);
				return false;
			}
			return true;
		}
		/// <summary>
		/// 初始化控件
		/// </summary>
		/// <param name="xaml"></param>
		private void InitControls(string xaml)
		{
			// The runtime type of the loaded root, not PanelType, decides which branch below hosts
			// it.
			var root = System.Windows.Markup.XamlReader.Load(new XmlTextReader(new StringReader(xaml)) { XmlResolver = null });
			// With Panel cleared, the PanelHeight and PanelWidth assignments below only record the
			// size and do not resize or regenerate anything.
			Panel = null;
			//提取grid面板
			Panel grdMaskLine = null;
			IsGridPanel = false;
			if (root is Canvas canvas)
			{
				PanelHeight = canvas.Height;
				PanelWidth = canvas.Width;
				Panel = canvas;
				QueryPanel.Child = canvas;
				grdMaskLine = canvas;
			}
			else if (root is Grid grid)
			{
				PanelHeight = grid.Height;
				PanelWidth = grid.Width;
				Panel = grid;
				QueryPanel.Child = grid;
				// These run after Panel is the grid, so they take the loaded definition counts and
				// rebuild the index lists, which can regenerate the XAML text from the live grid.
				GridColumnCount = grid.ColumnDefinitions.Count;
				GridRowCount = grid.RowDefinitions.Count;
				// A second, independent instance of the same XAML is given to Fragment as the mask
				// and becomes the drop target, so background changes made while dragging land on
				// that copy and not on the designed grid.
				var g = System.Windows.Markup.XamlReader.Load(new XmlTextReader(new StringReader(xaml)) { XmlResolver = null }) as Grid;
				Fragment.ShowGridMaskLine(g, IsShowGridLine);
				grdMaskLine = g;
				IsGridPanel = true;
			}
			else if (root is Panel panel)
			{
				PanelHeight = panel.Height;
				PanelWidth = panel.Width;
				Panel = panel;
				QueryPanel.Child = panel;
				// Any other Panel root, which only custom XAML can produce, is hosted and used as
				// its own drop target.
				grdMaskLine = panel;
			}
			else
			{
				// Panel stays null here, so the children loop and drop wiring below are skipped.
				ShowErrorMsg($"面板类型异常，不能处理类型 {root.GetType().Name}");
			}
			if (Panel != null)
			{
				Fragment.AllowChildMovable(Panel);
				ControlList.Clear();
				foreach (FrameworkElement item in Panel.Children)
				{
					// Each child's Tag is overwritten with its type name, replacing any Tag the
					// XAML set.
					item.Tag = item.GetType().Name;
					ControlList.Add(item);
					if ("Grid".Equals(PanelType))
					{
						BuildControlDraggable(item);
					}
				}
				// Handlers are added on every call; for a Canvas the target is the designed canvas
				// itself.
				BuildDragPanel(grdMaskLine);
			}
		}
		/// <summary>
		/// 构建可拖放的面板
		/// </summary>
		/// <param name="dragPanel"></param>
		private void BuildDragPanel(Panel dragPanel)
		{
			// Wires drop and highlight handlers onto the given panel. A drop carrying a
			// "System.Windows.FrameworkElement" entry moves that existing control to the row and
			// column of the Border it lands on; any other drop is read as a new widget whose
			// ListViewItem Tag names the control to create. Borders tagged "Mask" turn Coral on
			// enter and back to White on leave or drop, while any other target recolors the whole
			// panel.
			dragPanel.AllowDrop = true;
			if (!"Grid".Equals(PanelType))
				dragPanel.Background = Brushes.White;
			dragPanel.Drop += (sender, args) =>
			{
				//获取拖动元素
				var data = args.Data.GetData("System.Windows.FrameworkElement");
				if (data != null)
				{
					//如果拖动元素不为空，则是拖动控件操作
					if (data is FrameworkElement fe)
					{
						// An existing control dropped anywhere other than a mask Border is not
						// moved, and the handler still returns, so it is never taken for a new
						// widget.
						if (args.OriginalSource is Border border)
						{
							if ("Mask".Equals(border.Tag))
							{
								//目标是掩码的情况下
								border.Background = Brushes.White;
								fe.SetValue(Grid.RowProperty, border.GetValue(Grid.RowProperty));
								fe.SetValue(Grid.ColumnProperty, border.GetValue(Grid.ColumnProperty));
								//重新解析成xaml
								OnControlToXamlCommand(null);
							}
						}

						return;
					}
				}
				//不是拖动控件操作，则是拖动新控件的操作
				string name = ((ListViewItem)args.Data.GetData("QueryWidget")).Tag as string;
				FrameworkElement element = null;
				// Grid cells size their controls, so widths stay automatic (NaN) there; on other
				// panels inputs start 75 pixels wide.
				var defWidth = "Grid".Equals(PanelType) ? double.NaN : 75d;
				if ("TextBlock".Equals(name))
				{
					//textblock
					element = new TextBlock() { Text = "文本" };
				}
				else if ("TextBox".Equals(name))
				{
					//TextBox
					element = new TextBox() { Width = defWidth };
				}
				else if ("DateTimePicker".Equals(name))
				{
					// DateTimePicker and DateTime both create a WDDateTimePicker; only the first
					// sets date-only mode, which BuildControlData later writes as exttype "1".
					element = new WDDateTimePicker() { IsDateMode = true };
				}
				else if ("DateTime".Equals(name))
				{
					element = new WDDateTimePicker();
				}
				else if ("SpanDatePicker".Equals(name))
				{
					element = new SpanDateTimePicker() { Mode= SpanDateTimePickerType.Date };
				}
				else if ("SpanDateTime".Equals(name))
				{
					element = new SpanDateTimePicker() { Mode = SpanDateTimePickerType.DateTime };
				}
				else if ("CheckBox".Equals(name))
				{
					//checkbox
					element = new CheckBox() { Content = "CheckBox" };
				}
				else if ("RadioButton".Equals(name))
				{
					//RadioButton
					element = new RadioButton() { Content = "RadioButton" };
				}
				else if ("ComboBox".Equals(name))
				{
					//ComboBox
					element = new ComboBox()
					{
						Width = defWidth,
						Items = { "0:{方式1}", "1:{方式2}", "2:{方式99}" },
						VerticalContentAlignment = VerticalAlignment.Center,
					};
				}
				else if ("SearchBox".Equals(name))
				{
					element = new SearchBox()
					{
						ServiceName = "query",
						Width = defWidth
					};
				}
				else if ("Button".Equals(name))
				{
					//按钮
					element = new Button()
					{
						Content = "按钮"
					};
					//超链按钮
					element.SetResourceReference(FrameworkElement.StyleProperty, "HyperlinkButton");
					element.SetValue(global::RenneZa.Common.Attach.Icon.TypeProperty, IconType.Search);
				}
				// A widget name with no branch above leaves element null, so nothing is added and
				// only the panel background is reset.
				if (element != null)
				{
					element.Tag = element.GetType().Name;
					if ("Canvas".Equals(PanelType))
					{
						//在拖动面板的可视区域里要进行相对偏移量计算，不能直接使用鼠标位置，否则当前可视面板有滚动时会产生误差
						var pos = args.GetPosition(Panel);
						element.SetValue(Canvas.TopProperty, pos.Y);
						element.SetValue(Canvas.LeftProperty, pos.X);
					}
					else if ("Grid".Equals(PanelType))
					{
						if (args.OriginalSource is Border border)
						{
							if ("Mask".Equals(border.Tag))
							{
								//目标是掩码的情况下
								border.Background = Brushes.White;
								element.SetValue(Grid.RowProperty, border.GetValue(Grid.RowProperty));
								element.SetValue(Grid.ColumnProperty, border.GetValue(Grid.ColumnProperty));
								element.VerticalAlignment = VerticalAlignment.Center;
							}
						}
					}
					// The control joins the panel and ControlList, is made movable by Fragment
					// and, in Grid mode, draggable between cells, all before the XAML is
					// regenerated from the updated panel.
					Panel.Children.Add(element);
					ControlList.Add(element);
					Fragment.AllowControlMovable(element);
					if ("Grid".Equals(PanelType))
					{
						//grid类型时，需要构建拖放
						BuildControlDraggable(element);
					}
					OnControlToXamlCommand(null);
				}

				//还原拖动面板背景
				dragPanel.Background = Brushes.White;
			};
			// Highlights the mask cell under the pointer, or the whole panel when the target is
			// not a mask Border.
			dragPanel.DragEnter += (sender, args) =>
			{
				if (args.OriginalSource is Border b)
				{
					if ("Mask".Equals(b.Tag))
					{
						b.Background = Brushes.Coral;
					}
					else
					{
						dragPanel.Background = Brushes.Coral;
					}
				}
				else
				{
					dragPanel.Background = Brushes.Coral;
				}
			};
			// Undoes the DragEnter highlight on the same target.
			dragPanel.DragLeave += (sender, args) =>
			{
				if (args.OriginalSource is Border b)
				{
					if ("Mask".Equals(b.Tag))
					{
						b.Background = Brushes.White;
					}
					else
					{
						dragPanel.Background = Brushes.White;
					}
				}
				else
				{
					dragPanel.Background = Brushes.White;
				}
			};
		}
		/// <summary>
		/// 为控件构建可拖放
		/// </summary>
		/// <param name="ctrl"></param>
		private void BuildControlDraggable(FrameworkElement ctrl)
		{
			// Pressing the left button selects the control and starts a drag that carries the
			// control itself under "System.Windows.FrameworkElement", which the Drop handler
			// treats as a move. DragDrop.DoDragDrop blocks until the drag ends, so the adorner
			// added to Fragment's layer is visible only during the drag and is removed right
			// afterwards.
			ctrl.PreviewMouseLeftButtonDown += (sender, args) =>
			{
				SetCurControl(ctrl);
				DataObject data = new DataObject("System.Windows.FrameworkElement", ctrl);
				//拖动光标
				var adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(Fragment);
				var _draggableAdorner = new DraggableAdorner(ctrl);
				adornerLayer.Add(_draggableAdorner);
				//拖动
				DragDrop.DoDragDrop(Fragment, data, DragDropEffects.Copy);
				//移除
				adornerLayer.Remove(_draggableAdorner);
			};
		}
		/// <summary>
		/// 构建面板数据
		/// </summary>
		/// <returns></returns>
		public string BuildData()
		{
			// Xaml mode wraps the editor text as it is; otherwise the live panel must match
			// PanelType, and a mismatch or missing panel yields "", which Validate treats as a
			// failure.
			if ("Xaml".Equals(PanelType))
			{
				return BuildXamlData(XamlDocument.Text);
			}
			if (Panel != null)
			{
				if ("Canvas".Equals(PanelType) && Panel is Canvas canvas)
				{
					return BuildCanvasData(canvas);
				}
				if ("Grid".Equals(PanelType) && Panel is Grid grid)
				{
					return BuildGridData(grid);
				}
			}
			return "";
		}
		#endregion

		#region 辅助
		/// <summary>
		/// 构面板xaml
		/// </summary>
		/// <param name="ctrlJson"></param>
		/// <param name="panelType"></param>
		/// <returns></returns>
		public static string BuildPanelXaml(string ctrlJson, out string panelType, BuildControlEvent onBuildControlEvent = null)
		{
			// The config root name picks the panel, and the stored names are crossed: a "Grid" or
			// "NewQueryUI" root builds a Canvas panel, while a "Canvas" root builds a Grid panel
			// with row and column definitions. A "Xaml" root returns its inner Xaml element's text
			// unchanged, and any other root throws.
			var doc = System.Xml.Linq.XElement.Parse(ctrlJson);
			panelType = doc.Name.LocalName;
			var rowColXaml = "";
			if ("Grid".Equals(panelType) || "NewQueryUI".Equals(panelType))
			{
				panelType = "Canvas";
			}
			else if ("Canvas".Equals(panelType))
			{
				// Example: <Cols><item value="100"/><item/></Cols> gives two ColumnDefinitions,
				// Width="100" and Width="*"; a row item without a value gives Height="Auto".
				var colour = doc.Element("Cols")?.Elements("item");
				if (colour != null)
				{
					string colStr = "";
					foreach (var col in colour)
					{
						var columnWidth = col.Attribute("value")?.Value;
						if (string.IsNullOrEmpty(columnWidth))
						{
							columnWidth = "*";
						}
						colStr += " <ColumnDefinition Width=\"" + columnWidth + "\" />";
					}
					if (!string.IsNullOrEmpty(colStr))
					{
						rowColXaml += "<Grid.ColumnDefinitions>" + colStr + "</Grid.ColumnDefinitions>";
					}
				}
				var rowdur = doc.Element("Rows")?.Elements("item");
				if (rowdur != null)
				{
					string rowStr = "";
					foreach (var row in rowdur)
					{
						var rowHeight = row.Attribute("value")?.Value;
						if (string.IsNullOrEmpty(rowHeight))
						{
							rowHeight = "Auto";
						}
						rowStr += " <RowDefinition Height=\"" + rowHeight + "\" />";
					}
					if (!string.IsNullOrEmpty(rowStr))
					{
						rowColXaml += "<Grid.RowDefinitions>" + rowStr + "</Grid.RowDefinitions>";
					}
				}
				panelType = "Grid";
			}
			else if ("Xaml".Equals(panelType))
			{
				panelType = "Xaml";
				// Pairs with BuildXamlData, whose nested Xaml element holds the text as CDATA.
				return doc.Element("Xaml").Value;
			}
			else
			{
				throw new Exception($"报表查询界面面板类型异常，不能处理类型 {panelType}");
			}
			// Canvas and Grid roots need height and width attributes; a missing one makes .Value
			// throw NullReferenceException, which Init reports.
			string height = doc.Attribute("height").Value;
			string width = doc.Attribute("width").Value;
			// Besides the WPF namespaces, the root declares the o and w prefixes used by generated
			// elements such as o:WDDateTimePicker, o:SearchBox and w:Icon.Type.
			string xaml = @"<" + panelType + @" xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
            xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
            xmlns:o=""clr-namespace:RenneZa.Controls;assembly=RenneZa.Controls""
            xmlns:w=""clr-namespace:RenneZa.Common.Attach;assembly=RenneZa.Common""
            Height=""" + height + @"""
			Width=""" + width + @""">";
			xaml += rowColXaml;
			// Children are added in document order, so every IMG element comes after, and is drawn
			// above, every C element.
			var cs = doc.Elements("C");
			//优先处理非图片的控件，最后处理图片控件
			foreach (var item in cs)
			{
				//获取类型
				string type = item.Attribute("type").Value;
				//构建控件xaml
				string ctrlXaml = BuildControlXaml(type, item, panelType);
				if (onBuildControlEvent != null)
				{
					// The callback may rewrite each control's XAML, for example filling the
					// PANEL_MARGIN_TAG marker; any marker still left is then removed so it never
					// reaches the loaded XAML.
					ctrlXaml = onBuildControlEvent.Invoke(item, type, ctrlXaml);
				}
                ctrlXaml = ctrlXaml.Replace(PANEL_MARGIN_TAG, "");
				xaml += ctrlXaml;
			}
			var imgs = doc.Elements("IMG");
			//优先处理非图片的控件，最后处理图片控件
			foreach (var item in imgs)
			{
				//获取类型
				string type = item.Attribute("type").Value;
				//构建控件xaml
				string ctrlXaml = BuildControlXaml(type, item, panelType);
				if (onBuildControlEvent != null)
				{
					ctrlXaml = onBuildControlEvent.Invoke(item, type, ctrlXaml);
				}
				ctrlXaml = ctrlXaml.Replace(PANEL_MARGIN_TAG, "");
				xaml += ctrlXaml;
			}
			xaml += "</" + panelType + ">";
			return xaml;
		}
		/// <summary>
		/// 构建控件xaml
		/// </summary>
		/// <param name="type"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static string BuildControlXaml(string type, System.Xml.Linq.XElement item, string panelType)
		{
			//获取内容
			var text = System.Security.SecurityElement.Escape(item.Attribute("text").Value);
			//获取tag
			var ctag = item.Attribute("tag").Value;
            //获取扩展类型
            var extType = item.Attribute("exttype")?.Value;
			// The text and tag attributes must exist, or reading .Value throws; text is escaped
			// for use inside an attribute, and an empty tag adds no Tag attribute. A type with no
			// branch below leaves xaml empty, so that control adds nothing to the panel.
			string tag = string.IsNullOrEmpty(ctag) ? "" : " Tag=\"" + ctag + "\"";
			string xaml = "";
			// Both listed types render as a plain TextBlock.
			if ("TextBlock".Equals(type) || "查询窗口".Equals(type))
			{
				xaml = "<TextBlock " + tag + " Text=\"" + text + "\" />";
			}
			else if ("TextBox".Equals(type))
			{
				xaml = "<TextBox " + tag + " Text=\"" + text + "\" />";
			}
			else if ("DateTimePicker".Equals(type) || "DateTimePickerOfDate".Equals(type) && "1".Equals(extType) )
			{
				// Because && binds tighter than ||, this branch takes "DateTimePicker" always and
				// "DateTimePickerOfDate" only with exttype "1"; a DateTimePickerOfDate with
				// exttype "0" falls to the next branch and gets no IsDateMode.
				xaml = "<o:WDDateTimePicker " + tag + " IsDateMode=\"True\" Text=\"" + text + "\" />";
			}
			else if ("DateTimePickerOfDate".Equals(type))
			{
				xaml = "<o:WDDateTimePicker " + tag + " Text=\"" + text + "\" />";
			}
			else if ("SpanDatePicker".Equals(type))
			{
				xaml = "<SpanDateTimePicker " + tag + " Mode=\"Date\" Text=\"" + text + "\" />";
			}
			else if ("SpanDateTime".Equals(type))
			{
				xaml = "<SpanDateTimePicker " + tag + " Mode=\"DateTime\" Text=\"" + text + "\" />";
			}
			else if ("CheckBox".Equals(type))
			{
				xaml = "<CheckBox " + tag + " Content=\"" + text + "\" />";
			}
			else if ("RadioButton".Equals(type))
			{
				xaml = "<RadioButton " + tag + " Content=\"" + text + "\" />";
			}
			else if ("ComboBox".Equals(type))
			{
				var splitStr = item.Attribute("splitstr")?.Value ?? "";
				// A missing splitstr attribute gives an empty SplitString; fixed items come from
				// item_splitstr below.
				xaml = "<ComboBox " + tag + " ItemsSource=\"{Binding IndexName}\" SelectionChanged=\"CallUtilClient_SelectionChanged\" VerticalContentAlignment=\"Center\" SelectedValuePath=\"Index\" DisplayMemberPath=\"Name\" SplitString=\"" + splitStr + "\">";
				var item_splitStr = item.Attribute("item_splitstr")?.Value;
				if (!string.IsNullOrEmpty(item_splitStr))
				{
					// Example: item_splitstr "A,B" appends
					// <ComboBoxItem>A</ComboBoxItem><ComboBoxItem>B</ComboBoxItem> inside the
					// ComboBox.
					var strs = item_splitStr.Split(',');
                    foreach (var str in strs)
                    {
						xaml += "<ComboBoxItem>" + str + "</ComboBoxItem>";
					}
				}
				xaml += "</ComboBox>";
			}
			else if ("SearchBox".Equals(type))
			{
				var ds_datacode = "";
				var ds_queryCode = "";
				var ds_groups = item.Attribute("ds_groups")?.Value;
				if (!string.IsNullOrEmpty(ds_groups))
				{
					// Examples: ds_groups "D1,Q1" gives RequestParams="D1,Q1|"; ds_groups "D1"
					// gives "D1,|", since "|" is appended whenever ds_groups is non-empty. Without
					// ds_groups, ds_datacode "D2" and ds_querycode "Q2" give "D2,Q2".
					var gs = ds_groups.Split(',');
					ds_datacode = gs[0];
					if (gs.Length > 1)
					{
						ds_queryCode = gs[1];
					}
					ds_queryCode += "|";
				}
				if (!string.IsNullOrEmpty(ds_datacode))
				{
					ds_datacode = ds_datacode;
				}
				else
				{
					ds_datacode = item.Attribute("ds_datacode")?.Value ?? "";
				}
				if (!string.IsNullOrEmpty(ds_queryCode))
				{
					ds_queryCode = ds_queryCode;
				}
				else
				{
					ds_queryCode = item.Attribute("ds_querycode")?.Value ?? "";
				}
				var ds_value = item.Attribute("ds_value")?.Value ?? "";
				// A non-empty ds_value adds ServiceName "dmq" and ClassName "DataDicExt";
				// otherwise both attributes are left out.
				var serviceName = string.IsNullOrEmpty(ds_value) ? "" : "ServiceName=\"dmq\"";
				var clsName = string.IsNullOrEmpty(ds_value) ? "" : "ClassName=\"DataDicExt\"";
				xaml = "<o:SearchBox " + tag + " RequestParams=\"" + ds_datacode + "," + ds_queryCode + "\" " + serviceName + " " + clsName + " />";
			}
			else if ("翻页上一页".Equals(type)
				|| "翻页下一页".Equals(type)
				|| "首项".Equals(type)
				|| "末项".Equals(type)
				|| "跳到".Equals(type)
				|| "查询".Equals(type)
				|| "清除".Equals(type)
				)
			{
				// IconType
				IconType iconType = IconType.Remove;
				// Each of the seven listed types matches one branch here and gets its own icon.
				if ("翻页上一页".Equals(type))
				{
					iconType = IconType.Back;
				}
				else if ("翻页下一页".Equals(type))
				{
					iconType = IconType.forward;
				}
				else if ("首项".Equals(type))
				{
					iconType = IconType.backlist;
				}
				else if ("末项".Equals(type))
				{
					iconType = IconType.forwardlist;
				}
				else if ("跳到".Equals(type))
				{
					iconType = IconType.arrowfourway;
				}
				else if ("查询".Equals(type))
				{
					iconType = IconType.Search;
				}
				else if ("清除".Equals(type))
				{
					iconType = IconType.Remove;
				}
				// Every action button shares the HyperlinkButton style and differs only in text
				// and icon.
				xaml = "<Button " + tag + " Content=\"" + text + "\" Style=\"{StaticResource HyperlinkButton}\" w:Icon.Type=\"" + iconType.ToString() + "\" />";
			}
			string panelnxaml = "";
			// Canvas placement needs x and y attributes; Grid placement needs valign, hvalign,
			// row, col, width and height, each read with .Value, so a missing one throws.
			if ("Canvas".Equals(panelType))
			{
				panelnxaml = "Canvas.Left=\"" + item.Attribute("x").Value + "\" Canvas.Top=\"" + item.Attribute("y").Value + "\"";
			}
			else if ("Grid".Equals(panelType))
			{
				var valign = item.Attribute("valign").Value;
				var hvalign = item.Attribute("hvalign").Value;
				var row = item.Attribute("row").Value;
				var col = item.Attribute("col").Value;
				var width = item.Attribute("width").Value;
				var height = item.Attribute("height").Value;

				// The Grid attribute text starts with PANEL_MARGIN_TAG itself, so wherever it is
				// inserted the marker remains for the callback in BuildPanelXaml.
				panelnxaml = PANEL_MARGIN_TAG + "Grid." + Grid.RowProperty.Name + "=\"" + row + "\" "
					+ "Grid." + Grid.ColumnProperty.Name + "=\"" + col + "\" "
					+ "VerticalAlignment=\"" + valign + "\" "
					+ "HorizontalAlignment=\"" + hvalign + "\" "
					+ "Width=\"" + width + "\" "
					+ "Height=\"" + height + "\" ";
			}
			// Example for a Canvas item with x="10" y="20": a marker becomes Canvas.Left="10"
			// Canvas.Top="20".
			xaml = xaml.Replace(PANEL_MARGIN_TAG, panelnxaml);
			return xaml;
		}
		/// <summary>
		/// 转换面板控件json数据从控件
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		private static string BuildControlData(FrameworkElement c, string panelType = "Canvas")
		{
			//text
			var text = "";
            //扩展类型
            var extType = "";
			// Writes one control as a C element: text holds TextBlock or TextBox text or a content
			// string, and extType holds type-specific attributes. Canvas writes x and y from
			// Canvas.Left and Top, Grid writes row, column, spans and alignments, and Xaml writes
			// only the size so callers can insert placement. The tag is always written empty, and
			// automatic sizes appear as NaN.
			if (c is TextBlock tb)
				text = tb.Text;
			else if (c is RenneZa.Controls.Component.SearchBox sb)
			{
				// iscache is "True" for a cached box and empty otherwise; servicename and
				// requestparrams come from ServiceId and RequestParamsStr.
				var checkCacheStr = sb.IsCache ? "True" : "";
				//查询窗口.servicename
				extType = "servicename=\"" + sb.ServiceId + "\" requestparrams=\"" + sb.RequestParamsStr + "\" iscache=\"" + checkCacheStr + "\"";
			}
			else if (c is TextBox tcb)
				text = tcb.Text;
			else if (c is RenneZa.Controls.Component.WDDateTimePicker wddtp)
			{
				// Only date-only mode is recorded, matching the exttype "1" test in
				// BuildControlXaml.
				if (wddtp.IsDateMode)
					extType = "exttype=\"1\"";
			}
			else if (c is SpanDateTimePicker sdtp)
			{
				// The Mode is stored as its integer enum value.
				extType = $"exttype=\"{(int)sdtp.Mode}\"";
			}
			else if (c is System.Windows.Controls.CheckBox ckb)
			{
				text = ckb.Content as string;
				// IsChecked is a nullable bool, so it is written as "True", "False" or an empty
				// string.
				extType = $"extval=\"{ckb.IsChecked}\"";
			}
			else if (c is System.Windows.Controls.RadioButton rd)
			{
				text = rd.Content as string;
				extType = $"extval=\"{rd.GroupName}\"";
			}
			else if (c is System.Windows.Controls.ComboBox cb)
			{
				string splitStr = "";
				// Only string items are collected; items "a" and "b" give splitstr="a,b" once the
				// trailing comma is trimmed below.
				foreach (var item in cb.Items)
				{
					if (item is string s)
					{
						splitStr += s + ",";
					}
				}
				splitStr = string.IsNullOrEmpty(splitStr) ? splitStr : splitStr.Substring(0, splitStr.Length - 1);
				extType = $"splitstr=\"{splitStr}\" selectindex=\"{cb.SelectedIndex}\"";
			}
			else if (c is System.Windows.Controls.Button btn)
			{
				text = btn.Content as string;
				// The attached icon type is stored as its integer value.
				extType = $"icontype=\"{(int)btn.GetValue(global::RenneZa.Common.Attach.Icon.TypeProperty)}\"";
			}


			text = System.Security.SecurityElement.Escape(text);
			string type = c.GetType().Name;
			string ctrl = "";
			if ("Canvas".Equals(panelType))
			{
				ctrl = "<C text=\"" + text + "\" type=\"" + type + "\" " 
					+ extType 
					+ " tag=\"\" x=\"" + c.GetValue(Canvas.LeftProperty) + "\" "
					+ "y=\"" + c.GetValue(Canvas.TopProperty) + "\" "
					+ "width=\"" + c.Width + "\" "
					+ "height=\"" + c.Height + "\" "
					+ " />";
			}
			else if ("Grid".Equals(panelType))
			{
				ctrl = "<C text=\"" + text + "\" type=\"" + type + "\" "
					+ extType
					+ " tag=\"\" "
					+ "row=\"" + c.GetValue(Grid.RowProperty) + "\" "
					+ "rowSpan=\"" + c.GetValue(Grid.RowSpanProperty) + "\" "
					+ "col=\"" + c.GetValue(Grid.ColumnProperty) + "\" "
					+ "colSpan=\"" + c.GetValue(Grid.ColumnSpanProperty) + "\" "
					+ "valign=\"" + c.VerticalAlignment + "\" "
					+ "hvalign=\"" + c.HorizontalAlignment + "\" "
					+ "width=\"" + c.Width + "\" "
					+ "height=\"" + c.Height + "\" "
					+ " />";
			}
            else if ("Xaml".Equals(panelType))
            {
                // No placement is written; PanelTypeChanged inserts row, column or x and y
                // attributes into this form.
                ctrl = "<C text=\"" + text + "\" type=\"" + type + "\"  "
                    + extType
                    + " tag=\"\" "
                    + "width=\"" + c.Width + "\" "
                    + "height=\"" + c.Height + "\" "
                    + " />";
            }
            return ctrl;
		}
		/// <summary>
		/// 转换面板控件json数据
		/// </summary>
		/// <param name="canvas"></param>
		/// <returns></returns>
		private static string BuildCanvasData(Canvas canvas)
		{
			// The children are wrapped in a NewQueryUI root, which BuildPanelXaml reads back as a
			// Canvas panel.
			var ctrls = "";
			foreach (FrameworkElement item in canvas.Children)
			{
				ctrls += BuildControlData(item);
			}
			return BuildCanvasData(canvas.Width, canvas.Height, ctrls);
		}
		/// <summary>
		/// 转换面板控件json数据
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="ctrls"></param>
		/// <returns></returns>
		private static string BuildCanvasData(double width, double height, string ctrls)
		{
			// Example: width 700, height 75 and no controls give <NewQueryUI width="700"
			// height="75"></NewQueryUI>.
			return "<NewQueryUI width=\"" + width + "\" height=\"" + height + "\">" + ctrls + "</NewQueryUI>";
		}
		/// <summary>
		/// 转换面板控件json数据
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="ctrls"></param>
		/// <returns></returns>
		private static string BuildGridData(double width, double height, string ctrls, string rows, string cols)
		{
			// Rows, Cols and controls go inside a Canvas root, which BuildPanelXaml reads back as
			// a Grid panel; it finds Cols and Rows by name, so their order here does not matter.
			return "<Canvas width=\"" + width + "\" height=\"" + height + "\">" + rows + cols + ctrls + "</Canvas>";
		}
		/// <summary>
		/// 转换面板控件json数据
		/// </summary>
		/// <param name="grid">面板</param>
		/// <returns></returns>
		private static string BuildGridData(Grid grid)
		{
			var ctrls = "";
			foreach (FrameworkElement item in grid.Children)
			{
				ctrls += BuildControlData(item, "Grid");
			}
			var cols = "";
			foreach (ColumnDefinition col in grid.ColumnDefinitions)
			{
				// GridLength text such as "2*", "Auto" or "100" is copied straight into the
				// definition attributes by BuildPanelXaml.
				cols += $"<item value=\"{col.Width}\" />";
			}
			cols = "<Cols>" + cols + "</Cols>";
			var rows = "";
			foreach (RowDefinition row in grid.RowDefinitions)
			{
				rows += $"<item value=\"{row.Height}\" />";
			}
			rows = "<Rows>" + rows + "</Rows>";

			return BuildGridData(grid.Width, grid.Height, ctrls, rows, cols);
		}
		/// <summary>
		/// 构建面板数据
		/// </summary>
		/// <param name="xaml"></param>
		/// <returns></returns>
		private static string BuildXamlData(string xaml)
		{
			// Width and height are fixed at 0 because BuildPanelXaml's Xaml branch returns before
			// reading them; the text sits as CDATA in a Xaml element nested inside a Xaml root.
			return "<Xaml width=\"" + 0 + "\" height=\"" + 0 + "\">" + "<Xaml><![CDATA[" + xaml + "]]></Xaml>" + "</Xaml>";
		}
		/// <summary>
		/// xaml面板数据
		/// </summary>
		/// <param name="panelTag">Grid|Canvas</param>
		/// <returns></returns>
		private static string BuildEmptyXamlData(string panelTag = "Grid")
		{
			// 空白Xaml数据
			return BuildXamlData($@"<{panelTag} {XamlHeader} 
			                Height=""{Panel_Default_Height}"" 
			                Width=""{Panel_Default_Width}""></{panelTag}>");
		}
		/// <summary>
		/// 查询界面默认json
		/// </summary>
		/// <returns></returns>
		public static string BuildEmptyData()
		{
			// Gives <NewQueryUI width="700" height="75"></NewQueryUI>, an empty Canvas panel.
			return BuildCanvasData(Panel_Default_Width, Panel_Default_Height, "");
		}
		/// <summary>
		/// 格式化xml
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		private static string FormatXml(string xml)
		{
			// Parses and rewrites the XML with 4-space indentation; malformed input throws from
			// LoadXml, and the callers report it.
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			var sb = new StringBuilder();
			var sw = new StringWriter(sb);
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(sw);
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 4;
				writer.IndentChar = ' ';
				doc.WriteTo(writer);
			}
			finally
			{
				if (writer != null)
				{
					// Closing flushes pending output into sb, which is read only afterwards.
					writer.Close();
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// 设置当前控件
		/// </summary>
		/// <param name="ctrl"></param>
		public void SetCurControl(FrameworkElement ctrl)
		{
			// _CurControl is cleared first, so the resets and loads below only update the bound
			// fields: with no current control, none of the Ctrl* setters touch a control or
			// regenerate XAML. The new control is assigned only at the end.
			_CurControl = null;
			CtrlTop = 0;
			CtrlLeft = 0;
			// Sizes are shown as text, so an automatic size appears as "NaN".
			CtrlWidth = double.NaN.ToString();
			CtrlHeight = double.NaN.ToString();
			CtrlName = "";
			CtrlText = "";
			CtrlVertical = VerticalAlignment.Stretch;
			CtrlHorizontal = HorizontalAlignment.Stretch;
			CtrlColumnSpan = 1;
			CtrlRowSpan = 1;
			if (ctrl != null)
			{
				CtrlName = ctrl.Name;
				CtrlWidth = ctrl.Width.ToString();
				CtrlHeight = ctrl.Height.ToString();
				// CtrlRow and CtrlColumn are not reset above, so selecting a control on a Canvas
				// leaves them as they were.
				if (Panel is Canvas)
				{
					CtrlTop = (double)ctrl.GetValue(Canvas.TopProperty);
					CtrlLeft = (double)ctrl.GetValue(Canvas.LeftProperty);
				}
				else if (Panel is Grid)
				{
					CtrlRow = (int)ctrl.GetValue(Grid.RowProperty);
					CtrlColumn = (int)ctrl.GetValue(Grid.ColumnProperty);
					CtrlVertical = ctrl.VerticalAlignment;
					CtrlHorizontal = ctrl.HorizontalAlignment;
					CtrlColumnSpan = (int)ctrl.GetValue(Grid.ColumnSpanProperty);
					CtrlRowSpan = (int)ctrl.GetValue(Grid.RowSpanProperty);
				}

				string text = "";
				if (ctrl is TextBlock)
					text = (ctrl as TextBlock).Text;
				else if (ctrl is Button)
					text = (ctrl as Button).Content as string;
				else if (ctrl is TextBox)
					text = (ctrl as TextBox).Text;
				else if (ctrl is CheckBox)
					text = (ctrl as CheckBox).Content as string;
				else if (ctrl is RadioButton)
					text = (ctrl as RadioButton).Content as string;
				CtrlText = text;
			}
			_CurControl = ctrl;
		}
		#endregion

		#region 事件
		/// <summary>
		/// 将自定义控件转为布局
		/// </summary>
		/// <param name="obj"></param>
		private void OnXamlToControlCommand(object obj)
		{
			// Loads the edited text into the live panel without changing PanelType; empty text
			// does nothing, and a load error is shown instead of thrown.
			if (string.IsNullOrEmpty(XamlDocument.Text))
			{
				return;
			}
			try
			{
				InitControls(XamlDocument.Text);
			}
			catch (Exception ex)
			{
				ShowErrorMsg("处理xaml内容异常：" + ex.Message);
			}
		}
		/// <summary>
		/// 转换控件命令处理
		/// </summary>
		/// <param name="obj"></param>
		private void OnControlToXamlCommand(object obj)
		{
			// In Xaml mode the text is the source, so only the mask display is refreshed.
			if ("Xaml".Equals(PanelType))
			{
				Fragment.ShowGridMaskLine(GridMaskLinePanel, IsShowGridLine);
				return;
			}
			// BuildData writes a Canvas panel as NewQueryUI and a Grid panel as Canvas, so
			// BuildPanelXaml maps them back to the same PanelType. Only the text is rebuilt; the
			// live panel is not reloaded.
			var json = BuildData();
			if (!string.IsNullOrEmpty(json))
			{
				//处理data
				string xaml = BuildPanelXaml(json, out var panelType, OnBuildControlEvent);
				PanelType = panelType;
				XamlDocument.Text = FormatXml(xaml);
				if ("Grid".Equals(PanelType))
				{
					// Each regeneration loads a new mask copy for Fragment and wires new drop
					// handlers onto it.
					var g = System.Windows.Markup.XamlReader.Load(new XmlTextReader(new StringReader(xaml)) { XmlResolver = null }) as Grid;
					Fragment.ShowGridMaskLine(g, IsShowGridLine);
					BuildDragPanel(g);
				}
			}
		}
        /// <summary>
        /// 构建控件事件，根据构建的控件，添加外部扩展内容
        /// </summary>
        /// <param name="item"></param>
        /// <param name="type"></param>
        /// <param name="ctrlXaml"></param>
        /// <returns></returns>
        private static string OnBuildControlEvent(System.Xml.Linq.XElement item, string type, string ctrlXaml)
        {
			//判断类型，生成点击事件
			if ("CheckBox".Equals(type))
			{
				// For a CheckBox with an id, the marker becomes a Click attribute; id "chk1" gives
				// Click="chk1". Other types pass through, and the caller removes any marker still
				// left.
				var btnOClick = item.Attribute("id")?.Value;
				var tmpStr = "";
				if (!string.IsNullOrEmpty(btnOClick))
				{
					tmpStr = " Click=\"" + btnOClick + "\"";
				}
				ctrlXaml = ctrlXaml.Replace(PANEL_MARGIN_TAG, " " + tmpStr + " ");
			}
			return ctrlXaml;
        }
        /// <summary>
        /// 删除控件命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteControlCommand(object obj)
		{
			// Acts on CurControl only after the user confirms, and removes it from both the panel
			// and ControlList before regenerating.
			if (CurControl != null)
			{
				if (WdWinUtils.AskYesNo("确认删除控件 " + CurControl.Name + " 吗？", "删除确认") == MessageBoxResult.Yes)
				{
					//从面板删除
					Panel.Children.Remove(CurControl);
					ControlList.Remove(CurControl);
					//重新转为xaml
					OnControlToXamlCommand(null);
				}
			}
		}
		/// <summary>
		/// 面板类型修改响应
		/// </summary>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		/// <returns></returns>
		public string PanelTypeChanged(string oldValue, string newValue)
		{
			// Returns the type to keep: newValue on success, or oldValue on Cancel or a failed
			// Init. With IsModifyPanelType false the change is accepted without touching the
			// panel.
			if (!IsModifyPanelType)
			{
				return newValue;
			}
			string reValue = newValue;
			//canvas to grid
			if ("Canvas".Equals(oldValue) || "Xaml".Equals(oldValue))
			{
				if ("Grid".Equals(newValue))
				{
					//canvas to grid
					MessageBoxResult result = MessageBoxResult.None;
					// The dialog appears only when there are children: Yes keeps them, No drops
					// them; with no children result stays None and nothing is carried over.
					if (Panel != null && Panel.Children.Count > 0)
					{
						result = MessageBox.Show($"将{oldValue}转换为{newValue}时会清空控件子元素，是否保留控件？（保留时情况控件Canvas定位属性）", "转换确认", MessageBoxButton.YesNoCancel);
						if (result == MessageBoxResult.Cancel)
						{
							//退出修改
							return oldValue;
						}
					}
					double width = Panel_Default_Width;
					double height = Panel_Default_Height;
					if (Panel != null)
					{
						width = Panel.Width;
						height = Panel.Height;
					}
					var ctrls = "";
					if (result == MessageBoxResult.Yes)
					{
						System.Collections.IEnumerable g = Panel.Children;
						foreach (FrameworkElement item in g)
						{
							var data = BuildControlData(item, "Xaml");
							// Every kept control gets row="0" rowSpan="1" col="0" colSpan="1" plus
							// its current alignments, so all of them start in the first cell.
							ctrls += data.Replace("<C", "<C row=\"" + 0 + "\" rowSpan=\"" + 1 + "\" col=\"" + 0 + "\" colSpan=\"" + 1 + "\" valign=\"" + item.VerticalAlignment + "\" hvalign=\"" + item.HorizontalAlignment + "\"");
						}
					}
					//回收canvas
					var cols = "";
					var rows = "";
					// With empty rows and cols the config has no Cols or Rows elements, so the new
					// Grid starts without definitions.
					var data1 = BuildGridData(width, height, ctrls, rows, cols);
					if (!Init(data1))
					{
						//出现异常退出修改
						reValue = oldValue;
					}
				}
			}
			//grid to canvas
			if ("Grid".Equals(oldValue) || "Xaml".Equals(oldValue))
			{
				if ("Canvas".Equals(newValue))
				{
					MessageBoxResult result = MessageBoxResult.None;
					if (Panel != null && Panel.Children.Count > 0)
					{
						result = MessageBox.Show($"将{oldValue}转换为{newValue}时会清空控件子元素，是否保留控件？（保留时情况控件Grid定位属性）", "转换确认", MessageBoxButton.YesNoCancel);
						if (result == MessageBoxResult.Cancel)
						{
							//退出修改
							return oldValue;
						}
					}
					double width = Panel_Default_Width;
					double height = Panel_Default_Height;
					if (Panel != null)
					{
						width = Panel.Width;
						height = Panel.Height;
					}
					var ctrls = "";
					if (result == MessageBoxResult.Yes)
					{
						Point zero = new Point();
						System.Collections.IEnumerable g = Panel.Children;
						foreach (FrameworkElement item in g)
						{
							// TranslatePoint gives each control's top-left corner in the panel's
							// coordinates; a control 40 pixels down and 120 across becomes y="40"
							// x="120".
							Point p = item.TranslatePoint(zero, Panel);
							var data = BuildControlData(item, "Xaml");
							ctrls += data.Replace("<C", "<C y=\"" + p.Y + "\" x=\"" + p.X + "\"");
						}

					}

					//回收grid
					var data1 = BuildCanvasData(width, height, ctrls);
					if (!Init(data1))
					{
						//出现异常退出修改
						reValue = oldValue;
					}
				}
			}
			//canvas to xaml
			if ("Canvas".Equals(oldValue) || "Grid".Equals(oldValue))
			{
				if ("Xaml".Equals(newValue))
				{
					// The current editor text becomes the custom XAML; only when it is empty is a
					// blank template of the old panel type used.
					string json = "";
					if (!string.IsNullOrEmpty(XamlDocument.Text))
					{
						json = BuildXamlData(XamlDocument.Text);
					}
					else
					{
						json = BuildEmptyXamlData(oldValue);
					}
					if (!Init(json))
					{
						//出现异常退出修改
						reValue = oldValue;
					}
				}
			}
			// Any type other than Grid, including a fallback to the old value, clears the mask
			// from Fragment.
			if (!"Grid".Equals(reValue))
			{
				//非Grid需要移除掩码
				Fragment.ShowGridMaskLine(null, false);
			}
			return reValue;
		}
		/// <summary>
		/// 验证
		/// </summary>
		/// <returns></returns>
		public override bool Validate()
		{
			// An empty BuildData result fails with an error under the "validpatrol" key.
			if (string.IsNullOrEmpty(BuildData()))
			{
				ClearError();
				AddError("界面设计无法初始化，可能导致保存为空！", "validpatrol");
				return false;
			}
			if ("Xaml".Equals(PanelType))
			{
				//检查xaml是否异常
				string exp = "";
				// In Xaml mode the text is test-loaded; an empty text or a load error is shown to
				// the user, and only a Yes continues to the base validation.
				if (string.IsNullOrEmpty(XamlDocument.Text))
				{
					exp = "界面设计无内容，可能导致保存为空！";
				}
				else
				{
					try
					{
						var g = System.Windows.Markup.XamlReader.Load(new XmlTextReader(new StringReader(XamlDocument.Text)) { XmlResolver = null });
					}
					catch (Exception ex)
					{
						exp = ex.Message;
					}
				}
				if (!string.IsNullOrEmpty(exp))
				{
					if (WdWinUtils.AskYesNo($"检查到自定义xaml存在异常：{exp}，是否继续保存？", "界面检查") != MessageBoxResult.Yes)
					{
						ClearError();
						AddError(exp, "validpatrol");
						return false;
					}
				}

			}
			return base.Validate();
		}
		#endregion

		/// <summary>
		/// 构建控件事件
		/// </summary>
		/// <param name="ctrlXml"></param>
		/// <param name="type"></param>
		/// <param name="xaml"></param>
		/// <returns></returns>
		public delegate string BuildControlEvent(System.Xml.Linq.XElement ctrlXml, string type, string xaml);
	}
}
