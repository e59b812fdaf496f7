/*
 * Holds the bindable state of a screen that edits a list of dynamic rows: command slots, header
 * fields, lookup dictionaries and two validated selections. Most values live in the base class
 * store through the GetValue, SetValue and typed Get/Set helpers, which the Soldevex comment below
 * contrasts with plain fields. The constructor wires only CommandDrugName, which takes a
 * SearchBox, selects the row kept in its Tag and opens its search panel. The drug picked there
 * comes back through the write-only DrugName setter. That setter fills SelectedItemLast through
 * FillModelWithDrug, skips the pick while SoldevexRuKu is 1, and posts an error message when there
 * is no row to fill.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls.Component;
using RenneZa.His.YaoKu.Constant;
namespace RenneZa.His.YaoKu.Fragments
{

public partial class YaoPinRuKuViewModel : ListViewModel<dynamic>
{
    /// <summary>
    /// Each command property keeps its ICommand in the base store, and the getter casts whatever is
    /// stored. A stored value of another type would throw InvalidCastException on read, while a
    /// null passes through.
    /// </summary>
    public ICommand CommandSave
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandSubmit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandAudit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandBack
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandExcel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandPrint
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandImport
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandStatistics
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandUnitChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandInPriceChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandDrugName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }
    /// <summary>
    /// These Soldevex fields are plain fields without change notification, unlike the properties stored
    /// through GetValue and SetValue, so the view is not told when they change.
    /// </summary>
    private int soldevexRuKu;
    /// <summary>
    /// The counter behind SoldevexDrugCount. Its wrapper below adds no checks, so any int, negative
    /// included, can be stored.
    /// </summary>
    private int soldevexDrugCount;
    private int soldevexTraceCount;
    /// <summary>
    /// Starts out null and no member here allocates it. Readers of SoldevexTraceCodes must cope
    /// with null until a list is assigned.
    /// </summary>
    private List<string> soldevexTraceCodes;

    public ICommand CommandProcurePlane
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandFindRuKuData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    public ICommand CommandSoldevexReupload
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (ICommand)this.GetValue(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.SetValue(value); }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public YaoPinRuKuViewModel()
    {
        // Only this command is created here. It hands its command parameter to OnCommandDrugName,
        // which expects the SearchBox that raised it.
        this.CommandDrugName = new ActionCommand(this.OnCommandDrugName);
    }

    /// <summary>
    /// Makes the row kept in the box's Tag the selected item before the panel opens, so the row
    /// being edited is selected while the user searches.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] private void OnCommandDrugName(object obj)
    {
        SearchBox box = obj as SearchBox;
        // A null parameter, or one that is not a SearchBox, makes the command do nothing, and no
        // panel opens.
        if (box != null)
        {
            ExpandoObject item = box.Tag as ExpandoObject;
            // A Tag that is null or not an ExpandoObject leaves the current selection as it was,
            // but the panel is still opened below.
            if (item != null)
            {
                this.SelectedItem = item;
            }

            box.OpenSearchPanel();
        }
    }
    /// <summary>
    /// The property has no getter. A binding can push the drug picked in the search panel into it,
    /// but nothing can read the value back.
    /// </summary>
    public ExpandoObject DrugName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            // Picks are ignored when SoldevexRuKu is 1 or nothing was chosen, so a drug can neither be
            // added nor replaced in that state.
            if (value == null
                || this.SoldevexRuKu == 1)
            {
                return;
            }

            // The target row is SelectedItemLast, not SelectedItem. If it is null or not an
            // ExpandoObject, the drug is dropped and an error-level message is shown instead,
            // asking the user to save first before adding drugs.
            ExpandoObject item = this.SelectedItemLast as ExpandoObject;
            if (item != null)
            {
                this.FillModelWithDrug(item, value);
            }
            else
            {
                this.Message = "请先保存,才能添加药品";
                this.MessageLevel = IconType.Error;
            }
        }
    }
    /// <summary>
    /// DateTime.Now is passed to GetDateTime again on every read, so the argument changes from one
    /// read to the next.
    /// </summary>
    public DateTime CreateDate
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetDateTime(DateTime.Now);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetDateTime(value);
        }
    }
    /// <summary>
    /// The four internal Soldevex properties are bare wrappers over the fields above, and setting
    /// them raises nothing for the view. A value of 1 here is the one case that makes the DrugName
    /// setter ignore picks.
    /// </summary>
    internal int SoldevexRuKu
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return soldevexRuKu; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { soldevexRuKu = value; }
    }
    internal int SoldevexDrugCount
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return soldevexDrugCount; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { soldevexDrugCount = value; }
    }
    internal int SoldevexTraceCount
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return soldevexTraceCount; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { soldevexTraceCount = value; }
    }
    internal List<string> SoldevexTraceCodes
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return soldevexTraceCodes; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { soldevexTraceCodes = value; }
    }
    /// <summary>
    /// Unlike the internal Soldevex counters, this flag goes through the base store, so it is the
    /// Soldevex value a view can bind to and watch.
    /// </summary>
    public bool IsSoldevexRecord
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetBool();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    /// <summary>
    /// The mode is kept in the store as an int and cast back on read, so any int that was stored
    /// comes back as a ViewMode, even if no named member matches it.
    /// </summary>
    public ViewMode Mode
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (ViewMode)this.GetInt(0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue((int)value);
        }
    }
    public string DocumentNumber
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public string Author
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public string AuthorName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    /// <summary>
    /// TotalRetail and TotalCost are plain stored decimals. Nothing in these accessors computes
    /// them from the rows, so they change only when a caller assigns them.
    /// </summary>
    public decimal TotalRetail
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetDecimal();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public decimal TotalCost
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetDecimal();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public string RuKuRequestParam
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public string ProdoctorRequestParam
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    /// <summary>
    /// The getter casts the stored object to the nested dictionary type, so a stored value of
    /// another type throws on read, while null is returned as is.
    /// </summary>
    public IDictionary<string, IDictionary<object, object>> KVColumns
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (IDictionary<string, IDictionary<object, object>>)this.GetValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    /// <summary>
    /// The lookup dictionaries below are stored and replaced as whole objects. Adding to or
    /// removing from one in place does not pass through SetValue.
    /// </summary>
    public Dictionary<object, object> MaterialModes
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (Dictionary<object, object>)this.GetValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public Dictionary<object, object> Places
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (Dictionary<object, object>)this.GetValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public Dictionary<object, object> Waies
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (Dictionary<object, object>)this.GetValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public Dictionary<object, object> Units
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (Dictionary<object, object>)this.GetValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public Dictionary<object, object> Dosages
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (Dictionary<object, object>)this.GetValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    /// <summary>
    /// Computed rather than stored. DateEnd has no setter and returns DateTime.Today, which is
    /// midnight of the current day, on every read.
    /// </summary>
    public DateTime DateEnd
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return DateTime.Today;
        }
    }
    /// <summary>
    /// Passes false to GetBool explicitly, while IsSoldevexRecord and IsEnableDate use the
    /// parameterless overload.
    /// </summary>
    public bool IsAudit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetBool(false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public bool IsEnableDate
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetBool();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    /// <summary>
    /// WayIndex and WayValue are stored apart, and setting one does not change the other, so
    /// keeping them in step is the caller's job.
    /// </summary>
    public int WayIndex
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetInt();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    [Validate]
    public string WayValue
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            // The new string is stored before Validate runs, so an empty or null value still
            // replaces the old one. Validate gets a check that passes only for a non-empty string,
            // along with the label 配药方式.
            this.SetString(value);
            this.Validate(() =>
            {

                return !string.IsNullOrEmpty(value);
            }, "配药方式");
        }
    }
    /// <summary>
    /// PlaceIndex and PlaceValue are independent entries in the same way as WayIndex and WayValue.
    /// </summary>
    public int PlaceIndex
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetInt();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    [Validate]
    public string PlaceValue
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            // Same order as WayValue: the value is stored first, then checked for being non-empty
            // under the label 所在地.
            this.SetString(value);
            this.Validate(() =>
            {

                return !string.IsNullOrEmpty(value);
            }, "所在地");
        }
    }
    /// <summary>
    /// Both accessors name the key "remark" explicitly, so the stored entry uses that lowercase key
    /// rather than one passed implicitly like its neighbours.
    /// </summary>
    public string Remark
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString("remark");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value, "remark");
        }
    }
    public string Manufacturer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.GetString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public string InvoiceNumber
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // The getter names the key "InvoiceNumber", while the setter calls SetValue without a
            // key. Changing either one alone would break the pairing between them.
            return this.GetString("InvoiceNumber");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }
    public string GoodsNumber
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Same split as InvoiceNumber: the key "GoodsNumber" is explicit on read, and no key
            // is passed on write.
            return this.GetString("GoodsNumber");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            this.SetValue(value);
        }
    }

}
}
