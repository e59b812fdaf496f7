/*
 * Holds a service reply's status code and message as two strings.
 */
using System.Net.Http;
using System.Security.Cryptography;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface
{
    public class CHSS
    {
        public string STATUS { get; set; }
        public string MSG { get; set; }
    }
}
