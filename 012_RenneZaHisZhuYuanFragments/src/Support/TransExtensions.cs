using Newtonsoft.Json;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Trans: a new object of type T holding the source's values (a JSON round trip, as the station's order loader
    /// converts rows), so the copy can be edited and bound apart from the row it came from.
    /// </summary>
    public static class TransExtensions
    {
        public static T Trans<T>(this object source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}
