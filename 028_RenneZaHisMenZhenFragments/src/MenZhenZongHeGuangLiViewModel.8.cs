using System;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Dto;
using RenneZa.Api.V2.Models;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Entity;
using RenneZa.Common.Fragments;
using RenneZa.Common.Support;
using RenneZa.His.BaoJian;
using RenneZa.His.Bli.Config;
using RenneZa.His.Bli.ViewModel;
using RenneZa.His.Cebianleft.ViewModel;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.MenZhen.Ro;
using RenneZa.His.Models.MenZhen.Vo;
using RenneZa.His.MenZhenService.MenZhen.YiMao;
using RenneZa.His.MzService.MenZhen.Hreo;
using RenneZa.His.MzService.Menzhen.Service;
using RenneZa.His.MzService.MenZhen.Voo;
using RenneZa.His.RegisterCore;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Yibao;
using RenneZa.JZCard.Config;
using RenneZa.Providers.Providers;
using RenneZa.Spd.Cangku.Models;
using RenneZa.Spd.Kucun.Models;
using RenneZa.Common.Card;
using RenneZa.Common.Webclient;
using RenneZa.His.Models.Enums;
using RenneZa.His.MzService.MenZhen.Vo;
using RenneZa.doc;
using RenneZa.Calling;
using RenneZa.His.MenZhen.Models.Vo;
using RenneZa.Protocol.JianYan;
using RenneZa.His.YiJi;
using RenneZa.His.Sick;
using RenneZa.His.MenZhen.Models;
using RenneZa.DocView;
using RenneZa.His.Models.ZhuYuan;
using RenneZa.Common.Track;
using RenneZa.His.MzService.Sick.Hreo;
using RenneZa.Admin;
using RenneZa.Controls.Excel;
using RenneZa.Protocol.Doctor.Command;
using RenneZa.Controls.Print;
using RenneZa.Emr.Model;
using RenneZa.Emr.Model.Void;
using RenneZa.Emr.View;
using RenneZa.His.Yaofang.Models;
using RenneZa.Sqlder.Model;
using RenneZa.His.Zhuyuan.Service.ZhuYuan;
using RenneZa.Sqlder;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊综合收费查询窗体碎片
    /// </summary>
    public partial  class MenZhenZongHeGuangLiViewModel : ListViewModel<Object>  
    {
    }
}
