/*
 * Holds FILE_REQUEST_URL, one shared static string that any code may reassign.
 */
namespace RenneZa.Lis.Agreement
{
    public class FileConstant
    {
        public static string FILE_REQUEST_URL = "";
    }
}
