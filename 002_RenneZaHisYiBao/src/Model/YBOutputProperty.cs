namespace RenneZa.His.YiBao.Model {
    
    
    /// <summary>
    /// Adds nothing to YBProperty; a separate type for output fields.
    /// </summary>
    public class YBOutputProperty : YBProperty {
    }
}
