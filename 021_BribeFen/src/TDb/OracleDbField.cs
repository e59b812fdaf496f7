/*
 * Describes one table column for Oracle: the copying constructor takes every attribute from a
 * DataNodeField and turns its one-letter type code into an Oracle type name (Dbtype) and a size
 * text (Dblength). The rest is plain get/set properties over private fields with no checks, so
 * nothing is re-derived later; changing Code or Type after construction leaves Codelower, Dbtype
 * and Dblength as they were.
 */
using BribeFen.TDataDriver;

namespace BribeFen.TDb
{
    public class OracleDbField
    {
        //序号
        private string index;
        private string code;
        private string name;
        private string type;
        private int length;
        private bool nullable;
        private bool isReadonly;
        private string remark;
        private string myMapping;
        private object defaultvalue;
        private string format;
        private double width;
        private string dictId;
        private int precision;

        private string codelower;

        private string dbtype;

        /// <summary>
        /// Starts empty rather than null so that types with no size, such as INTEGER, yield empty
        /// text.
        /// </summary>
        private string dblength = "";

        /// <summary>
        /// Derives nothing: Dbtype stays null and Dblength stays empty.
        /// </summary>
        public OracleDbField()
        {
        }

        public OracleDbField(DataNodeField f)
        {
            Index = f.Index;
            Code = f.Code;
            Name = f.Name;
            Type = f.Type;
            Length = f.Length;
            Nullable = f.IsNullable;
            Readonly = f.IsReadonly;
            Remark = f.Remark;
            Mapping = f.Mapping;
            Defaultvalue = f.DefaultValue;
            Format = f.Format;
            Width = f.Width;
            DictId = f.DictId;
            Precision = f.Precision;
            // Lower-cased once here with the current culture; a null Code throws at this point.
            Codelower = f.Code.ToLower();

            // Comparisons are exact and case-sensitive, so "c" or "n" match nothing; an unmatched
            // code such as "T" leaves Dbtype null and Dblength empty.
            if ("C".Equals(f.Type))
            {
                Dbtype = "VARCHAR2";
                // A length of 20 gives "20"; zero or negative falls back to "500".
                if (f.Length > 0)
                    Dblength = f.Length.ToString();
                else
                    Dblength = "500";
            }
            else if ("I".Equals(f.Type) || "L".Equals(f.Type))
            {
                // Length and Precision are not used for INTEGER.
                Dbtype = "INTEGER";
            }
            else if ("N".Equals(f.Type) || "Nn".Equals(f.Type) || "F".Equals(f.Type))
            {
                Dbtype = "NUMBER";
                // Precision only counts when Length is positive: 10 and 2 give "10,2", 10 and 0
                // give "10", and Length 0 leaves Dblength empty whatever the precision.
                if (f.Length > 0)
                    if (f.Precision > 0)
                        Dblength = f.Length + "," + f.Precision;
                    else
                        Dblength = f.Length.ToString();
            }
            else if ("D".Equals(f.Type))
            {
                Dbtype = "NUMBER";
                // Fixed size text, written with a space after the comma, independent of the
                // field's own Length and Precision.
                Dblength = "10, 3";
            }
        }

        /**
         * 序号
         */
        public string Index
        {
            get => index;
            set => index = value;
        }

        /**
         * 字段名
         */
        public string Code
        {
            get => code;
            set => code = value;
        }

        /**
         * 字段显示名
         */
        public string Name
        {
            get => name;
            set => name = value;
        }

        /**
         * 类型 I，Integer  C,Varchar D,Double  T,Date  F,float W,Long String??? NUMBER
         */
        public string Type
        {
            get => type;
            set => type = value;
        }

        /// <summary>
        /// 长度
        /// </summary>
        public int Length
        {
            get => length;
            set => length = value;
        }

        public bool Nullable
        {
            get => nullable;
            set => nullable = value;
        }

        public bool Readonly
        {
            get => isReadonly;
            set => isReadonly = value;
        }

        public string Remark
        {
            get => remark;
            set => remark = value;
        }

        /// <summary>
        /// 映射类型设置为 序列值,映射为 mapping 指定的值
        /// </summary>
        public string Mapping
        {
            get => myMapping;
            set => myMapping = value;
        }

        public object Defaultvalue
        {
            get => defaultvalue;
            set => defaultvalue = value;
        }

        public string Format
        {
            get => format;
            set => format = value;
        }

        public double Width
        {
            get => width;
            set => width = value;
        }

        public string DictId
        {
            get => dictId;
            set => dictId = value;
        }

        public int Precision
        {
            get => precision;
            set => precision = value;
        }

        public string Codelower
        {
            get => codelower;

            set => codelower = value;
        }

        public string Dbtype
        {
            get => dbtype;
            set => dbtype = value;
        }

        public string Dblength
        {
            get => dblength;
            set => dblength = value;
        }
    }
}
