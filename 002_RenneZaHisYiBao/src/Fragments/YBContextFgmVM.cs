/*
 * A composite context view model: NewContext starts from the base result and passes it through
 * each child view model in list order.
 */
using System.Collections.Generic;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public class YBContextFgmVM : YBContextVM
    {
        public List<YBContextVM> ViewModelList { get; set; }

        public override YBContext NewContext(YBContext context = null)
        {
            context = base.NewContext(context);

            this.ViewModelList.ForEach(vm =>
            {
                context = vm.NewContext(context);
            });
            return context;
        }

        public YBContextFgmVM()
        {
            // The list starts empty, so NewContext returns only the base result until children are
            // added.
            this.ViewModelList = new List<YBContextVM>();
        }
    }
}
