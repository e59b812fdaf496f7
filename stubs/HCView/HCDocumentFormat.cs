// A stand-in for the record-editor engine (HC.View / EMRView): a paginated structured-document
// editor that is not served as a package. The stand-in's own file format: the document as XML
// (sections, areas, items with their properties), so a saved document loads back as it was.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EMRView;

namespace HC.View
{
    internal static class HCDocumentFormat
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Save(HCView view, Stream stream)
        {
            var root = new XElement("HCView", new XAttribute("PageNoFormat", view.PageNoFormat ?? ""));
            foreach (var s in view.Sections)
            {
                root.Add(new XElement("Section",
                    new XAttribute("PaperSize", (int)s.PaperSize),
                    new XAttribute("Orientation", (int)s.PaperOrientation),
                    new XAttribute("Width", s.PaperWidth.ToString(Inv)),
                    new XAttribute("Height", s.PaperHeight.ToString(Inv)),
                    new XAttribute("MarginTop", s.PaperMarginTop.ToString(Inv)),
                    new XAttribute("MarginLeft", s.PaperMarginLeft.ToString(Inv)),
                    new XAttribute("MarginRight", s.PaperMarginRight.ToString(Inv)),
                    new XAttribute("MarginBottom", s.PaperMarginBottom.ToString(Inv)),
                    new XAttribute("Symmetry", s.SymmetryMargin),
                    new XAttribute("PageNoVisible", s.PageNoVisible),
                    new XAttribute("PageNoFrom", s.PageNoFrom),
                    SaveData("Header", s.Header), SaveData("Page", s.Page), SaveData("Footer", s.Footer)));
            }
            new XDocument(root).Save(stream);
        }

        private static XElement SaveData(string name, HCCustomData data)
        {
            var e = new XElement(name);
            foreach (var item in data.Items)
            {
                e.Add(SaveItem(item));
            }
            return e;
        }

        private static XElement SaveItem(HCCustomItem item)
        {
            XElement e;
            Dictionary<string, string> props = null;
            switch (item)
            {
                case DeItem de:
                    e = new XElement(de is DetailElement ? "Detail" : "De", new XAttribute("t", de.Text ?? ""), new XAttribute("alloc", de.AllocValue));
                    props = de.Propertys;
                    break;
                case HCDomainItem domain:
                    e = new XElement(domain is DeGroup ? "DeGroup" : "Domain", new XAttribute("m", (int)domain.MarkType),
                        new XAttribute("ro", (domain as DeGroup)?.ReadOnly ?? false));
                    props = (domain as DeGroup)?.Propertys;
                    break;
                case HCTableItem table:
                    e = new XElement(table is DeTable ? "DeTable" : "Table", new XAttribute("w", table.Width),
                        new XAttribute("cw", string.Join(",", table.ColWidths)));
                    props = (table as DeTable)?.Propertys;
                    foreach (var row in table.Rows)
                    {
                        e.Add(new XElement("R", row.Select(c => new XElement("C", new XAttribute("b", c.BorderSides.Value),
                            new XAttribute("ro", c.CellData.ReadOnly), c.CellData.Items.Select(SaveItem)))));
                    }
                    break;
                case HCImageItem image:
                    e = new XElement(image is DeImageItem ? "DeImage" : "Image", new XAttribute("w", image.Width), new XAttribute("h", image.Height),
                        new XAttribute("d", image.ImageData == null ? "" : Convert.ToBase64String(image.ImageData)));
                    props = (image as DeImageItem)?.Propertys;
                    break;
                default:
                    e = new XElement("T", new XAttribute("t", item.Text ?? ""));
                    break;
            }
            e.Add(new XAttribute("s", item.StyleNo), new XAttribute("p", item.ParaFirst), new XAttribute("pb", item.PageBreak),
                new XAttribute("a", (int)item.ParaAlign));
            if (props != null)
            {
                foreach (var kv in props)
                {
                    e.Add(new XElement("P", new XAttribute("k", kv.Key), new XAttribute("v", kv.Value ?? "")));
                }
            }
            return e;
        }

        public static List<HCSection> Load(HCView view, Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            if (root == null || root.Name != "HCView")
            {
                throw new InvalidDataException("Not a document of the editor.");
            }
            view.PageNoFormat = (string)root.Attribute("PageNoFormat") ?? "";
            var sections = new List<HCSection>();
            foreach (var e in root.Elements("Section"))
            {
                var s = new HCSection(view)
                {
                    PaperSize = (PaperKind)(int)e.Attribute("PaperSize"),
                    PaperOrientation = (PaperOrientation)(int)e.Attribute("Orientation"),
                    PaperWidth = float.Parse((string)e.Attribute("Width"), Inv),
                    PaperHeight = float.Parse((string)e.Attribute("Height"), Inv),
                    PaperMarginTop = float.Parse((string)e.Attribute("MarginTop"), Inv),
                    PaperMarginLeft = float.Parse((string)e.Attribute("MarginLeft"), Inv),
                    PaperMarginRight = float.Parse((string)e.Attribute("MarginRight"), Inv),
                    PaperMarginBottom = float.Parse((string)e.Attribute("MarginBottom"), Inv),
                    SymmetryMargin = (bool)e.Attribute("Symmetry"),
                    PageNoVisible = (bool)e.Attribute("PageNoVisible"),
                    PageNoFrom = (int)e.Attribute("PageNoFrom"),
                };
                LoadData(e.Element("Header"), s.Header);
                LoadData(e.Element("Page"), s.Page);
                LoadData(e.Element("Footer"), s.Footer);
                sections.Add(s);
            }
            if (sections.Count == 0)
            {
                sections.Add(new HCSection(view));
            }
            return sections;
        }

        private static void LoadData(XElement e, HCCustomData data)
        {
            if (e == null)
            {
                return;
            }
            var open = new Stack<DeGroup>();
            foreach (var ie in e.Elements())
            {
                var item = LoadItem(ie, data);
                item.OwnerData = data;
                data.Items.Add(item);
                // The closing marker shares the properties of the group it closes.
                if (item is DeGroup g)
                {
                    if (g.MarkType == MarkType.cmtBeg) open.Push(g);
                    else if (open.Count > 0) g.Propertys = open.Pop().Propertys;
                }
            }
        }

        private static HCCustomItem LoadItem(XElement e, HCCustomData owner)
        {
            HCCustomItem item;
            Dictionary<string, string> props = null;
            switch (e.Name.LocalName)
            {
                case "De":
                case "Detail":
                    var de = e.Name.LocalName == "Detail" ? new DetailElement((string)e.Attribute("t")) : new DeItem((string)e.Attribute("t"));
                    de.AllocValue = (bool)e.Attribute("alloc");
                    props = de.Propertys;
                    item = de;
                    break;
                case "DeGroup":
                case "Domain":
                    var domain = e.Name.LocalName == "DeGroup" ? new DeGroup(owner) : new HCDomainItem(owner);
                    domain.MarkType = (MarkType)(int)e.Attribute("m");
                    if (domain is DeGroup group)
                    {
                        group.ReadOnly = (bool)e.Attribute("ro");
                    }
                    props = (domain as DeGroup)?.Propertys;
                    item = domain;
                    break;
                case "DeTable":
                case "Table":
                    var rows = e.Elements("R").ToList();
                    int cols = rows.Count > 0 ? rows[0].Elements("C").Count() : 0;
                    int width = (int)e.Attribute("w");
                    var table = e.Name.LocalName == "DeTable" ? new DeTable(owner, rows.Count, cols, width) : new HCTableItem(owner, rows.Count, cols, width);
                    for (int r = 0; r < rows.Count; r++)
                    {
                        var cells = rows[r].Elements("C").ToList();
                        for (int c = 0; c < cols && c < cells.Count; c++)
                        {
                            table[r, c].BorderSides.Value = (byte)(int)cells[c].Attribute("b");
                            table[r, c].CellData.ReadOnly = (bool)cells[c].Attribute("ro");
                            LoadData(cells[c], table[r, c].CellData);
                        }
                    }
                    string cw = (string)e.Attribute("cw");
                    if (!string.IsNullOrEmpty(cw))
                    {
                        table.ColWidths.Clear();
                        table.ColWidths.AddRange(cw.Split(',').Select(w => int.Parse(w, Inv)));
                    }
                    props = (table as DeTable)?.Propertys;
                    item = table;
                    break;
                case "DeImage":
                case "Image":
                    var image = e.Name.LocalName == "DeImage" ? new DeImageItem(owner) : new HCImageItem(owner);
                    image.Width = (int)e.Attribute("w");
                    image.Height = (int)e.Attribute("h");
                    string d = (string)e.Attribute("d");
                    image.ImageData = string.IsNullOrEmpty(d) ? null : Convert.FromBase64String(d);
                    props = (image as DeImageItem)?.Propertys;
                    item = image;
                    break;
                case "T":
                    item = new HCTextItem((string)e.Attribute("t"));
                    break;
                default:
                    throw new InvalidDataException("Unknown item in the document: " + e.Name.LocalName);
            }
            item.StyleNo = (int)e.Attribute("s");
            item.ParaFirst = (bool)e.Attribute("p");
            item.PageBreak = (bool)e.Attribute("pb");
            item.ParaAlign = (ParaAlignHorz)(int)e.Attribute("a");
            if (props != null)
            {
                foreach (var p in e.Elements("P"))
                {
                    props[(string)p.Attribute("k")] = (string)p.Attribute("v");
                }
            }
            return item;
        }
    }
}
