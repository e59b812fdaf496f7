namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Scene of a printed document (its mr_doc_scene); only Normal documents are checked for mixed inpatient and
    /// outpatient records before printing. The code is this build's choice.
    /// </summary>
    public enum DocSceneAttribute
    {
        Normal = 1
    }

    public static class DocSceneAttributeExtensions
    {
        /// <summary>The scene's code as the document's ModelEnumVal holds it.</summary>
        public static int? Id(this DocSceneAttribute scene) => (int)scene;
    }
}
