/*
 * Paper orientation valued 1 and 2, plus the PHFType kinds Type, Header and Footer.
 */
namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public enum PaperOrientation
    {
        纵向 = 1,
        横向 = 2
    }

    public enum PHFType
    {
        Type, Header, Footer
    }
}
