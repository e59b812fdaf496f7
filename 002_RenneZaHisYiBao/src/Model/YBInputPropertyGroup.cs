/*
 * A property group specialised to YBInputProperty that adds no members of its own.
 */
namespace RenneZa.His.YiBao.Model {
    
    
    public class YBInputPropertyGroup : YBPropertyGroup<YBInputProperty> {
    }
}
