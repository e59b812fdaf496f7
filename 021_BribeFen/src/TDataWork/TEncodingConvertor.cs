namespace BribeFen.TDataWork
{
    /// <summary>
    /// Marks the assembly that holds the "conv" resource: the converter type list (type key to
    /// class) that TDataWorkProject.FromFile loads into TConverterTypeList before it reads a project
    /// file. The resource is a work-driver file whose dictionary "conv" maps each key to a class.
    /// </summary>
    public class TEncodingConvertor
    {
    }
}
