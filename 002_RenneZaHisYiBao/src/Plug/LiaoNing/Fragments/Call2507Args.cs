/*
 * Holds a single untyped payload in Data, backed by one private field; nothing here checks or
 * converts it, so callers must cast the object themselves.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class Call2507Args
    {
        private object data;

        public object Data
        {
            // NoInlining keeps each accessor a real call. The value passes through unchanged, null
            // included.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.data;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.data = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Call2507Args()
        {
        }
    }
}
