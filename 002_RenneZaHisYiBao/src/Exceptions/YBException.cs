/*
 * Exception that carries the YBContext active when an insurance operation failed, plus a cancel
 * flag only this assembly can set.
 */
using RenneZa.His.YiBao.Model;
using System;

namespace RenneZa.His.YiBao.Exceptions
{
    public class YBException:Exception
    {
        private YBContext _context;

        public YBContext Context { get => _context; set => _context = value; }
        
        /// <summary>
        /// 取消是当作医保正常流程，不能抛异常
        /// </summary>
        public bool IsCancel { get; internal set; }

        /// <summary>
        /// The context is stored as given and can be replaced later through the public setter.
        /// </summary>
        public YBException(string message, YBContext context) : base(message)
        {
            _context = context;
        }

    }
}
