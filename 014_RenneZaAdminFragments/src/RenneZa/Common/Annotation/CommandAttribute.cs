using System;
using System.Reflection;
using RenneZa.Common.Command;

namespace RenneZa.Common.Annotation.Command
{
    /// <summary>
    /// Marks an ICommand property of a view model with the name of the method it runs. Bind fills
    /// each such property that is still empty with an ActionCommand calling that method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string methodName)
        {
            MethodName = methodName;
        }

        /// <summary>
        /// 命令执行的方法名（实例方法，一个object参数）
        /// </summary>
        public string MethodName { get; }

        /// <summary>
        /// 为视图模型中标注了CommandAttribute的命令属性创建命令
        /// </summary>
        public static void Bind(object viewModel)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (PropertyInfo prop in viewModel.GetType().GetProperties(flags))
            {
                var attr = prop.GetCustomAttribute<CommandAttribute>();
                if (attr == null || !prop.CanWrite || prop.GetValue(viewModel) != null)
                    continue;
                MethodInfo method = viewModel.GetType().GetMethod(attr.MethodName, flags, null, new[] { typeof(object) }, null);
                if (method == null)
                    throw new MissingMethodException(viewModel.GetType().FullName, attr.MethodName);
                prop.SetValue(viewModel, new ActionCommand(o => method.Invoke(viewModel, new[] { o })));
            }
        }
    }
}
