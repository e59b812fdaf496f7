using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation {
    public partial class MenZhenLiShiJiuZhenWindowModel : ListViewModel<object>{        
    }
}
