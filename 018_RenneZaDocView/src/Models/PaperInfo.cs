/*
 * Holds a page setup for the document view: the paper kind and its text label, orientation, four
 * page margins, page width and height, header and footer distances, margin symmetry, page-number
 * visibility, starting page number and the IDs of the linked header and footer. Two static maps
 * translate between paper kinds and their display labels. Setting Size looks up the label and
 * stores it in Code, and FindPaperKind goes the other way. The constructor fills in a default
 * setup and can pick the kind from a label.
 */
using HC.View;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace RenneZa.DocView.Models
{
    public class PaperInfo
    {
        /// <summary>
        /// Cast to PaperKind to serve as the key of the default entry in both maps below.
        /// </summary>
        public static readonly int DefaultPaperKind = -99;
        /// <summary>
        /// Keyed by kind, and the Size setter indexes it directly, so assigning any PaperKind that
        /// is not one of these eight keys throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<PaperKind, string> PaperSizeMap = new Dictionary<PaperKind, string>
        {
            {(PaperKind)DefaultPaperKind, "默认"},
            {PaperKind.A3, "A3"},
            {PaperKind.A4, "A4"},
            {PaperKind.A5, "A5"},
            {PaperKind.B4, "B4"},
            {PaperKind.B5, "B5"},
            {(PaperKind)(-1000), "未指定"},
            {PaperKind.Custom, "自定义"}};
        /// <summary>
        /// Inverse of PaperSizeMap with the same eight pairs. Keep the two in step so that a label
        /// read from Code and passed to FindPaperKind yields the kind it came from; for example,
        /// "B5" gives PaperKind.B5.
        /// </summary>
        public static readonly Dictionary<string, PaperKind> PaperKindMap = new Dictionary<string, PaperKind>
        {
            {"默认", (PaperKind)DefaultPaperKind},
            {"A3", PaperKind.A3},
            {"A4", PaperKind.A4},
            {"A5", PaperKind.A5},
            {"B4", PaperKind.B4},
            {"B5", PaperKind.B5},
            {"未指定", (PaperKind)(-1000)},
            {"自定义", PaperKind.Custom}};

        private string code;
        private PaperKind _size;
        private PaperOrientation orientation;
        private float marginTop;
        private float marginLeft;
        private float marginRight;
        private float marginBottom;
        private float width;
        private float height;
        private float marginHeader;
        private float marginFooter;
        private bool symmetryMargin;
        private bool pageNoVisible;
        private int pageStart;
        private string headerID;
        private string footerID;

        public PaperInfo(string code = null)
        {
            // A null or empty code picks A4; otherwise the label is resolved through
            // FindPaperKind, so "A3" gives A3 and an unknown label such as "Letter" gives Custom.
            // The Size setter also writes Code at this point.
            this.Size = !string.IsNullOrEmpty(code) ? FindPaperKind(code) : PaperKind.A4;
            this.Orientation = PaperOrientation.Vertical;
            // Width and height get these values whatever kind was picked above; they are not
            // derived from Size.
            this.Width = 210;
            this.Height = 297;
            this.MarginLeft = 25;
            this.MarginTop = 25;

            this.MarginRight = 20;
            this.MarginBottom = 20;
            this.PageStart = 1;
            // Runs after Size, so it replaces the label the Size setter just stored, and after
            // construction Code holds the unspecified label.
            this.Code = "未指定";
            this.SymmetryMargin = true;
            this.PageNoVisible = true;
        }

        /// <summary>
        /// 纸张号
        /// </summary>
        public string Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }

        public PaperKind Size
        {
            get
            {
                return _size;
            }

            set
            {
                this._size = value;
                // Keeps Code in step with the kind on every assignment, overwriting any Code set
                // earlier.
                this.Code = PaperSizeMap[value];
            }
        }

        public PaperOrientation Orientation
        {
            get
            {
                return orientation;
            }

            set
            {
                orientation = value;
            }
        }

        public float MarginTop
        {
            get
            {
                return marginTop;
            }

            set
            {
                marginTop = value;
            }
        }

        public float MarginLeft
        {
            get
            {
                return marginLeft;
            }

            set
            {
                marginLeft = value;
            }
        }

        public float MarginRight
        {
            get
            {
                return marginRight;
            }

            set
            {
                marginRight = value;
            }
        }

        public float MarginBottom
        {
            get
            {
                return marginBottom;
            }

            set
            {
                marginBottom = value;
            }
        }

        public float Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        public float Height
        {
            get
            {
                return height;
            }

            set
            {
                height = value;
            }
        }

        /// <summary>
        /// 页眉距离纸张顶端的距离
        /// </summary>
        public float MarginHeader
        {
            get { return marginHeader; }
            set { marginHeader = value; }
        }

        /// <summary>
        /// 页脚距离纸张底端的距离
        /// </summary>
        public float MarginFooter
        {
            get { return marginFooter; }
            set { marginFooter = value; }
        }

        /// <summary>
        /// 页面边距对称
        /// </summary>
        public bool SymmetryMargin { get => symmetryMargin; set => symmetryMargin = value; }
        /// <summary>
        /// 打印页码
        /// </summary>
        public bool PageNoVisible { get => pageNoVisible; set => pageNoVisible = value; }
        /// <summary>
        /// 起始页码
        /// </summary>
        public int PageStart { get => pageStart; set => pageStart = value; }
        /// <summary>
        /// 关联页眉ID
        /// </summary>
        public string HeaderID { get => headerID; set => headerID = value; }
        /// <summary>
        /// 关联页脚ID
        /// </summary>
        public string FooterID { get => footerID; set => footerID = value; }

        public static PaperKind FindPaperKind(string code)
        {
            // Matching uses the dictionary's default exact, case-sensitive string comparison. A
            // null code makes ContainsKey throw ArgumentNullException, which is why the
            // constructor checks for null or empty first. Any label not in the map falls back to
            // Custom.
            if (PaperKindMap.ContainsKey(code))
                return PaperKindMap[code];
            else
                return PaperKind.Custom;
        }
    }
}
