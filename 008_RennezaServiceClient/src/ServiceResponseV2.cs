/*
 * Holds a response entity, result string, status flag and exception, all publicly settable and
 * unset until assigned.
 */
using System;

namespace Renneza.Service.Client
{
    public class ServiceResponseV2
    {
        public ResponseEntityV2 ResponseEntity { get; set; }
        public string ServiceResult { get; set; }
        public bool Status { get; set; }

        public Exception Exception { get; set; }
    }
}
