/*
 * Describes one node of a navigation menu tree, with plain fields for its key, name, link, level,
 * icon font, icon path, image and child nodes. Each node's Children array holds the nodes below
 * it, so a whole menu is reached from its top-level nodes. IsExpanded is the exception: it is kept
 * in the inherited DictionaryModel store rather than in a private field.
 */
namespace RenneZa.Main.Model.Menu
{
    public class NavMenu : RenneZa.Common.Model.DictionaryModel
    {
        #region Fields

        private string _key;
        private string _name;
        private string _link;
        /// <summary>
        /// Level is a plain int with no range check, so it starts at 0 and holds whatever a caller
        /// assigns.
        /// </summary>
        private int _level;
        private string _iconFont;
        private string _iconPath;
        /// <summary>
        /// Stays null until assigned, so code walking the tree must handle a null Children array as
        /// well as an empty one.
        /// </summary>
        private NavMenu[] _children;
        /// <summary>
        /// Icon is set on its own and is separate from _iconPath; nothing in this class loads an
        /// image from the path.
        /// </summary>
        private System.Windows.Media.ImageSource _icon;

        #endregion

        #region Properties

        public string Key { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _key;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_key = value;}}
        public string Name { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _name;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_name = value;}}
        public string Link { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _link;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_link = value;}}
        public int Level { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _level;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_level = value;}}
        public string IconFont { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _iconFont;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_iconFont = value;}}
        public string IconPath { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _iconPath;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_iconPath = value;}}
        public NavMenu[] Children { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _children;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_children = value;}}
        public System.Windows.Media.ImageSource Icon { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get {return _icon;} [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{_icon = value;}}

		/// <summary>
		/// 该菜单是否展开
		/// </summary>
		public bool IsExpanded
		{
            // Reads from the base class's keyed store, using the property name as the key; nameof
            // keeps that key matched to the property if it is renamed.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get{return base.GetBool(nameof(IsExpanded));}
            // Writes the same key the getter reads, so a value set here is what later reads
            // return.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set{base.SetBool(value, nameof(IsExpanded));}
		}

        #endregion

        /// <summary>
        /// The constructor sets nothing, so every field keeps its default (null or 0) until a
        /// caller assigns it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NavMenu() {}
    }
}
