// A stand-in for the TOP SDK's drug-trace (alibaba.alihealth) requests and responses: the fields the
// program sets and reads, under the platform's snake_case wire names (see TopClient.cs).
using System;
using System.Collections.Generic;
using Top.Api.Response;

namespace Top.Api.Request
{
    /// <summary>查询药品信息 (alibaba.alihealth.drugtrace.top.yljg.getdruglist).</summary>
    public class AlibabaAlihealthDrugtraceTopYljgGetdruglistRequest : BaseTopRequest<AlibabaAlihealthDrugtraceTopYljgGetdruglistResponse>
    {
        public string RefEntId { get; set; }
        public string PhysicName { get; set; }
        public string ApprovalLicenceNo { get; set; }
        public string PackageSpec { get; set; }
        public string PrepnSpec { get; set; }
        public long? PageSize { get; set; }
        public long? Page { get; set; }
    }

    /// <summary>查询企业信息 (alibaba.alihealth.drug.yljg.getentinfolist).</summary>
    public class AlibabaAlihealthDrugYljgGetentinfolistRequest : BaseTopRequest<AlibabaAlihealthDrugYljgGetentinfolistResponse>
    {
        public string RefEntId { get; set; }
        public TopEntInfoReqDtoDomain QueryParam_ { get; set; }

        public class TopEntInfoReqDtoDomain
        {
            public string EntName { get; set; }
        }
    }

    /// <summary>按引用编号查询企业 (alibaba.alihealth.drugtrace.top.yljg.query.getbyrefentid).</summary>
    public class AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidRequest : BaseTopRequest<AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidResponse>
    {
        public string RefEntId { get; set; }
        public string DestRefEntId { get; set; }
    }

    /// <summary>查询出入库单明细 (alibaba.alihealth.drugtrace.top.yljg.listupout.detail).</summary>
    public class AlibabaAlihealthDrugtraceTopYljgListupoutDetailRequest : BaseTopRequest<AlibabaAlihealthDrugtraceTopYljgListupoutDetailResponse>
    {
        public string RefEntId { get; set; }
        public string BillCode { get; set; }
        public string FromRefUserId { get; set; }
        public string ToRefUserId { get; set; }
    }

    /// <summary>上传出入库单 (alibaba.alihealth.drugtrace.top.yljg.uploadinoutbill).</summary>
    public class AlibabaAlihealthDrugtraceTopYljgUploadinoutbillRequest : BaseTopRequest<AlibabaAlihealthDrugtraceTopYljgUploadinoutbillResponse>
    {
        public string BillCode { get; set; }
        public DateTime? BillTime { get; set; }
        public long? BillType { get; set; }
        public long? PhysicType { get; set; }
        public string RefUserId { get; set; }
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public string DisRefEntId { get; set; }
        public string DisEntId { get; set; }
        public string OperIcCode { get; set; }
        public string OperIcName { get; set; }
        public string TraceCodes { get; set; }
        public string FromAddress { get; set; }
        public string ToAddress { get; set; }
        public string FromBillCode { get; set; }
        public string OrderCode { get; set; }
        public string FromPerson { get; set; }
        public string ToPerson { get; set; }
        public string ClientType { get; set; }
        public string IgnorePartSuccessFlag { get; set; }
    }

    /// <summary>查询单据处理结果 (alibaba.alihealth.drugtrace.top.yljg.query.billstatus).</summary>
    public class AlibabaAlihealthDrugtraceTopYljgQueryBillstatusRequest : BaseTopRequest<AlibabaAlihealthDrugtraceTopYljgQueryBillstatusResponse>
    {
        public string RefEntId { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string BillType { get; set; }
        public string BillCode { get; set; }
        public long? PageSize { get; set; }
        public long? Page { get; set; }
    }

    /// <summary>零售/发药上传 (alibaba.alihealth.drugtrace.top.yljg.uploadretail).</summary>
    public class AlibabaAlihealthDrugtraceTopYljgUploadretailRequest : BaseTopRequest<AlibabaAlihealthDrugtraceTopYljgUploadretailResponse>
    {
        public string BillCode { get; set; }
        public DateTime? BillTime { get; set; }
        public long? BillType { get; set; }
        public long? PhysicType { get; set; }
        public string RefUserId { get; set; }
        public string OperIcCode { get; set; }
        public string OperIcName { get; set; }
        public string TraceCodes { get; set; }
        public string CustomerIdType { get; set; }
        public string CustomerId { get; set; }
        public string NetworkBillFlag { get; set; }
        public string MedicDoctor { get; set; }
        public string MedicDispenser { get; set; }
        public string UserName { get; set; }
        public string IgnorePartSuccessFlag { get; set; }
    }
}

namespace Top.Api.Response
{
    public class AlibabaAlihealthDrugtraceTopYljgGetdruglistResponse : TopResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string ResponseSuccess { get; set; }
            public string MsgCode { get; set; }
            public string MsgInfo { get; set; }
            public PageDomain Model { get; set; }
        }

        public class PageDomain
        {
            public List<DrugDetailInfoDtoDomain> ResultList { get; set; }
        }

        public class DrugDetailInfoDtoDomain
        {
            public string DrugEntBaseInfoId { get; set; }
            public string PhysicName { get; set; }
            public string ApprovalLicenceNo { get; set; }
            public string PkgSpec { get; set; }
            public string PrepnSpec { get; set; }
            public string ProdName { get; set; }
            public string ProduceEntName { get; set; }
            public string ProdCode { get; set; }
        }
    }

    public class AlibabaAlihealthDrugYljgGetentinfolistResponse : TopResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool ResponseSuccess { get; set; }
            public string MsgInfo { get; set; }
            public List<TopEntInfoRespDtoDomain> Model { get; set; }
        }

        public class TopEntInfoRespDtoDomain
        {
            public string EntId { get; set; }
            public string RefEntId { get; set; }
            public string EntName { get; set; }
            public long AuditStatus { get; set; }
            public string RegRegionDetail { get; set; }
        }
    }

    public class AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidResponse : TopResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool ResponseSuccess { get; set; }
            public string MsgInfo { get; set; }
            public PUserEntInfoDtoDomain Model { get; set; }
        }

        public class PUserEntInfoDtoDomain
        {
            public string EntId { get; set; }
            public string RefEntId { get; set; }
            public string EntName { get; set; }
            public string RegRegionDetail { get; set; }
        }
    }

    public class AlibabaAlihealthDrugtraceTopYljgListupoutDetailResponse : TopResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool Success { get; set; }
            public string MsgInfo { get; set; }
            public BillUpOutDetailDtoDomain Model { get; set; }
        }

        public class BillUpOutDetailDtoDomain
        {
            public string BillCode { get; set; }
            public List<DrugInfosDtoDomain> DrugInfosDtoList { get; set; }
        }

        public class DrugInfosDtoDomain
        {
            public string PhysicName { get; set; }
            public string ApprovalNo { get; set; }
            public string Specification { get; set; }
            public string ProduceBatchNo { get; set; }
            public string Code { get; set; }
            public string DrugEntBaseInfoId { get; set; }
            public string PkgUnitDesc { get; set; }
            public string LeastPkgAmount { get; set; }
            public string ProduceDate { get; set; }
            public string ValidEndDate { get; set; }
            public List<CodeInfoDomain> CodeInfoListDtoList { get; set; }
        }

        public class CodeInfoDomain
        {
            public string MedicinesCode { get; set; }
        }
    }

    public class AlibabaAlihealthDrugtraceTopYljgUploadinoutbillResponse : TopResponse
    {
        public bool ResponseSuccess { get; set; }
        public string MsgCode { get; set; }
        public string MsgInfo { get; set; }
    }

    public class AlibabaAlihealthDrugtraceTopYljgQueryBillstatusResponse : TopResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool ResponseSuccess { get; set; }
            public string MsgInfo { get; set; }
            public PageDomain Model { get; set; }
        }

        public class PageDomain
        {
            public List<BillStatusDomain> ResultList { get; set; }
        }

        public class BillStatusDomain
        {
            public string BillCode { get; set; }
            public string ResultType { get; set; }
        }
    }

    public class AlibabaAlihealthDrugtraceTopYljgUploadretailResponse : TopResponse
    {
        public bool ResponseSuccess { get; set; }
        public string MsgCode { get; set; }
        public string MsgInfo { get; set; }
    }
}
