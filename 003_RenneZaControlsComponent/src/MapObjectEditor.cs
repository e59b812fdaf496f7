/*
 * Holds the control's Value dictionary. Whenever Value is replaced from outside, the handler
 * copies the dictionary into the view model's Items as MapObject rows and refreshes the summary
 * text.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Model;
using  RenneZa.Common.Controls;
using System.Windows;
using System.Windows.Controls;
namespace RenneZa.Controls.Component
{
    public partial class MapObjectEditor: UserControl
    {
        /// <summary>
        /// Created in the constructor before InitializeComponent; OnValueChanged dereferences it
        /// without a null check.
        /// </summary>
        public MapObjectEditorVM Model;
 





        #region Value

        public Dictionary<string,string> Value
        {
            get { return (Dictionary<string, string>) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof (Dictionary<string,string>),
                typeof (MapObjectEditor),
                new PropertyMetadata(OnValueChanged));

        static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var own = d as MapObjectEditor;
            var newValue =  e.NewValue as Dictionary<string, string>;

            if (own.Model.IsUpdateValue) //是从Ok出来,忽略掉，不需要再赋值一次
            {
                return;
            }
        
            // UpdateFromControl stays true while Items is rebuilt and is reset in finally, even if
            // the rebuild throws.
            own.Model.UpdateFromControl = true;

            try
            {
                own.Model.Items.Clear();
                // A null dictionary leaves Items empty, and the rebuilt summary text is then empty
                // too.
                if (newValue != null)
                {
                    // Rows appear in the order in which the dictionary enumerates its entries.
                    foreach (var kv in newValue)
                    {
                        own.Model.Items.Add(new MapObject() { Key = kv.Key, Value = kv.Value });
                    }
                }

                own.Model.RebuildShowText();
          

            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
            }
            finally
            {
                own.Model.UpdateFromControl = false;
            }
        }
   




        #endregion


    }
}
