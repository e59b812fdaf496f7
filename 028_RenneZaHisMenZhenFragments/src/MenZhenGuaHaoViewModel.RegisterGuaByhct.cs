/*
 * Verifies the health code in ContentText, caches it by ID number and puts that number in Zjhm;
 * failures become warnings.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api.GzHealthCode;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        private async void registerGuaByhct()
        {
            try
            {
                var healthCode = await HealthCodeUtil.HealthCodeVerify(ContentText);
                // Overwrites any earlier entry for the same ID number.
                HealthCodeUtil.IdNoHealthCodeMap[healthCode.IdNumber] = healthCode;
                Zjhm = healthCode.IdNumber;
            }
            catch (Exception exp)
            {
                // Nothing is shown when Messager is null.
                Messager?.Warning(exp.Message);
            }
        }
    }
}
