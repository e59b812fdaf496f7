/*
 * Builds SQL text and its parameter values together through chained Add calls. Each call appends a
 * block, prefixed with a space, to the buffer and appends its arguments to Params in call order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Renneza.Service.Client.Data
{
    public class ServiceSql
    {
        private StringBuilder _sql;
        private List<Object> _params;

        /// <summary>
        /// Params returns the live list, so callers that change it change this instance's
        /// parameters.
        /// </summary>
        public List<object> Params => _params;

        public static ServiceSql New()
        {
            return new ServiceSql();
        }

        public ServiceSql Add(string sqlBlock)
        {
            Add(sqlBlock, new Object[] { });
            return this;
        }
        public ServiceSql Add(string sqlBlock, params Object[] args)
        {
            _sql.Append(" " + sqlBlock);
            _params.AddRange(args);
            return this;
        }

        /// <summary>
        /// A false condition skips both the text and the arguments, which keeps the two aligned.
        /// </summary>
        public ServiceSql Add(bool condition, string sqlBlock, params Object[] args)
        {
            if (condition)
            {
                _sql.Append(" " + sqlBlock);
                _params.AddRange(args);
            }
            return this;
        }



        /// <summary>
        /// Because every block gets a leading space, Add("SELECT *").Add("FROM t") yields " SELECT
        /// * FROM t ".
        /// </summary>
        public String GetSql()
        {
            return _sql.ToString() + " ";
        }


        public ServiceSql()
        {
            _sql = new StringBuilder();
            _params = new List<Object>();
        }


    }
}
