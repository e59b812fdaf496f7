using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Api;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using System.Dynamic;
using log4net;
using Renneza.Service.Client;
using RenneZa.Controls;
using RenneZa.His.Common;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice {
    public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject> {

#if false // repeat: these members stand fuller in NurseProofreadViewModel.cs
        private string PatientKey;

        public ZhuYuanRegisterInfo PatientInfo { get; set; }

        internal Fragment Fragment { get; set; }

        //病人的所有医嘱数据
        internal List<PatientYiZhuRec> YzDatas { get; set; }


        public List<PatientYiZhuRec> YiZhuInfoDatas { get; set; }


#endif

#if false // other version: CommandQuestionYz runs ProofreadYiZhu (.7, the question/Doubt operation); the order operations go through RefuseYiZhu (.7)
        private async void QuestYiZhu( object obj ) {
            await this.RunTask( true, () => {
                YiZhuInfoDatas = api.NurseProofreadGetYzInfo( this.PatientInfo.ZhuyuanId );
            } );
        }

        private async Task YiZhuOperate( YiZhuOptType optType, string nurseId = "", string nurseName = "" ) {
            switch( optType ) {
                case YiZhuOptType.发送:
                    CheckAndSendYiZhu( nurseId );
                    break;
                case YiZhuOptType.停止:
                    StopYiZhu( nurseId );
                    break;
                case YiZhuOptType.取消:
                    CancelYiZhu( nurseId );
                    break;
            }
        }

#endif

        private async void CheckAndSendYiZhu( object obj ) {
            var yizhuRecs = RenneZa.His.Common.Util.ZhuYuanUtils.SelectedYzDatas( this.YiZhuInfoDatas );

            if( yizhuRecs.Count <= 0 ) {
                WdWinUtils.Alert( "没有符合条件的条目，无法进行该操作。", "提示" );
                return;
            }

            //检查是否包含护士本身发送的医嘱
            List<PatientYiZhuRec> nullYzs = yizhuRecs.FindAll( a => { return a.SendDeptId != His.Common.His.his.DepartmentIdInt && !a.IsNew; } );

            // A single selected order from another ward blocks the whole batch. NullExpando rows
            // do not count.
            if( nullYzs.Count > 0 ) {
                WdWinUtils.Alert( "选中部分医嘱中包含了一部份非本护理站发出的医嘱，\n如需处理，请先对不属于本护理站发出的医嘱进行处理。", "提示" );
                return;
            }

            var fragProp = NurseStationConfig.Properties();
            // When the parent screen configures a nurse, both values must be non-blank or the
            // action is refused. With no configuration, the nurse's identity is checked instead.
            if( fragProp.ContainsKey( "护士ID" ) && fragProp.ContainsKey( "护士姓名" ) ) {
                var empNo = fragProp[ "护士ID" ] as string;
                var name = fragProp[ "护士姓名" ] as string;
                if( !string.IsNullOrEmpty( empNo ) && !String.IsNullOrWhiteSpace( empNo ) && !string.IsNullOrEmpty( name ) && !String.IsNullOrWhiteSpace( name ) ) {
                    await NurseAuthorYiZhu( true, empNo , name);
                } else {
                    WdWinUtils.Alert( "受限于工号未配置，禁止此操作，请完成配置后继续。", "提示" );
                }
            } else {
                await NurseAuthorYiZhu( true, "", "" );
            }
        }

#if false // repeat: NurseAuthorYiZhu stands fuller in NurseProofreadViewModel.OnStopCommand.cs
        private async Task NurseAuthorYiZhu( bool isSend, string nurseId = "", string nurseName = "" ) {
            if( string.IsNullOrEmpty( nurseId ) && string.IsNullOrEmpty( nurseId ) ) {
                // The selection is read again when the identity check returns, so it reflects the
                // rows selected at that moment.
                this.Fragment.ParentFragment.Send( "护士身份校验", this, new Action<Fragment, NurseAuthorVm>( async ( s, e ) => {
                    var yizhuRecs = Original.Where( a => { return a.IsSelected == true; } ).Select( a => (PatientYiZhuRec)a ).ToList();
                    await this.RunTask( true, () => {
                        if( isSend ) {
                            api.NurseProofreadSendYiZhu( yizhuRecs, e.Model.EmpNo, e.Model.EmpName );
                        } else {
                            api.NurseProofreadCancelSend( yizhuRecs, e.Model.EmpNo, e.Model.EmpName );
                        }
                    } );
                    LoadDoctAdviceData();
                } ) );
                // The identity check path ends here, so the direct send below runs only when a
                // nurse ID was given.
                return;
            }

            var recs = Original.Where( obj => obj.IsSelected == true ).Select( obj => (PatientYiZhuRec)obj ).ToList();
            await this.RunTask( true, () => {
                if( isSend ) {
                    api.NurseProofreadSendYiZhu( recs, nurseId, nurseName );
                } else {
                    api.NurseProofreadCancelSend( recs, nurseId, nurseName );
                }
            } );
            LoadDoctAdviceData();
        }

#endif

        private void SendDateCheck( List<PatientYiZhuRec> yiZhuRecs ) {
            foreach( var yiZhuRec in yiZhuRecs ) {
                // This stops at the first order whose order time is in the future, and the message
                // names that order.
                if( yiZhuRec.SendDate > DateTime.Now ) {
                    throw new Exception( "项目【" + yiZhuRec.YzThing + "】开嘱时间超过当前时间，无法继续！\n\n如需继续操作，请联系开嘱医生对开嘱时间进行调整。" );
                }
            }
        }


#if false // other version: the page loads through LoadBaseData (.6); patient and orders are handed in by the station menu
        internal async void InitData() {
            this.PatientInfo = this.Fragment.ParentFragment.Properties[ "病人" ] as ZhuYuanRegisterInfo;
            await this.RunTask( true, () => {
                // All orders for the patient's visit are fetched once here. Later reloads only
                // filter this cached list again.
                YzDatas = api.QueryPatientYzByZhuYuanNo( this.PatientInfo.ZhuyuanId, this.PatientInfo.VisitId);
            } );
            LoadDoctAdviceData();
        }

#endif

        internal void LoadDoctAdviceData() {
            // Nothing is listed until a patient has been loaded.
            if( PatientInfo == null )
                return;

            //收集已经发送到本科室的的医嘱
            var calResult = YzDatas.FindAll( a => {
                // Only orders that were sent to this ward and are not stopped, discharged or being
                // dispensed are listed.
                return !a.IsStopedYz && !a.DisCharge && !a.YzDispensing && a.SendDeptId == His.Common.His.his.DepartmentIdInt;
            } );

            var tempYzDatas = new List<PatientYiZhuRec>();


            foreach( var zyyz in calResult ) {
                if( ( zyyz.SendDeptId == His.Common.His.his.DepartmentIdInt ) ) {
                    var expObj = Renneza.Service.Client.Data.TransExp<PatientYiZhuRec, PatientYiZhuRec>.Trans( zyyz );
                    var now = DateTime.Now;
                    //计算审核时间
                    if( YzAutidDateMintue > 0 ) {
                        var sendDate = zyyz.SendDate;
                        var auditDate = sendDate.AddMinutes( YzAutidDateMintue );
                        // The suggested audit time is the send time plus the offset, but never
                        // later than now. Example: sent 08:00 with a 30-minute offset gives 08:30;
                        // if it is 08:20 now, 08:20 is used.
                        if( auditDate > now ) {
                            expObj.AuditTime = now;
                        } else {
                            expObj.AuditTime = auditDate;
                        }
                    } else {
                        // An offset of zero or less means the audit time is simply now.
                        expObj.AuditTime = now;
                    }

                    //计算执行时间
                    //如果不是药品，则需要每项添加执行时间
                    if( zyyz.Virtue != 1 ) {
                        if( YzRunDateMintue > 0 ) {
                            expObj.IsRowEdit = true;
                            var sendDate = zyyz.SendDate;
                            var runDate = sendDate.AddMinutes( YzRunDateMintue );
                            // The execution time is capped at now in the same way as the audit
                            // time.
                            if( runDate > now ) {
                                expObj.TempRunDate = now;
                            } else {
                                expObj.TempRunDate = runDate;
                            }
                        }
                    }
                    tempYzDatas.Add( expObj );
                }
            }
            YiZhuInfoDatas = tempYzDatas;
        }

#if false // repeat: these fields stand in NurseProofreadViewModel.cs
        private int YzAutidDateMintue;
        private int YzRunDateMintue;
#endif
#if false // other version's constructor: its commands (PageClick, StopYzCommand, ExitCommand) stand in no current piece or XAML
        public NurseProofreadViewModel() {
            ViewType = typeof( Views.NurseProofread );
            PatientKey = "";

            var iStart = 0;

            PageClick = new GeneralCommand( p => {
                // The first call only sets the flag, so the list is not rebuilt then. Later calls
                // rebuild it.
                if( iStart == 0 ) {
                    iStart = 1;
                    return;
                }
                LoadDoctAdviceData();
            } );

            StopYzCommand = new GeneralCommand( p => {
                this.Fragment.ParentFragment.WindowSend( "停止医嘱V2", this, new Action<Fragment>( async ( s ) => {
                    //以防在医嘱里选择一条后，直接关闭医嘱选择页面，造成原始医嘱数据选中未清空
                    foreach( var item in this.Original ) {
                        item.IsSelected = false;
                    }
                    // This rebuilds from the cached orders and does not query again.
                    LoadDoctAdviceData();
                } ) );
            } );

            ExitCommand = new GeneralCommand( p => { Fragment.ParentFragment.Close(); } );
        }
#endif
    }
}
