/*
 * Two model classes expose named boolean values stored in the string-keyed storage they inherit.
 * Each getter calls GetBool with a fixed key, and each setter passes the new value and the same
 * key to SetValue. Neither class declares fields of its own, so all state lives in the base
 * storage. TMappingModelItem adds one selection value to TMappingModel, while
 * TMappingModelVisibility, derived from DictionaryModel, holds thirty-six independent on/off
 * values. The key strings, not the property names, decide where a value is stored, and several
 * properties use keys that differ from their names.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using BribeFen.TMapping;

namespace RenneZa.BribeFen.Fragments.TMapping
{
    /// <summary>
    /// Extends TMappingModel with one stored boolean; every other member comes from the base type.
    /// </summary>
    public class TMappingModelItem : TMappingModel
    {
        /// <summary>
        /// Both accessors use the key "IsSelected". NoInlining on each accessor stops the JIT from
        /// inlining it, so every read or write stays a real method call.
        /// </summary>
        public bool IsSelected { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("IsSelected"); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, "IsSelected"); }

    }


    /// <summary>
    /// Every key below is distinct, so setting one property never changes another; each getter and
    /// setter pair must use the same string or a written value would not be read back.
    /// </summary>
    public class TMappingModelVisibility : RenneZa.Common.Model.DictionaryModel
    {



        /// <summary>
        /// For BaseId, BaseId1, BaseId2 and BaseName the key equals the property name. Renaming the
        /// property leaves stored data reachable, but editing the string moves the value to a new
        /// key and leaves data under the old key unread.
        /// </summary>
        public bool BaseId { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("BaseId"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "BaseId"); }

        public bool BaseId1 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("BaseId1"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "BaseId1"); }

        public bool BaseId2 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("BaseId2"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "BaseId2"); }

        public bool BaseName { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("BaseName"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "BaseName"); }


        /// <summary>
        /// Id keeps its own name as key, unlike IdFlag1 and IdFlag2 below.
        /// </summary>
        public bool Id { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("Id"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "Id"); }

        /// <summary>
        /// Stored under "Id1", not "IdFlag1": a dictionary lookup by property name misses it. For
        /// example, after IdFlag1 = true, a read of key "IdFlag1" finds nothing this property set.
        /// </summary>
        public bool IdFlag1 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("Id1"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "Id1"); }

        /// <summary>
        /// Same mapping as IdFlag1: the key is "Id2", so Id, Id1 and Id2 are three separate slots.
        /// </summary>
        public bool IdFlag2 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("Id2"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "Id2"); }

        public bool Name { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("Name"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "Name"); }

        public bool UserId { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UserId"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UserId"); }

        public bool UserName { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UserName"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UserName"); }

        /// <summary>
        /// OpDate and the Upload members after it hold only a boolean here, not a date or
        /// identifier; each key matches its property name.
        /// </summary>
        public bool OpDate { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("OpDate"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "OpDate"); }

        public bool UploadUserId { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UploadUserId"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UploadUserId"); }

        public bool UploadUserName { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UploadUserName"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UploadUserName"); }

        public bool UploadDate { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UploadDate"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UploadDate"); }

        public bool UploadStatus { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UploadStatus"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UploadStatus"); }

        public bool UploadId { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("UploadId"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "UploadId"); }

        /// <summary>
        /// Flag0 through Flag19 use keys formed as "F" plus the index, so Flag7 reads "F7" and
        /// Flag13 writes "F13". The number in the key must match the property's number, or two
        /// properties would share one slot.
        /// </summary>
        public bool Flag0 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F0"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F0"); }
        public bool Flag1 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F1"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F1"); }
        public bool Flag2 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F2"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F2"); }
        public bool Flag3 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F3"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F3"); }
        public bool Flag4 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F4"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F4"); }
        public bool Flag5 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F5"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F5"); }
        public bool Flag6 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F6"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F6"); }
        public bool Flag7 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F7"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F7"); }
        public bool Flag8 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F8"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F8"); }
        public bool Flag9 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F9"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F9"); }
        /// <summary>
        /// Flag10 begins the two-digit keys; "F10" is a different string from "F1", so Flag1 and
        /// Flag10 never collide.
        /// </summary>
        public bool Flag10 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F10"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F10"); }

        public bool Flag11 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F11"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F11"); }

        public bool Flag12 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F12"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F12"); }

        public bool Flag13 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F13"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F13"); }

        public bool Flag14 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F14"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F14"); }

        public bool Flag15 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F15"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F15"); }

        public bool Flag16 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F16"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F16"); }

        public bool Flag17 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F17"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F17"); }

        public bool Flag18 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F18"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F18"); }

        /// <summary>
        /// Flag19 uses the last key, "F19"; a further flag would need a new "F20" key in both its
        /// getter and setter.
        /// </summary>
        public bool Flag19 { [MethodImpl(MethodImplOptions.NoInlining)] get => GetBool("F19"); [MethodImpl(MethodImplOptions.NoInlining)] set => base.SetValue(value, "F19"); }

    }
}
