using System;
using System.Collections.Generic;

using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;
using Strings = StringTable.StringLookup;

namespace RenneZa.His.YiBao.Fragments
{

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
#if false // repeat: adminfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.cs
        /// <summary>
        /// One set of field names per record kind. HashSet gives constant-time Contains and keeps
        /// only one copy of a name listed twice, so duplicates do not change membership. Its
        /// enumeration order is not guaranteed, so nothing should depend on the order written here.
        /// This set and the record sets up to dscginfo_fields end with Lookup(131424). The later
        /// sets end with Lookup(379248), except notessupdoctor_fields.
        /// </summary>
        private HashSet<string> adminfo_fields = new HashSet<string>
        {
            Strings.Lookup(227088), Strings.Lookup(193748), Strings.Lookup(193098), Strings.Lookup(227108),
            Strings.Lookup(200450), Strings.Lookup(128200), Strings.Lookup(193126), Strings.Lookup(227126),
            Strings.Lookup(227150), Strings.Lookup(200348), Strings.Lookup(200370), Strings.Lookup(227180),
            Strings.Lookup(203538), Strings.Lookup(227194), Strings.Lookup(227230), Strings.Lookup(169506),
            Strings.Lookup(227266), Strings.Lookup(227284), Strings.Lookup(174074), Strings.Lookup(227304),
            Strings.Lookup(227324), Strings.Lookup(227336), Strings.Lookup(227356), Strings.Lookup(227378),
            Strings.Lookup(227398), Strings.Lookup(227416), Strings.Lookup(227436), Strings.Lookup(227454),
            Strings.Lookup(227472), Strings.Lookup(227492), Strings.Lookup(227506), Strings.Lookup(227534),
            Strings.Lookup(227562), Strings.Lookup(227600), Strings.Lookup(227644), Strings.Lookup(227680),
            Strings.Lookup(227712), Strings.Lookup(227736), Strings.Lookup(227774), Strings.Lookup(227812),
            Strings.Lookup(227852), Strings.Lookup(227880), Strings.Lookup(227908), Strings.Lookup(227936),
            Strings.Lookup(227962), Strings.Lookup(228004), Strings.Lookup(228048), Strings.Lookup(228076),
            Strings.Lookup(228112), Strings.Lookup(228128), Strings.Lookup(228150), Strings.Lookup(228182),
            Strings.Lookup(228206), Strings.Lookup(228226), Strings.Lookup(228256), Strings.Lookup(228276),
            Strings.Lookup(228304), Strings.Lookup(228332), Strings.Lookup(228354), Strings.Lookup(228376),
            Strings.Lookup(228400), Strings.Lookup(204182), Strings.Lookup(194002), Strings.Lookup(228424),
            Strings.Lookup(228446), Strings.Lookup(149694), Strings.Lookup(228464), Strings.Lookup(228476),
            Strings.Lookup(228498), Strings.Lookup(169544), Strings.Lookup(228522), Strings.Lookup(228544),
            Strings.Lookup(228562), Strings.Lookup(228584), Strings.Lookup(228596), Strings.Lookup(228618),
            Strings.Lookup(228668), Strings.Lookup(228708), Strings.Lookup(228722), Strings.Lookup(228754),
            Strings.Lookup(228776), Strings.Lookup(169586), Strings.Lookup(228796), Strings.Lookup(228818),
            Strings.Lookup(228838), Strings.Lookup(228860), Strings.Lookup(204340), Strings.Lookup(131424)
        };
#endif

#if false // repeat: adminfo_default_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.cs
        /// <summary>
        /// Every entry here is also in adminfo_fields, so these 23 names are a subset of its 88. A
        /// name added here without also adding it there breaks that subset.
        /// </summary>
        private HashSet<string> adminfo_default_fields = new HashSet<string>
        {
            Strings.Lookup(227936), Strings.Lookup(227880), Strings.Lookup(227304), Strings.Lookup(228076),
            Strings.Lookup(227284), Strings.Lookup(227644), Strings.Lookup(227852), Strings.Lookup(228048),
            Strings.Lookup(227712), Strings.Lookup(227506), Strings.Lookup(227736), Strings.Lookup(203538),
            Strings.Lookup(227600), Strings.Lookup(227534), Strings.Lookup(228004), Strings.Lookup(227774),
            Strings.Lookup(227908), Strings.Lookup(228112), Strings.Lookup(227680), Strings.Lookup(227962),
            Strings.Lookup(227562), Strings.Lookup(227812), Strings.Lookup(227266)
        };
#endif

        private HashSet<string> coursrinfo_fields = new HashSet<string>
        {
            Strings.Lookup(228892), Strings.Lookup(200348), Strings.Lookup(200370), Strings.Lookup(227150),
            Strings.Lookup(227180), Strings.Lookup(228920), Strings.Lookup(227266), Strings.Lookup(228940),
            Strings.Lookup(228182), Strings.Lookup(228960), Strings.Lookup(228982), Strings.Lookup(229020),
            Strings.Lookup(229058), Strings.Lookup(229098), Strings.Lookup(229138), Strings.Lookup(229176),
            Strings.Lookup(229204), Strings.Lookup(229242), Strings.Lookup(229280), Strings.Lookup(229320),
            Strings.Lookup(229360), Strings.Lookup(229398), Strings.Lookup(229426), Strings.Lookup(228256),
            Strings.Lookup(228332), Strings.Lookup(228354), Strings.Lookup(229448), Strings.Lookup(131424)
        };

        /// <summary>
        /// Same as coursrinfo_fields except that it leaves out Lookup(228892) and adds
        /// Lookup(378106); both sets hold 28 entries. The two are separate objects, so a name added
        /// to one is not added to the other.
        /// </summary>
        private HashSet<string> fstcoursrinfo_fields = new HashSet<string>
        {
            Strings.Lookup(200348), Strings.Lookup(200370), Strings.Lookup(227150), Strings.Lookup(227180),
            Strings.Lookup(228920), Strings.Lookup(227266), Strings.Lookup(228940), Strings.Lookup(228182),
            Strings.Lookup(228960), Strings.Lookup(228982), Strings.Lookup(229020), Strings.Lookup(229058),
            Strings.Lookup(229098), Strings.Lookup(229138), Strings.Lookup(229176), Strings.Lookup(229204),
            Strings.Lookup(229242), Strings.Lookup(229280), Strings.Lookup(229320), Strings.Lookup(229360),
            Strings.Lookup(229398), Strings.Lookup(229426), Strings.Lookup(228256), Strings.Lookup(228332),
            Strings.Lookup(228354), Strings.Lookup(229448), Strings.Lookup(131424), Strings.Lookup(378106)
        };

        private HashSet<string> oprninfo_fields = new HashSet<string>
        {
            Strings.Lookup(229478), Strings.Lookup(229506), Strings.Lookup(164378), Strings.Lookup(229526),
            Strings.Lookup(229548), Strings.Lookup(229580), Strings.Lookup(229612), Strings.Lookup(229644),
            Strings.Lookup(229686), Strings.Lookup(229722), Strings.Lookup(229754), Strings.Lookup(229786),
            Strings.Lookup(166078), Strings.Lookup(168730), Strings.Lookup(168752), Strings.Lookup(168764),
            Strings.Lookup(229814), Strings.Lookup(194324), Strings.Lookup(194356), Strings.Lookup(229846),
            Strings.Lookup(229874), Strings.Lookup(166438), Strings.Lookup(229902), Strings.Lookup(167650),
            Strings.Lookup(229932), Strings.Lookup(229960), Strings.Lookup(230000), Strings.Lookup(230040),
            Strings.Lookup(230062), Strings.Lookup(230092), Strings.Lookup(168796), Strings.Lookup(168818),
            Strings.Lookup(230120), Strings.Lookup(168850), Strings.Lookup(168872), Strings.Lookup(230142),
            Strings.Lookup(230184), Strings.Lookup(230226), Strings.Lookup(230248), Strings.Lookup(168894),
            Strings.Lookup(230276), Strings.Lookup(230308), Strings.Lookup(230342), Strings.Lookup(230376),
            Strings.Lookup(230404), Strings.Lookup(230440), Strings.Lookup(230476), Strings.Lookup(230508),
            Strings.Lookup(230540), Strings.Lookup(230570), Strings.Lookup(230596), Strings.Lookup(230626),
            Strings.Lookup(230654), Strings.Lookup(230696), Strings.Lookup(230728), Strings.Lookup(230770),
            Strings.Lookup(230800), Strings.Lookup(230828), Strings.Lookup(167932), Strings.Lookup(131424)
        };

#if false // repeat: rescinfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.cs
        private HashSet<string> rescinfo_fields = new HashSet<string>
        {
            Strings.Lookup(230850), Strings.Lookup(149902), Strings.Lookup(200370), Strings.Lookup(227150),
            Strings.Lookup(227180), Strings.Lookup(196534), Strings.Lookup(196512), Strings.Lookup(230868),
            Strings.Lookup(230888), Strings.Lookup(194324), Strings.Lookup(194356), Strings.Lookup(230908),
            Strings.Lookup(230940), Strings.Lookup(230962), Strings.Lookup(230982), Strings.Lookup(231002),
            Strings.Lookup(231032), Strings.Lookup(231060), Strings.Lookup(231092), Strings.Lookup(231114),
            Strings.Lookup(231146), Strings.Lookup(231178), Strings.Lookup(231190), Strings.Lookup(231220),
            Strings.Lookup(231256), Strings.Lookup(200330), Strings.Lookup(131424)
        };
#endif

        private HashSet<string> dieinfo_fields = new HashSet<string>
        {
            Strings.Lookup(149902), Strings.Lookup(200370), Strings.Lookup(227150), Strings.Lookup(227180),
            Strings.Lookup(203538), Strings.Lookup(231276), Strings.Lookup(231296), Strings.Lookup(231316),
            Strings.Lookup(231346), Strings.Lookup(231366), Strings.Lookup(231392), Strings.Lookup(231428),
            Strings.Lookup(231458), Strings.Lookup(169598), Strings.Lookup(228354), Strings.Lookup(204182),
            Strings.Lookup(194002), Strings.Lookup(228400), Strings.Lookup(205048), Strings.Lookup(131424)
        };

#if false // repeat: dscginfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.cs
        private HashSet<string> dscginfo_fields = new HashSet<string>
        {
            Strings.Lookup(231488), Strings.Lookup(194028), Strings.Lookup(231510), Strings.Lookup(231296),
            Strings.Lookup(231542), Strings.Lookup(231582), Strings.Lookup(231604), Strings.Lookup(200392),
            Strings.Lookup(231628), Strings.Lookup(231646), Strings.Lookup(231678), Strings.Lookup(131424)
        };
#endif

        /// <summary>
        /// preopsummary_fields, preopdiscuss_fields and opfirstnote_fields open with the same seven
        /// names and all end with Lookup(379248). Each is a separate set, so a shared name has to
        /// be edited in all three.
        /// </summary>
        private HashSet<string> preopsummary_fields = new HashSet<string>
        {
            Strings.Lookup(227088), Strings.Lookup(193098), Strings.Lookup(191320), Strings.Lookup(378140),
            Strings.Lookup(378178), Strings.Lookup(378200), Strings.Lookup(378222), Strings.Lookup(378238),
            Strings.Lookup(200450), Strings.Lookup(378276), Strings.Lookup(378296), Strings.Lookup(378316),
            Strings.Lookup(378338), Strings.Lookup(378366), Strings.Lookup(378384), Strings.Lookup(378424),
            Strings.Lookup(378464), Strings.Lookup(378498), Strings.Lookup(378542), Strings.Lookup(378576),
            Strings.Lookup(378616), Strings.Lookup(378670), Strings.Lookup(378724), Strings.Lookup(378768),
            Strings.Lookup(378800), Strings.Lookup(378842), Strings.Lookup(378884), Strings.Lookup(378936),
            Strings.Lookup(378968), Strings.Lookup(379008), Strings.Lookup(379040), Strings.Lookup(379070),
            Strings.Lookup(379110), Strings.Lookup(379138), Strings.Lookup(379174), Strings.Lookup(379206),
            Strings.Lookup(379222), Strings.Lookup(379248)
        };

        private HashSet<string> preopdiscuss_fields = new HashSet<string>
        {
            Strings.Lookup(227088), Strings.Lookup(193098), Strings.Lookup(191320), Strings.Lookup(378140),
            Strings.Lookup(378178), Strings.Lookup(378200), Strings.Lookup(378222), Strings.Lookup(200450),
            Strings.Lookup(378276), Strings.Lookup(378296), Strings.Lookup(378316), Strings.Lookup(379274),
            Strings.Lookup(379308), Strings.Lookup(379350), Strings.Lookup(379384), Strings.Lookup(378366),
            Strings.Lookup(379406), Strings.Lookup(379430), Strings.Lookup(378384), Strings.Lookup(378424),
            Strings.Lookup(378800), Strings.Lookup(378842), Strings.Lookup(378884), Strings.Lookup(378936),
            Strings.Lookup(378968), Strings.Lookup(379008), Strings.Lookup(379040), Strings.Lookup(379070),
            Strings.Lookup(378724), Strings.Lookup(379464), Strings.Lookup(379496), Strings.Lookup(379524),
            Strings.Lookup(379110), Strings.Lookup(379564), Strings.Lookup(379138), Strings.Lookup(379174),
            Strings.Lookup(379206), Strings.Lookup(379222), Strings.Lookup(379248)
        };

        private HashSet<string> opfirstnote_fields = new HashSet<string>
        {
            Strings.Lookup(227088), Strings.Lookup(193098), Strings.Lookup(191320), Strings.Lookup(378140),
            Strings.Lookup(378178), Strings.Lookup(378200), Strings.Lookup(378222), Strings.Lookup(378238),
            Strings.Lookup(200450), Strings.Lookup(378276), Strings.Lookup(378296), Strings.Lookup(378316),
            Strings.Lookup(379602), Strings.Lookup(379648), Strings.Lookup(379680), Strings.Lookup(379712),
            Strings.Lookup(378936), Strings.Lookup(379754), Strings.Lookup(379788), Strings.Lookup(379828),
            Strings.Lookup(379866), Strings.Lookup(378464), Strings.Lookup(379008), Strings.Lookup(379138),
            Strings.Lookup(379174), Strings.Lookup(379206), Strings.Lookup(379904), Strings.Lookup(379248)
        };

        /// <summary>
        /// Unlike its neighbours, this set holds neither Lookup(131424) nor Lookup(379248).
        /// </summary>
        private HashSet<string> notessupdoctor_fields = new HashSet<string>
        {
            Strings.Lookup(379930), Strings.Lookup(228182), Strings.Lookup(379956), Strings.Lookup(379998),
            Strings.Lookup(380036), Strings.Lookup(380060), Strings.Lookup(380098), Strings.Lookup(380134),
            Strings.Lookup(380148), Strings.Lookup(380172), Strings.Lookup(380208), Strings.Lookup(380240),
            Strings.Lookup(380268), Strings.Lookup(380316), Strings.Lookup(380346), Strings.Lookup(380396)
        };

        private HashSet<string> cont_fields = new HashSet<string>
        {
            Strings.Lookup(380418), Strings.Lookup(380444), Strings.Lookup(380474), Strings.Lookup(380504),
            Strings.Lookup(380532), Strings.Lookup(380570), Strings.Lookup(380598), Strings.Lookup(380636),
            Strings.Lookup(380682), Strings.Lookup(380716), Strings.Lookup(380756), Strings.Lookup(380784),
            Strings.Lookup(380818), Strings.Lookup(380846), Strings.Lookup(378768), Strings.Lookup(380878),
            Strings.Lookup(380918), Strings.Lookup(380936), Strings.Lookup(380172), Strings.Lookup(380968),
            Strings.Lookup(381024), Strings.Lookup(381072), Strings.Lookup(381132), Strings.Lookup(381168),
            Strings.Lookup(381214), Strings.Lookup(381270), Strings.Lookup(381318), Strings.Lookup(381358),
            Strings.Lookup(381408), Strings.Lookup(381444), Strings.Lookup(381472), Strings.Lookup(379248)
        };

        private HashSet<string> admrecord_fields = new HashSet<string>
        {
            Strings.Lookup(381518), Strings.Lookup(212888), Strings.Lookup(191304), Strings.Lookup(210614),
            Strings.Lookup(381542), Strings.Lookup(381576), Strings.Lookup(243258), Strings.Lookup(381608),
            Strings.Lookup(381638), Strings.Lookup(381664), Strings.Lookup(381688), Strings.Lookup(381708),
            Strings.Lookup(381746), Strings.Lookup(381784), Strings.Lookup(381812), Strings.Lookup(381838),
            Strings.Lookup(381872), Strings.Lookup(381906), Strings.Lookup(380316), Strings.Lookup(380240),
            Strings.Lookup(381946), Strings.Lookup(381984), Strings.Lookup(382014), Strings.Lookup(382054),
            Strings.Lookup(379248)
        };

#if false // repeat: ZyServiceIds is built from UploadCostDetailToFenlaZoMgrFgmVM.cs
        /// <summary>
        /// These are lists, not sets: Contains scans the list item by item, and a repeated id would
        /// be kept twice. Lookup(210122) and Lookup(210154) appear in all three service id lists.
        /// Lookup(312728) appears in both this list and MzServiceIds.
        /// </summary>
        private List<string> ZyServiceIds = new List<string>()
        {
            Strings.Lookup(312728), Strings.Lookup(225276), Strings.Lookup(207098), Strings.Lookup(210094),
            Strings.Lookup(313484), Strings.Lookup(192180), Strings.Lookup(314272), Strings.Lookup(210122),
            Strings.Lookup(210154)
        };
#endif

#if false // repeat: MzServiceIds is built from UploadCostDetailToFenlaZoMgrFgmVM.cs
        private List<string> MzServiceIds = new List<string>()
        {
            Strings.Lookup(312728), Strings.Lookup(209304), Strings.Lookup(313162), Strings.Lookup(210122),
            Strings.Lookup(210154), Strings.Lookup(314406)
        };
#endif

        private List<string> YjServiceIds = new List<string>()
        {
            Strings.Lookup(210122), Strings.Lookup(210154), Strings.Lookup(225430), Strings.Lookup(225462),
            Strings.Lookup(225494)
        };

        /// <summary>
        /// Many-to-one: most keys share the value Lookup(125178), and others share Lookup(804),
        /// Lookup(125668) or Lookup(163806), so the table cannot be turned around into a dictionary
        /// keyed by its values. Each value must also be a key of gei_yao_dict; a new pair whose
        /// value is missing there breaks that link. A repeated key throws ArgumentException from
        /// the initializer.
        /// </summary>
        private readonly Dictionary<string, string> gei_yao = new Dictionary<string, string>
        {
            { Strings.Lookup(129100), Strings.Lookup(163884) }, { Strings.Lookup(128272), Strings.Lookup(125178) },
            { Strings.Lookup(128304), Strings.Lookup(125178) }, { Strings.Lookup(129064), Strings.Lookup(125178) },
            { Strings.Lookup(127706), Strings.Lookup(163884) }, { Strings.Lookup(127760), Strings.Lookup(804) },
            { Strings.Lookup(127808), Strings.Lookup(125596) }, { Strings.Lookup(127856), Strings.Lookup(125652) },
            { Strings.Lookup(127924), Strings.Lookup(133728) }, { Strings.Lookup(127992), Strings.Lookup(133774) },
            { Strings.Lookup(128052), Strings.Lookup(133822) }, { Strings.Lookup(128102), Strings.Lookup(125682) },
            { Strings.Lookup(128148), Strings.Lookup(163998) }, { Strings.Lookup(127738), Strings.Lookup(164052) },
            { Strings.Lookup(126848), Strings.Lookup(163666) }, { Strings.Lookup(127198), Strings.Lookup(163702) },
            { Strings.Lookup(126864), Strings.Lookup(163736) }, { Strings.Lookup(127012), Strings.Lookup(163806) },
            { Strings.Lookup(127386), Strings.Lookup(163836) }, { Strings.Lookup(127522), Strings.Lookup(163866) },
            { Strings.Lookup(128708), Strings.Lookup(163916) }, { Strings.Lookup(128748), Strings.Lookup(163946) },
            { Strings.Lookup(128782), Strings.Lookup(163978) }, { Strings.Lookup(128816), Strings.Lookup(125696) },
            { Strings.Lookup(128852), Strings.Lookup(164022) }, { Strings.Lookup(128124), Strings.Lookup(125178) },
            { Strings.Lookup(128920), Strings.Lookup(804) }, { Strings.Lookup(128956), Strings.Lookup(804) },
            { Strings.Lookup(128884), Strings.Lookup(125682) }, { Strings.Lookup(129028), Strings.Lookup(163884) },
            { Strings.Lookup(128994), Strings.Lookup(125178) }, { Strings.Lookup(128328), Strings.Lookup(125178) },
            { Strings.Lookup(128468), Strings.Lookup(163806) }, { Strings.Lookup(128496), Strings.Lookup(163806) },
            { Strings.Lookup(128656), Strings.Lookup(125178) }, { Strings.Lookup(128834), Strings.Lookup(125178) },
            { Strings.Lookup(142120), Strings.Lookup(163736) }, { Strings.Lookup(141740), Strings.Lookup(804) },
            { Strings.Lookup(141830), Strings.Lookup(163946) }, { Strings.Lookup(128550), Strings.Lookup(125178) },
            { Strings.Lookup(128576), Strings.Lookup(125178) }, { Strings.Lookup(128630), Strings.Lookup(163978) },
            { Strings.Lookup(128688), Strings.Lookup(125668) }, { Strings.Lookup(128764), Strings.Lookup(125668) },
            { Strings.Lookup(128868), Strings.Lookup(125668) }, { Strings.Lookup(139474), Strings.Lookup(163978) },
            { Strings.Lookup(130022), Strings.Lookup(125668) }, { Strings.Lookup(129010), Strings.Lookup(125178) },
            { Strings.Lookup(141492), Strings.Lookup(125178) }, { Strings.Lookup(139594), Strings.Lookup(125178) },
            { Strings.Lookup(142088), Strings.Lookup(125178) }, { Strings.Lookup(130054), Strings.Lookup(125178) },
            { Strings.Lookup(129082), Strings.Lookup(125178) }, { Strings.Lookup(128938), Strings.Lookup(125178) },
            { Strings.Lookup(129046), Strings.Lookup(125178) }, { Strings.Lookup(141340), Strings.Lookup(125178) },
            { Strings.Lookup(141444), Strings.Lookup(163884) }, { Strings.Lookup(141662), Strings.Lookup(125178) },
            { Strings.Lookup(141782), Strings.Lookup(804) }, { Strings.Lookup(141698), Strings.Lookup(125178) },
            { Strings.Lookup(141946), Strings.Lookup(133774) }, { Strings.Lookup(128524), Strings.Lookup(163806) },
            { Strings.Lookup(128602), Strings.Lookup(163806) }, { Strings.Lookup(128728), Strings.Lookup(163806) },
            { Strings.Lookup(128798), Strings.Lookup(804) }, { Strings.Lookup(128900), Strings.Lookup(163884) },
            { Strings.Lookup(129118), Strings.Lookup(125178) }, { Strings.Lookup(128974), Strings.Lookup(125178) },
            { Strings.Lookup(143712), Strings.Lookup(125178) }, { Strings.Lookup(171850), Strings.Lookup(125668) },
            { Strings.Lookup(142006), Strings.Lookup(804) }, { Strings.Lookup(141584), Strings.Lookup(804) },
            { Strings.Lookup(141626), Strings.Lookup(125178) }, { Strings.Lookup(141882), Strings.Lookup(125178) },
            { Strings.Lookup(142052), Strings.Lookup(125178) }, { Strings.Lookup(139418), Strings.Lookup(125178) },
            { Strings.Lookup(139508), Strings.Lookup(125178) }, { Strings.Lookup(139534), Strings.Lookup(125178) },
            { Strings.Lookup(139660), Strings.Lookup(125668) }, { Strings.Lookup(139748), Strings.Lookup(804) },
            { Strings.Lookup(139778), Strings.Lookup(804) }, { Strings.Lookup(139820), Strings.Lookup(125178) },
            { Strings.Lookup(139850), Strings.Lookup(125178) }, { Strings.Lookup(139712), Strings.Lookup(125178) },
            { Strings.Lookup(126258), Strings.Lookup(125178) }, { Strings.Lookup(139890), Strings.Lookup(125178) },
            { Strings.Lookup(140254), Strings.Lookup(125178) }, { Strings.Lookup(128410), Strings.Lookup(125178) },
            { Strings.Lookup(126332), Strings.Lookup(125178) }, { Strings.Lookup(140066), Strings.Lookup(125178) },
            { Strings.Lookup(140122), Strings.Lookup(125178) }, { Strings.Lookup(128386), Strings.Lookup(125178) },
            { Strings.Lookup(128080), Strings.Lookup(125178) }, { Strings.Lookup(140184), Strings.Lookup(125668) },
            { Strings.Lookup(365742), Strings.Lookup(125668) }, { Strings.Lookup(130800), Strings.Lookup(125178) },
            { Strings.Lookup(139932), Strings.Lookup(125178) }, { Strings.Lookup(140300), Strings.Lookup(125178) },
            { Strings.Lookup(140352), Strings.Lookup(125178) }, { Strings.Lookup(128356), Strings.Lookup(125178) },
            { Strings.Lookup(130848), Strings.Lookup(163916) }, { Strings.Lookup(132734), Strings.Lookup(125668) },
            { Strings.Lookup(132776), Strings.Lookup(125668) }, { Strings.Lookup(132942), Strings.Lookup(125668) },
        };

        /// <summary>
        /// Every value that gei_yao produces is a key here, so a gei_yao result is always found in
        /// this table. Lookup(163770) is the one key here that gei_yao never produces. Keys must
        /// stay distinct, because the initializer calls Add and a repeated key throws
        /// ArgumentException while the view model is being constructed.
        /// </summary>
        private readonly Dictionary<string, string> gei_yao_dict = new Dictionary<string, string>
        {
            { Strings.Lookup(804), Strings.Lookup(163658) }, { Strings.Lookup(163666), Strings.Lookup(163676) },
            { Strings.Lookup(125596), Strings.Lookup(163690) }, { Strings.Lookup(163702), Strings.Lookup(163712) },
            { Strings.Lookup(125652), Strings.Lookup(163724) }, { Strings.Lookup(163736), Strings.Lookup(163746) },
            { Strings.Lookup(125668), Strings.Lookup(163758) }, { Strings.Lookup(163770), Strings.Lookup(163780) },
            { Strings.Lookup(133728), Strings.Lookup(163794) }, { Strings.Lookup(163806), Strings.Lookup(163816) },
            { Strings.Lookup(133774), Strings.Lookup(163824) }, { Strings.Lookup(163836), Strings.Lookup(163846) },
            { Strings.Lookup(133822), Strings.Lookup(163854) }, { Strings.Lookup(163866), Strings.Lookup(163876) },
            { Strings.Lookup(163884), Strings.Lookup(163894) }, { Strings.Lookup(163916), Strings.Lookup(163926) },
            { Strings.Lookup(125682), Strings.Lookup(163934) }, { Strings.Lookup(163946), Strings.Lookup(163956) },
            { Strings.Lookup(125696), Strings.Lookup(163966) }, { Strings.Lookup(163978), Strings.Lookup(163988) },
            { Strings.Lookup(163998), Strings.Lookup(164008) }, { Strings.Lookup(164022), Strings.Lookup(382088) },
            { Strings.Lookup(164052), Strings.Lookup(164062) }, { Strings.Lookup(125178), Strings.Lookup(164078) },
        };

        /// <summary>
        /// Also many-to-one: Lookup(134276), Lookup(8858), Lookup(134888), Lookup(135426) and
        /// Lookup(8884) all give Lookup(134292), so a result does not identify the key it came
        /// from. A repeated key throws ArgumentException while the view model is being constructed.
        /// </summary>
        private readonly Dictionary<string, string> jx_map = new Dictionary<string, string>
        {
            { Strings.Lookup(834), Strings.Lookup(134228) }, { Strings.Lookup(134236), Strings.Lookup(134252) },
            { Strings.Lookup(868), Strings.Lookup(134266) }, { Strings.Lookup(134276), Strings.Lookup(134292) },
            { Strings.Lookup(1460), Strings.Lookup(134302) }, { Strings.Lookup(134316), Strings.Lookup(134332) },
            { Strings.Lookup(134346), Strings.Lookup(134362) }, { Strings.Lookup(134376), Strings.Lookup(134392) },
            { Strings.Lookup(2170), Strings.Lookup(134404) }, { Strings.Lookup(2224), Strings.Lookup(134412) },
            { Strings.Lookup(8858), Strings.Lookup(134292) }, { Strings.Lookup(2250), Strings.Lookup(134426) },
            { Strings.Lookup(13168), Strings.Lookup(134438) }, { Strings.Lookup(134446), Strings.Lookup(134462) },
            { Strings.Lookup(134472), Strings.Lookup(134488) }, { Strings.Lookup(3070), Strings.Lookup(134502) },
            { Strings.Lookup(134512), Strings.Lookup(134528) }, { Strings.Lookup(134538), Strings.Lookup(134554) },
            { Strings.Lookup(134564), Strings.Lookup(134580) }, { Strings.Lookup(134590), Strings.Lookup(134606) },
            { Strings.Lookup(134614), Strings.Lookup(134630) }, { Strings.Lookup(4758), Strings.Lookup(134640) },
            { Strings.Lookup(134648), Strings.Lookup(134664) }, { Strings.Lookup(134674), Strings.Lookup(134690) },
            { Strings.Lookup(17558), Strings.Lookup(134698) }, { Strings.Lookup(134706), Strings.Lookup(134722) },
            { Strings.Lookup(22264), Strings.Lookup(134730) }, { Strings.Lookup(134738), Strings.Lookup(134754) },
            { Strings.Lookup(25056), Strings.Lookup(134762) }, { Strings.Lookup(134770), Strings.Lookup(134404) },
            { Strings.Lookup(134786), Strings.Lookup(134802) }, { Strings.Lookup(7332), Strings.Lookup(134814) },
            { Strings.Lookup(134822), Strings.Lookup(134838) }, { Strings.Lookup(7348), Strings.Lookup(134850) },
            { Strings.Lookup(134860), Strings.Lookup(134876) }, { Strings.Lookup(134888), Strings.Lookup(134292) },
            { Strings.Lookup(134904), Strings.Lookup(134920) }, { Strings.Lookup(134930), Strings.Lookup(134946) },
            { Strings.Lookup(134956), Strings.Lookup(134972) }, { Strings.Lookup(134982), Strings.Lookup(134998) },
            { Strings.Lookup(135006), Strings.Lookup(135022) }, { Strings.Lookup(129862), Strings.Lookup(135034) },
            { Strings.Lookup(135048), Strings.Lookup(135064) }, { Strings.Lookup(8910), Strings.Lookup(135080) },
            { Strings.Lookup(135094), Strings.Lookup(135110) }, { Strings.Lookup(8936), Strings.Lookup(134332) },
            { Strings.Lookup(135126), Strings.Lookup(135142) }, { Strings.Lookup(8962), Strings.Lookup(134252) },
            { Strings.Lookup(135154), Strings.Lookup(135170) }, { Strings.Lookup(135188), Strings.Lookup(135204) },
            { Strings.Lookup(135216), Strings.Lookup(135232) }, { Strings.Lookup(13230), Strings.Lookup(135250) },
            { Strings.Lookup(135262), Strings.Lookup(135278) }, { Strings.Lookup(135292), Strings.Lookup(135308) },
            { Strings.Lookup(135320), Strings.Lookup(135336) }, { Strings.Lookup(13580), Strings.Lookup(135354) },
            { Strings.Lookup(135366), Strings.Lookup(135382) }, { Strings.Lookup(135400), Strings.Lookup(135416) },
            { Strings.Lookup(135426), Strings.Lookup(134292) }, { Strings.Lookup(135442), Strings.Lookup(135458) },
            { Strings.Lookup(2196), Strings.Lookup(135466) }, { Strings.Lookup(135476), Strings.Lookup(135492) },
            { Strings.Lookup(3044), Strings.Lookup(135502) }, { Strings.Lookup(135510), Strings.Lookup(135526) },
            { Strings.Lookup(3792), Strings.Lookup(134554) }, { Strings.Lookup(135534), Strings.Lookup(135550) },
            { Strings.Lookup(4110), Strings.Lookup(134606) }, { Strings.Lookup(135558), Strings.Lookup(135574) },
            { Strings.Lookup(4732), Strings.Lookup(134640) }, { Strings.Lookup(135584), Strings.Lookup(135600) },
            { Strings.Lookup(5362), Strings.Lookup(134690) }, { Strings.Lookup(135612), Strings.Lookup(135628) },
            { Strings.Lookup(6252), Strings.Lookup(134722) }, { Strings.Lookup(135636), Strings.Lookup(135652) },
            { Strings.Lookup(6858), Strings.Lookup(134754) }, { Strings.Lookup(135662), Strings.Lookup(135678) },
            { Strings.Lookup(7306), Strings.Lookup(135692) }, { Strings.Lookup(135704), Strings.Lookup(135720) },
            { Strings.Lookup(8884), Strings.Lookup(134292) }, { Strings.Lookup(135730), Strings.Lookup(135746) },
            { Strings.Lookup(13200), Strings.Lookup(134438) }, { Strings.Lookup(135756), Strings.Lookup(135772) },
            { Strings.Lookup(13554), Strings.Lookup(135786) }, { Strings.Lookup(135794), Strings.Lookup(135810) },
            { Strings.Lookup(135828), Strings.Lookup(134488) }, { Strings.Lookup(135844), Strings.Lookup(135860) },
            { Strings.Lookup(135878), Strings.Lookup(135894) }, { Strings.Lookup(135912), Strings.Lookup(135928) },
            { Strings.Lookup(135944), Strings.Lookup(135960) }, { Strings.Lookup(135970), Strings.Lookup(135986) },
            { Strings.Lookup(136002), Strings.Lookup(134580) }, { Strings.Lookup(136018), Strings.Lookup(136034) },
            { Strings.Lookup(136046), Strings.Lookup(136062) }, { Strings.Lookup(136072), Strings.Lookup(134580) },
            { Strings.Lookup(136088), Strings.Lookup(136104) }, { Strings.Lookup(136112), Strings.Lookup(136128) },
            { Strings.Lookup(136142), Strings.Lookup(136158) }, { Strings.Lookup(136166), Strings.Lookup(136182) },
            { Strings.Lookup(136196), Strings.Lookup(136212) }, { Strings.Lookup(136222), Strings.Lookup(136062) },
            { Strings.Lookup(136238), Strings.Lookup(134630) }, { Strings.Lookup(136254), Strings.Lookup(136104) },
            { Strings.Lookup(136270), Strings.Lookup(136286) }, { Strings.Lookup(136296), Strings.Lookup(136158) },
            { Strings.Lookup(136312), Strings.Lookup(136328) }, { Strings.Lookup(136338), Strings.Lookup(136212) },
            { Strings.Lookup(17584), Strings.Lookup(136354) }, { Strings.Lookup(136366), Strings.Lookup(134630) },
            { Strings.Lookup(18098), Strings.Lookup(136382) }, { Strings.Lookup(136394), Strings.Lookup(136410) },
            { Strings.Lookup(22290), Strings.Lookup(134730) }, { Strings.Lookup(136426), Strings.Lookup(136442) },
            { Strings.Lookup(25084), Strings.Lookup(134762) }, { Strings.Lookup(136456), Strings.Lookup(382112) },
            { Strings.Lookup(136472), Strings.Lookup(134802) }, { Strings.Lookup(136488), Strings.Lookup(136286) },
            { Strings.Lookup(136504), Strings.Lookup(134838) }, { Strings.Lookup(136520), Strings.Lookup(136328) },
            { Strings.Lookup(136536), Strings.Lookup(134876) }, { Strings.Lookup(130688), Strings.Lookup(134698) },
            { Strings.Lookup(136552), Strings.Lookup(134920) }, { Strings.Lookup(17610), Strings.Lookup(136568) },
            { Strings.Lookup(136578), Strings.Lookup(134972) }, { Strings.Lookup(17626), Strings.Lookup(136594) },
            { Strings.Lookup(136606), Strings.Lookup(135022) }, { Strings.Lookup(17652), Strings.Lookup(136622) },
            { Strings.Lookup(136630), Strings.Lookup(136646) }, { Strings.Lookup(17678), Strings.Lookup(136654) },
            { Strings.Lookup(136666), Strings.Lookup(136682) }, { Strings.Lookup(136692), Strings.Lookup(136708) },
            { Strings.Lookup(136720), Strings.Lookup(136736) }, { Strings.Lookup(18124), Strings.Lookup(136748) },
            { Strings.Lookup(136760), Strings.Lookup(136776) }, { Strings.Lookup(18150), Strings.Lookup(136786) },
            { Strings.Lookup(136798), Strings.Lookup(136814) }, { Strings.Lookup(18176), Strings.Lookup(136824) },
            { Strings.Lookup(136836), Strings.Lookup(136852) }, { Strings.Lookup(136862), Strings.Lookup(136878) },
            { Strings.Lookup(136894), Strings.Lookup(136910) }, { Strings.Lookup(136920), Strings.Lookup(136936) },
            { Strings.Lookup(136950), Strings.Lookup(136966) }, { Strings.Lookup(136976), Strings.Lookup(136992) },
            { Strings.Lookup(137000), Strings.Lookup(137016) }, { Strings.Lookup(22316), Strings.Lookup(134730) },
            { Strings.Lookup(137030), Strings.Lookup(137046) }, { Strings.Lookup(22346), Strings.Lookup(137060) },
            { Strings.Lookup(137070), Strings.Lookup(137086) }, { Strings.Lookup(137096), Strings.Lookup(137112) },
            { Strings.Lookup(137122), Strings.Lookup(137138) }, { Strings.Lookup(25112), Strings.Lookup(137148) },
            { Strings.Lookup(137158), Strings.Lookup(137174) }, { Strings.Lookup(25138), Strings.Lookup(137184) },
            { Strings.Lookup(137194), Strings.Lookup(137210) }, { Strings.Lookup(137220), Strings.Lookup(137236) },
            { Strings.Lookup(137246), Strings.Lookup(137262) }, { Strings.Lookup(137272), Strings.Lookup(137288) },
            { Strings.Lookup(137298), Strings.Lookup(137314) }, { Strings.Lookup(137322), Strings.Lookup(137338) },
            { Strings.Lookup(137348), Strings.Lookup(137364) }, { Strings.Lookup(137378), Strings.Lookup(137394) },
            { Strings.Lookup(137404), Strings.Lookup(137420) }, { Strings.Lookup(137432), Strings.Lookup(137448) },
            { Strings.Lookup(137458), Strings.Lookup(137474) }, { Strings.Lookup(137484), Strings.Lookup(137500) },
            { Strings.Lookup(137510), Strings.Lookup(137526) }, { Strings.Lookup(137540), Strings.Lookup(137556) },
            { Strings.Lookup(137566), Strings.Lookup(137582) }, { Strings.Lookup(137590), Strings.Lookup(137606) },
            { Strings.Lookup(137616), Strings.Lookup(137632) }, { Strings.Lookup(137642), Strings.Lookup(137658) },
            { Strings.Lookup(137668), Strings.Lookup(137684) }, { Strings.Lookup(137698), Strings.Lookup(137714) },
            { Strings.Lookup(137724), Strings.Lookup(137740) }, { Strings.Lookup(137750), Strings.Lookup(137766) },
            { Strings.Lookup(894), Strings.Lookup(134266) }, { Strings.Lookup(137780), Strings.Lookup(137796) },
            { Strings.Lookup(920), Strings.Lookup(137806) }, { Strings.Lookup(137818), Strings.Lookup(137834) },
            { Strings.Lookup(137844), Strings.Lookup(137860) }, { Strings.Lookup(137878), Strings.Lookup(137894) },
            { Strings.Lookup(137904), Strings.Lookup(137920) }, { Strings.Lookup(137946), Strings.Lookup(134920) },
            { Strings.Lookup(946), Strings.Lookup(137962) }, { Strings.Lookup(137978), Strings.Lookup(137994) },
            { Strings.Lookup(138008), Strings.Lookup(138024) }, { Strings.Lookup(138036), Strings.Lookup(134972) },
            { Strings.Lookup(138052), Strings.Lookup(138068) }, { Strings.Lookup(138084), Strings.Lookup(138100) },
            { Strings.Lookup(138114), Strings.Lookup(138130) }, { Strings.Lookup(138142), Strings.Lookup(138158) },
            { Strings.Lookup(138168), Strings.Lookup(138184) }, { Strings.Lookup(138202), Strings.Lookup(138218) },
            { Strings.Lookup(138228), Strings.Lookup(138244) }, { Strings.Lookup(138264), Strings.Lookup(138280) },
            { Strings.Lookup(138288), Strings.Lookup(138304) }, { Strings.Lookup(138318), Strings.Lookup(138334) },
            { Strings.Lookup(138342), Strings.Lookup(138358) }, { Strings.Lookup(138374), Strings.Lookup(138390) },
            { Strings.Lookup(1486), Strings.Lookup(138398) }, { Strings.Lookup(138418), Strings.Lookup(138434) },
            { Strings.Lookup(1512), Strings.Lookup(138442) }, { Strings.Lookup(138456), Strings.Lookup(138472) },
            { Strings.Lookup(1538), Strings.Lookup(138480) }, { Strings.Lookup(138492), Strings.Lookup(138508) },
            { Strings.Lookup(1564), Strings.Lookup(138518) }, { Strings.Lookup(138530), Strings.Lookup(138546) },
            { Strings.Lookup(1590), Strings.Lookup(138556) }, { Strings.Lookup(138570), Strings.Lookup(138586) },
            { Strings.Lookup(1616), Strings.Lookup(138594) }, { Strings.Lookup(138606), Strings.Lookup(138622) },
            { Strings.Lookup(1642), Strings.Lookup(138632) }, { Strings.Lookup(138642), Strings.Lookup(138658) },
            { Strings.Lookup(1668), Strings.Lookup(138668) }, { Strings.Lookup(138676), Strings.Lookup(138692) },
            { Strings.Lookup(1694), Strings.Lookup(138704) }, { Strings.Lookup(138712), Strings.Lookup(138728) },
            { Strings.Lookup(1720), Strings.Lookup(138736) }, { Strings.Lookup(138746), Strings.Lookup(138762) },
            { Strings.Lookup(1746), Strings.Lookup(138770) }, { Strings.Lookup(138782), Strings.Lookup(138798) },
            { Strings.Lookup(138806), Strings.Lookup(138822) }, { Strings.Lookup(138836), Strings.Lookup(138852) },
            { Strings.Lookup(138860), Strings.Lookup(138876) }, { Strings.Lookup(138884), Strings.Lookup(138900) },
            { Strings.Lookup(138916), Strings.Lookup(138932) }, { Strings.Lookup(138940), Strings.Lookup(138956) },
            { Strings.Lookup(138966), Strings.Lookup(138982) }, { Strings.Lookup(138992), Strings.Lookup(139008) },
            { Strings.Lookup(139018), Strings.Lookup(139034) }, { Strings.Lookup(139046), Strings.Lookup(139062) },
            { Strings.Lookup(139070), Strings.Lookup(139086) }, { Strings.Lookup(139096), Strings.Lookup(139112) },
            { Strings.Lookup(139124), Strings.Lookup(139140) }, { Strings.Lookup(139158), Strings.Lookup(139174) },
            { Strings.Lookup(139182), Strings.Lookup(134946) }, { Strings.Lookup(139198), Strings.Lookup(135022) },
            { Strings.Lookup(139214), Strings.Lookup(134998) }, { Strings.Lookup(139230), Strings.Lookup(139246) },
            { Strings.Lookup(139256), Strings.Lookup(135034) }, { Strings.Lookup(139272), Strings.Lookup(139288) },
            { Strings.Lookup(139298), Strings.Lookup(135080) }
        };

        /// <summary>
        /// Single-step substitution, where a value can itself be a key and one lookup does not
        /// follow it further. Lookup(127706) gives Lookup(126864), which as a key gives
        /// Lookup(128468), which gives Lookup(141698); Lookup(141698) is not a key here, so the
        /// walk stops. The longest walk starts at Lookup(128956) and takes five steps to
        /// Lookup(141662). No chain here leads back to a key already on its path, so repeated
        /// lookup until a miss always ends. An added pair whose value leads back to its own key
        /// would create such a loop.
        /// </summary>
        private readonly Dictionary<string, string> frqu_map = new Dictionary<string, string>
        {
            { Strings.Lookup(127706), Strings.Lookup(126864) }, { Strings.Lookup(127760), Strings.Lookup(127198) },
            { Strings.Lookup(127808), Strings.Lookup(126848) }, { Strings.Lookup(127856), Strings.Lookup(127012) },
            { Strings.Lookup(128496), Strings.Lookup(127386) }, { Strings.Lookup(128524), Strings.Lookup(127386) },
            { Strings.Lookup(128550), Strings.Lookup(127522) }, { Strings.Lookup(127924), Strings.Lookup(128496) },
            { Strings.Lookup(128052), Strings.Lookup(128328) }, { Strings.Lookup(128102), Strings.Lookup(128356) },
            { Strings.Lookup(128148), Strings.Lookup(128524) }, { Strings.Lookup(127738), Strings.Lookup(128386) },
            { Strings.Lookup(127198), Strings.Lookup(128436) }, { Strings.Lookup(126864), Strings.Lookup(128468) },
            { Strings.Lookup(128602), Strings.Lookup(128524) }, { Strings.Lookup(127012), Strings.Lookup(128630) },
            { Strings.Lookup(127386), Strings.Lookup(128728) }, { Strings.Lookup(127522), Strings.Lookup(128656) },
            { Strings.Lookup(128816), Strings.Lookup(128852) }, { Strings.Lookup(128852), Strings.Lookup(129064) },
            { Strings.Lookup(129046), Strings.Lookup(128920) }, { Strings.Lookup(128436), Strings.Lookup(128884) },
            { Strings.Lookup(128920), Strings.Lookup(128764) }, { Strings.Lookup(128956), Strings.Lookup(128602) },
            { Strings.Lookup(128994), Strings.Lookup(141698) }, { Strings.Lookup(128938), Strings.Lookup(128764) },
            { Strings.Lookup(128304), Strings.Lookup(130022) }, { Strings.Lookup(128656), Strings.Lookup(130022) },
            { Strings.Lookup(128328), Strings.Lookup(141662) }, { Strings.Lookup(128728), Strings.Lookup(141662) },
            { Strings.Lookup(128764), Strings.Lookup(141662) }, { Strings.Lookup(128356), Strings.Lookup(171850) },
            { Strings.Lookup(128386), Strings.Lookup(171850) }, { Strings.Lookup(128798), Strings.Lookup(128974) },
            { Strings.Lookup(128884), Strings.Lookup(141584) }, { Strings.Lookup(127992), Strings.Lookup(141698) },
            { Strings.Lookup(128708), Strings.Lookup(141698) }, { Strings.Lookup(128748), Strings.Lookup(141698) },
            { Strings.Lookup(128782), Strings.Lookup(141698) }, { Strings.Lookup(129028), Strings.Lookup(141698) },
            { Strings.Lookup(129064), Strings.Lookup(141698) }, { Strings.Lookup(129100), Strings.Lookup(141698) },
            { Strings.Lookup(128272), Strings.Lookup(141698) }, { Strings.Lookup(128410), Strings.Lookup(141698) },
            { Strings.Lookup(128468), Strings.Lookup(141698) }, { Strings.Lookup(128576), Strings.Lookup(141698) },
            { Strings.Lookup(128630), Strings.Lookup(141698) }, { Strings.Lookup(128688), Strings.Lookup(141698) },
            { Strings.Lookup(128834), Strings.Lookup(141698) }, { Strings.Lookup(128868), Strings.Lookup(141698) },
            { Strings.Lookup(128900), Strings.Lookup(141698) }, { Strings.Lookup(128974), Strings.Lookup(141698) },
            { Strings.Lookup(129010), Strings.Lookup(141698) }, { Strings.Lookup(126258), Strings.Lookup(141698) }
        };

        /// <summary>
        /// Its keys are drawn from the same codes that gei_yao and frqu_map use as keys. The one
        /// exception is Lookup(128436), which appears only here and in frqu_map. Keys must be
        /// distinct, or the initializer throws during construction.
        /// </summary>
        private readonly Dictionary<string, string> drord_item_type_map = new Dictionary<string, string>
        {
            { Strings.Lookup(126848), Strings.Lookup(158756) }, { Strings.Lookup(129100), Strings.Lookup(158764) },
            { Strings.Lookup(127198), Strings.Lookup(158680) }, { Strings.Lookup(128272), Strings.Lookup(158772) },
            { Strings.Lookup(126864), Strings.Lookup(132700) }, { Strings.Lookup(128328), Strings.Lookup(126820) },
            { Strings.Lookup(128852), Strings.Lookup(158780) }, { Strings.Lookup(128356), Strings.Lookup(158788) },
            { Strings.Lookup(128884), Strings.Lookup(158796) }, { Strings.Lookup(128386), Strings.Lookup(158804) },
            { Strings.Lookup(128920), Strings.Lookup(158812) }, { Strings.Lookup(128410), Strings.Lookup(131488) },
            { Strings.Lookup(128956), Strings.Lookup(158820) }, { Strings.Lookup(128436), Strings.Lookup(158828) },
            { Strings.Lookup(128994), Strings.Lookup(158836) }, { Strings.Lookup(128468), Strings.Lookup(126774) },
            { Strings.Lookup(129028), Strings.Lookup(158844) }, { Strings.Lookup(128496), Strings.Lookup(158852) },
            { Strings.Lookup(129064), Strings.Lookup(158860) },
        };

        /// <summary>
        /// Sets the screen defaults: both valid service id lists, 100 rows per page, a search range
        /// from one month back to the end of today, and the six commands. Every field initializer
        /// above runs before this body, so a repeated key in any dictionary initializer throws
        /// before any line here runs.
        /// </summary>
        public UploadCostDetailToFenlaZoMgrFgmVM()
        {
            // Field initializers run before the constructor body in C#, so both lists are already
            // filled when they are assigned here.
            ValidMzServiceIds = MzServiceIds;
            ValidZyServiceIds = ZyServiceIds;
            PageSize = 100;
            // AddMonths keeps the day of the month where that day exists and otherwise clamps to
            // the month's last day. On 31 March this gives 00:00:00 on 28 February, or on 29
            // February in a leap year. .Date then drops the time of day, so the range starts at
            // local midnight.
            Begin = DateTime.Now.AddMonths(-1).Date;
            // Last whole second of today: on 15 May this is 15 May 23:59:59, so an inclusive upper
            // bound covers the whole day. A time stamp with a fraction past that second, such as
            // 23:59:59.5, lies after this value. Begin and End each read DateTime.Now on their
            // own, so both use local time.
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            SearchCommand = new ActionCommand(new Action<object>(OnSearchCommand), 500L, null);
            CommandPage = new ActionCommand(new Action<object>(OnCommandPage), 500L, null);
            // Upload passes 5000 where every other command passes 500, so a change meant for all
            // commands has to treat this value separately.
            UploadCommand = new ActionCommand(new Action<object>(OnUploadCommand), 5000L, null);
            CaseSettingsCommand = new ActionCommand(new Action<object>(OnCaseSettingsCommand), 500L, null);
            SellectAllCommand = new ActionCommand(new Action<object>(SelectAllPatients), 500L, null);
            CleanCommand = new ActionCommand(new Action<object>(DeselectAllPatients), 500L, null);
        }
    }
}
