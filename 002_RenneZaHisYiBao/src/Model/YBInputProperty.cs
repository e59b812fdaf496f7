/*
 * An input-side property that adds nothing to the members of YBProperty.
 */
namespace RenneZa.His.YiBao.Model {
    
    
    public class YBInputProperty : YBProperty {
    }
}
