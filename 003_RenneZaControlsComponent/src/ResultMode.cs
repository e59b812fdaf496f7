/*
 * Three-value enum of All, Type or Node, with All as the zero default.
 */
namespace RenneZa.Controls.Component
{
    public enum ResultMode
	{
		All,
		Type,
		Node
	}
}
