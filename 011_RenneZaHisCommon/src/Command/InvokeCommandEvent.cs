/*
 * Runs an ICommand when the attached trigger fires, passing the trigger's parameter through to
 * both CanExecute and Execute. Invoke asks ResolveCommand for the command each time it fires.
 * ResolveCommand uses the bound Command property when it is set. Otherwise it looks up, by
 * reflection, a public instance property on the associated object whose name equals CommandName
 * and whose type is an ICommand.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace RenneZa.His.Common.Command
{
    public class InvokeCommandEvent : TriggerAction<DependencyObject>
    {
        private string commandName;

        #region cmd 属性

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
                                                                                                typeof(ICommand),
                                                                                                typeof(InvokeCommandEvent),
                                                                                                null);

        /// <summary>
        ///     Command
        /// </summary>
        public string CommandName
        {
            get
            {
                ReadPreamble();
                return commandName;
            }
            set
            {
                // Reading through the getter means an unchanged name skips the preamble and
                // postscript calls entirely.
                if (CommandName != value)
                {
                    WritePreamble();
                    commandName = value;
                    WritePostscript();
                }
            }
        }

        /// <summary>
        ///     Command
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion

        protected override void Invoke(object parameter)
        {
            ICommand command = ResolveCommand();
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        private ICommand ResolveCommand()
        {
            ICommand targetCommand = null;

            // A set Command always wins, so CommandName is ignored whenever Command is bound.
            if (Command != null)
            {
                targetCommand = Command;
            }
            else if (AssociatedObject != null)
            {
                foreach (
                    PropertyInfo property in
                        AssociatedObject.GetType()
                                                               .GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // The name match is ordinal and case-sensitive. The loop never breaks, so if
                    // several properties match, the last one found is used. If none match, the
                    // result stays null and Invoke does nothing.
                    if (typeof(ICommand).IsAssignableFrom(property.PropertyType) &&
                        string.Equals(property.Name, CommandName, StringComparison.Ordinal))
                    {
                        targetCommand = (ICommand)property.GetValue(AssociatedObject, null);
                    }
                }
            }

            return targetCommand;
        }
    }
}
