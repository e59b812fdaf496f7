/*
 * Extends RichTextBox so its content round-trips through a plain string. In that string, coloured
 * runs are wrapped in tags and paragraph breaks become a closing marker. Document edits reach the
 * Text dependency property through OnTextChanged and GetText. Outside writes to Text come back
 * through the property callback, SetText and BuildTags, which rebuild the document as a single
 * paragraph. The IsFromChanged flag is set only around the write in OnTextChanged, and it keeps
 * these two paths from feeding each other. SetColor and ClearColor recolour the selection, the
 * caret's run or the whole box, and pasting is narrowed to string text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Media;
using System;
using System.Dynamic;

using System.Windows.Threading;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace RenneZa.Controls.Component
{
    public class WDRichTextBox : RichTextBox
    {

        #region 标签模式
        /// <summary>
        /// Matches either an opening tag or the marker. An opening tag is "@[##{" plus six hex
        /// digits plus "}", 12 characters in all. The 10-character marker "@[##}@|}@]" both closes
        /// a coloured span and separates paragraphs.
        /// </summary>
        private static string _tagPattern = "@\\[##{[0-9a-fA-F]{6}}|@\\[##}@\\|}@\\]";
        #endregion 标签模式

        #region Text依赖属性

        /// <summary>
        /// Text依赖属性
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(WDRichTextBox), new PropertyMetadata("", (o, args) =>
            {
                var richbox = o as WDRichTextBox;
                // The flag is true only while OnTextChanged pushes the document's own text back,
                // so the document is rebuilt only for values set from outside.
                if (richbox != null && !richbox.IsFromChanged)
                {
                    richbox.SetText(args.NewValue as string);
                }
            }));


        #endregion 


        #region TextWrapping依赖属性

        /// <summary>
        /// TextWrapping依赖属性
        /// </summary>
        public bool TextWrapping
        {
            get { return (bool)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TextWrapping.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(bool), typeof(WDRichTextBox), new PropertyMetadata(true));

        #endregion //TextWrapping依赖属性

        /// <summary>
        /// 颜色操作的目标文本框 (the box colour actions aim at)
        /// </summary>
        public WDRichTextBox ColorTextBox
        {
            get { return (WDRichTextBox)GetValue(ColorTextBoxProperty); }
            set { SetValue(ColorTextBoxProperty, value); }
        }

        public static readonly DependencyProperty ColorTextBoxProperty =
            DependencyProperty.Register("ColorTextBox", typeof(WDRichTextBox), typeof(WDRichTextBox), new PropertyMetadata(null));

        /// <summary>
        /// OnTextChanged sets this around its write to Text, so derived classes can tell an echo of
        /// the document from an external value.
        /// </summary>
        protected bool IsFromChanged { get; set; }

        #region 设置颜色
        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="color"></param>
        public void SetColor(Color color)
        {
            // With a selection, only the selected text is recoloured. Otherwise the whole run
            // containing the caret changes, and if the caret is not directly inside a Run, the
            // box's own Foreground is set.
            if (!Selection.IsEmpty)
                Selection.ApplyPropertyValue(FlowDocument.ForegroundProperty, new SolidColorBrush(color));
            else
            {
                var run = CaretPosition.Parent as Run;
                if (run != null)
                    run.Foreground = new SolidColorBrush(color);
                else
                    Foreground = new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// 清除颜色
        /// </summary>
        public void ClearColor()
        {
            // Black is the colour GetText writes without tags, so cleared text serializes as plain
            // text.
            if (!Selection.IsEmpty)
                Selection.ApplyPropertyValue(FlowDocument.ForegroundProperty, Brushes.Black);
            else
            {
                var run = CaretPosition.Parent as Run;
                if (run != null)
                    run.Foreground = Brushes.Black;
                else
                    Foreground = Brushes.Black;
            }
        }
        #endregion 设置颜色

        #region 获取最终的文字描述
        /// <summary>
        /// 获取最终的文字描述
        /// </summary>
        /// <returns></returns>
        public string GetText()
        {
            // Only Run inlines of Paragraph blocks are read; other blocks and inline types add
            // nothing to the string.
            var block = Document.Blocks.FirstBlock;
            var str = "";
            for (; block != null; block = block.NextBlock)
            {
                var para = block as Paragraph;
                if (para != null)
                {
                    for (var inl = para.Inlines.FirstInline; inl != null; inl = inl.NextInline)
                    {
                        var run = inl as Run;
                        if (run != null)
                        {
                            // SolidColorBrush.ToString gives "#AARRGGBB", so dropping three
                            // characters leaves RRGGBB. For example, "#FFFF0000" becomes "FF0000"
                            // and the alpha is lost.
                            var color = run.Foreground.ToString().Substring(3);
                            if ("000000".Equals(color))
                                str += run.Text;
                            else
                            {
                                // A red run "cd" becomes "@[##{FF0000}cd@[##}@|}@]".
                                str += "@[##{" + color + "}" + run.Text + "@[##}@|}@]";
                            }
                        }
                    }
                    // Every paragraph is followed by the marker and the last one is trimmed below,
                    // so paragraphs "a" and "b" give "a@[##}@|}@]b".
                    str += "@[##}@|}@]";
                }
            }
            // The length check keeps Substring from receiving a negative length when the document
            // has no paragraphs.
            return str.Length <= 0 ? str : str.Substring(0, str.Length - "@[##}@|}@]".Length);
        }

        /// <summary>
        /// 设置文字
        /// </summary>
        /// <param name="txt"></param>
        public void SetText(string txt)
        {
            // BuildTags splits the string into pieces that carry Text and, for coloured spans, a
            // ForegroundKey of six hex digits.
            var tags = BuildTags(txt);
            var para = new Paragraph();
            tags.ForEach(tag =>
            {
                System.Text.RegularExpressions.Match start = tag.Foreground;
                System.Text.RegularExpressions.Match end = tag.ForegroundEnd;
                string txts = tag.Text;
                // When TextWrapping is false, the paragraph markers left in the pieces are
                // deleted, joining the former paragraphs. When it is true, they stay in the run
                // text as written.
                if (!TextWrapping)
                {
                    txts = txts.Replace("@[##}@|}@]", "");
                }
                string clstr = tag.ForegroundKey;
                if (string.IsNullOrEmpty(clstr))
                {
                    para.Inlines.Add(new Run(txts));
                }
                else
                {
                    // The six hex digits parse as an opaque colour, since the tag carries no
                    // alpha.
                    para.Inlines.Add(new Run(txts) { Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(@"#" + clstr)) });
                }
            });
            // All pieces go into one new paragraph that replaces the whole document.
            Document.Blocks.Clear();
            Document.Blocks.Add(para);
        }
        #endregion 获取最终的文字描述

        #region 构建标签
        public static List<dynamic> BuildTags(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new List<dynamic>();
            }
            // Paragraph markers match here too. While no span is open they fall to neither branch
            // below and stay inside the surrounding plain text.
            var ms = System.Text.RegularExpressions.Regex.Matches(str, _tagPattern);
            var start = (System.Text.RegularExpressions.Match)null;
            var index = 0;
            var re = new List<dynamic>();
            foreach (System.Text.RegularExpressions.Match m in ms)
            {
                // Only a 12-character match starting with "@[##{" opens a span. Other matches seen
                // while no span is open are ignored.
                if (start == null && m.Length == 12 && m.Value.StartsWith("@[##{"))
                {
                    start = m;       //开始匹配
                }
                else if (start != null && m.Value.Equals("@[##}@|}@]"))       //开始结束搜索
                {
                    var end = m;
                    // Text between the previous end and this opening tag becomes an uncoloured
                    // piece.
                    if (index < start.Index)
                    {
                        dynamic nomalTag = new ExpandoObject();
                        nomalTag.Foreground = null;
                        nomalTag.ForegroundEnd = null;
                        nomalTag.ForegroundKey = null;
                        nomalTag.Text = str.Substring(index, start.Index - index);
                        re.Add(nomalTag);
                    }
                    // An empty span such as "@[##{FF0000}@[##}@|}@]" produces no piece.
                    if (start.Index + start.Length < end.Index)
                    {
                        dynamic colorTag = new ExpandoObject();
                        colorTag.Foreground = start;
                        colorTag.ForegroundEnd = end;
                        colorTag.Text = str.Substring(start.Index + start.Length, end.Index - start.Index - start.Length);
                        // Skips the five-character "@[##{" prefix to take the six hex digits.
                        colorTag.ForegroundKey = start.Value.Substring(5, 6);
                        re.Add(colorTag);
                    }
                    // Scanning resumes after the closing marker. For
                    // "ab@[##{FF0000}cd@[##}@|}@]ef" the pieces are "ab" and red "cd"; index then
                    // moves to 26, leaving the trailing "ef".
                    index = end.Index + end.Length;
                    start = null;
                }
            }
            // Remaining text, including an opening tag that was never closed, is kept as one
            // uncoloured piece.
            if (str.Length - index > 0)
            {
                dynamic nomalTag = new ExpandoObject();
                nomalTag.Foreground = null;
                nomalTag.ForegroundEnd = null;
                nomalTag.ForegroundKey = null;
                nomalTag.Text = str.Substring(index);
                re.Add(nomalTag);
            }
            // With no matches at all, the whole string is returned as a single uncoloured piece.
            if (ms.Count > 0)
            {
                return re;
            }

            //处理普通文本
            dynamic item = new ExpandoObject();
            item.Foreground = null;
            item.ForegroundEnd = null;
            item.ForegroundKey = null;
            item.Text = str;
            var list = new List<dynamic>();
            list.Add(item);
            return list;
        }
        #endregion 构建标签

        #region 处理粘贴
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            //添加粘贴事件处理程序
            DataObject.AddPastingHandler(this, OnRichBoxPasting);
        }
        private void OnRichBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Only the string form of the clipboard data is inserted. It replaces a non-empty
            // selection or goes into the run at the caret, so formatting from the source is not
            // pasted.
            if (e.DataObject.GetDataPresent(typeof(string)))
                {
                    var dataStr = (string)e.DataObject.GetData(typeof(string));
                    if (!string.IsNullOrEmpty(dataStr))
                    {
                        if (!Selection.IsEmpty)
                        {
                            Selection.Text = dataStr;
                        }
                        else
                        {
                            CaretPosition.InsertTextInRun(dataStr);
                        }
                    }
                }
                // The default paste is always cancelled, so data without a string form pastes
                // nothing.
                e.CancelCommand();
        }
        #endregion 处理粘贴

        /// <summary>
        /// Every document change, including the rebuild SetText makes, re-serializes the content
        /// into Text.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            IsFromChanged = true;
            this.Text=GetText();
            IsFromChanged = false;
            base.OnTextChanged(e);
        }
    }
}
