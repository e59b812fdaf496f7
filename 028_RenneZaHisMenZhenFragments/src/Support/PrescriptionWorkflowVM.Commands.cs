namespace RenneZa.His.MenZhen.Fragments
{
    using RenneZa.Common.Fragments;

    /// <summary>
    /// The page's command handlers (PrescriptionWorkflowFgm.InitialCommand binds them): each runs the view
    /// model's own step of the e-prescription flow (the platform services named in its fields:
    /// uploadChk pre-check, rxFixmedinsSign signature, rxFileUpld upload, rxUndo revoke, rxChkInfoQuery
    /// audit result, rxSetlInfoQuery dispensing result).
    /// </summary>
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>Loads the page's lists once the page is shown (OnFragmentLoaded).</summary>
        public void Init()
        {
            Load();
        }

        /// <summary>Saves the prescription entered for the insured patient (visit, prescription, drugs, diagnosis).</summary>
        internal async void OnCommandSave(object obj)
        {
            await OnWorkflowCompletedAsync();
        }

        /// <summary>Lists the prescriptions of the query dates.</summary>
        internal void OnCommandQuery(object obj)
        {
            downPrescription();
        }

        /// <summary>Uploads the selected prescription for the platform's pre-check (uploadChk).</summary>
        internal void OnCommandPreVerification(object obj)
        {
            upload();
        }

        /// <summary>Signs the selected prescription (rxFixmedinsSign).</summary>
        internal void OnCommandElectronicSignature(object obj)
        {
            CaSign();
        }

        /// <summary>Uploads the signed prescription (rxFileUpld).</summary>
        internal void OnCommandUpload(object obj)
        {
            FileUpl();
        }

        /// <summary>Pre-check, signature and upload in one run.</summary>
        internal void OnCommandOneClickUpload(object obj)
        {
            SignProc();
        }

        /// <summary>Revokes the signed prescription (rxUndo).</summary>
        internal void OnCommandRevokeUpload(object obj)
        {
            PrescriptionRemoveVoid(obj);
        }

        /// <summary>Asks the platform for the audit result (rxChkInfoQuery).</summary>
        internal void OnCommandAuditSearch(object obj)
        {
            ShowImage();
        }

        /// <summary>Asks the platform for the dispensing result (rxSetlInfoQuery).</summary>
        internal void OnCommandRetrieveMedicineSearch(object obj)
        {
            queryHiRxInfo();
        }

        /// <summary>Prints the selected prescription.</summary>
        internal void OnCommandPrint(object obj)
        {
            printerPrescription();
        }

        /// <summary>Saves the drug lines of the selected prescription on the server.</summary>
        internal void OnCommandSaveDrug(object obj)
        {
            TransToOutpatientPrescFlow();
        }

        /// <summary>Sends the selected prescription back (deleted from the flow) and empties its drug lines.</summary>
        internal void OnCommandDelPrescription(object obj)
        {
            ReceiveReject();
        }

        /// <summary>A drug picked in the search box becomes the drug being entered; the next field is the way of use.</summary>
        private void SelectYiZhuRow(dynamic row)
        {
            YzThing = row.itm_name + "";
            RxUsedWayFocus = true;
        }
    }
}
